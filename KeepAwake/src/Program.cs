/*
 * Keeps Windows from sleeping until Enter is pressed, by asking kernel32's SetThreadExecutionState
 * for continuous system-required state and exiting at once if that call returns zero.
 */
using System;
using System.Runtime.InteropServices;

namespace KeepAwake
{
	class Program
	{
		private static uint m_previousExecutionState;

		static void Main(string[] args)
		{
			m_previousExecutionState = NativeMethods.SetThreadExecutionState(
				NativeMethods.ES_CONTINUOUS | NativeMethods.ES_SYSTEM_REQUIRED);

			// A zero return means the call failed, so the program ends without waiting.
			if (m_previousExecutionState == 0)
			{
				return;
			}

			// The flags stay in force while this thread runs, so blocking here holds the system
			// awake.
			Console.ReadLine();
		}
	}

	// source: http://pinvoke.net/default.aspx/kernel32/SetThreadExecutionState.html
	internal static class NativeMethods
	{
		/// <summary>
		/// Combined with other flags, this keeps them set until changed instead of just resetting
		/// the idle timer once.
		/// </summary>
		public const uint ES_CONTINUOUS       = 0x80000000;
		public const uint ES_SYSTEM_REQUIRED  = 0x00000001; // yes, Virginia
		public const uint ES_AWAYMODE_REQUIRED = 0x00000040; // nope, we're still at our desk, dummy

		[DllImport("kernel32.dll", EntryPoint = "SetThreadExecutionState")]
		public static extern uint SetThreadExecutionState(uint esFlags);
	}
}
