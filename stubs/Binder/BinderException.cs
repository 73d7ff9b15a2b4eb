// Stands in for ROBOTC's binder: the error a binder call raises.
using System;

namespace BinderMessages
{
	public class BinderException : Exception
	{
		public readonly BinderError code;

		internal BinderException(BinderError code, string message) : base(message)
		{
			this.code = code;
		}
	}
}
