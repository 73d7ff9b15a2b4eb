// Stand-in for Unity's Debug: every log line is printed as "log: <message>".
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log: " + message);
		}

		public static void LogWarning(object message)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Log(message);
		}

		internal static void LogException(Exception exception)
		{
			Log(exception.GetType().Name + ": " + exception.Message);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
