// Stand-in for Unity's RequireComponent: AddComponent first adds the component named here when it is missing.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;

		/// <summary>
		/// Takes one type in this stub, unlike Unity's, which also takes two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
