/*
 * Sends messages to Unity's Debug log by severity: each public method passes a LogType to
 * LogMessage, which forwards to LogInEditor.
 */
using UnityEngine;

namespace Utils {
	public static class Log {
		public static void Info(object message) {
			LogMessage(message, LogType.Log);
		}

		public static void Warning(object message) {
			LogMessage(message, LogType.Warning);
		}

		public static void Exception(System.Exception message) {
			LogMessage(message, LogType.Exception);
		}

		public static void Error(object message) {
			LogMessage(message, LogType.Error);
		}

		private static void LogMessage(object message, LogType type) {
			LogInEditor(message, type);
		}

		/// <summary>
		/// Maps warnings to "warn", errors, asserts and exceptions to "error", and every other type
		/// to "info".
		/// </summary>
		private static string GetConsoleFunctionType(LogType type) {
			switch(type) {
				case LogType.Warning:
					return "warn";

				case LogType.Error:
				case LogType.Assert:
				case LogType.Exception:
					return "error";

				default:
					return "info";
			}
		}

		private static void LogInEditor(object message, LogType type) {
			if(type == LogType.Error) {
				Debug.LogError(message);
			}
			else if(type == LogType.Warning) {
				Debug.LogWarning(message);
			}
			else if(type == LogType.Exception) {
				// Exception() passes only Exception objects, so the cast succeeds on that path.
				Debug.LogException(message as System.Exception);
			}
			else {
				Debug.Log(message);
			}

		}

		private static string RemoveDangerousChars(string stackTrace) {
			return stackTrace.Replace('\'', '"').Replace("\n", "\\n");
		}
	}
}
