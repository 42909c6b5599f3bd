/*
 * Sends all plugin log lines to the platform's EnvironmentManager under one logger name. The
 * overloads funnel into Log, which builds " method: message" with nulls replaced by empty text.
 * For example, method Init and message done give " Init: done".
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public static class Logger
    {
        private const string LoggerName = "KeyboardPluginLog";

        public static void LogDebug(string message)
        {
            // This overload skips the class and method formatting and sends the message as given.
            EnvironmentManager.Instance.Log(false, LoggerName, message, null);
        }

		public static void LogDebug(string nameofClass, string nameofMethod)
		{
			Log(nameofClass, false, nameofMethod, " is called");
		}

		public static void LogDebug(string nameofClass, string nameofMethod, string msg)
		{
			Log(nameofClass, false, nameofMethod, msg);
		}

		public static void LogException(string message, Exception ex)
		{
			LogException(string.Empty, message, ex);
		}

		public static void LogException(string nameofClass, string nameofMethod, Exception ex)
		{
            LogError(nameofClass, nameofMethod, ex.Message);
		}

		public static void LogException(string nameofClass, string nameofMethod, string msg, Exception ex)
		{
			// msg and the exception message are joined with no separator between them.
			LogError(nameofClass, nameofMethod, msg + ex.Message);
		}

        public static void LogError(string nameofClass, string nameofMethod, string msg)
        {
            Log(nameofClass, true, nameofMethod, msg);
        }

        public static void Log(string nameofClass, bool isError, string nameofMethod, string msg)
        {
            EnvironmentManager.Instance.Log(nameofClass, isError, LoggerName, string.Format(" {0}: {1}", nameofMethod ?? string.Empty, msg ?? string.Empty), null);
        }
    }
}
