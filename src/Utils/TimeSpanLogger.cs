/*
 * Times nested spans: Begin pushes the current time, and EndAndLog pops the latest one and logs
 * the elapsed time, so calls must come in pairs.
 */
using System;
using System.Collections.Generic;

namespace Utils {
	public static class TimeSpanLogger {
		private static Stack<DateTime> befores = new Stack<DateTime>();

		public static void Begin() {
			befores.Push(DateTime.Now);
		}

		public static void EndAndLog(string prefix) {
			TimeSpan span = DateTime.Now - befores.Pop();
			// Milliseconds is the 0..999 remainder after the whole seconds.
			Log.Info(prefix + " in " + (int)span.TotalSeconds + " seconds and " + span.Milliseconds + " miliseconds.");
		}
	}
}
