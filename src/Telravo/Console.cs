/*
 * Thin logging front end: each Log overload forwards its arguments to LogDebug, which fills a
 * composite format string and sends the result to Unity's Debug.Log with a bold GAME prefix.
 */
using UnityEngine;
// ReSharper disable ExplicitCallerInfoArgument

namespace Telravo
{
	public static class Console
	{
		public static void Log(string message, object arg1, object arg2, object arg3, object arg4, object arg5)
		{
            LogDebug(message, arg1, arg2, arg3, arg4, arg5);
		}

		public static void Log(string message, object arg1, object arg2, object arg3, object arg4)
		{
            LogDebug(message, arg1, arg2, arg3, arg4);
		}

		public static void Log(string message, object arg1, object arg2, object arg3)
		{
            LogDebug(message, arg1, arg2, arg3);
		}

		public static void Log(string message, object arg1, object arg2)
		{
            LogDebug(message, arg1, arg2);
		}

		public static void Log(string message, object arg1)
		{
            LogDebug(message, arg1);
		}

        public static void Log(string message)
        {
            LogDebug(message);
        }

        private static void LogDebug(string message, object arg1 = null, object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null)
        {
            // All five argument slots are always passed, with unused ones as null, so placeholders
            // {0} to {4} always resolve (null prints as empty); a placeholder of {5} or higher, or
            // an unescaped brace in message, makes string.Format throw FormatException.
            var text = string.Format(message, arg1, arg2, arg3, arg4, arg5);
            Debug.Log(string.Format("<b>GAME:</b> {0}", text));
        }
    }
}
