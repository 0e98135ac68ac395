/*
 * Finds the active console session through Win32 calls and reports its logged-on user and the
 * processes running in it; each call asks for the session id afresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using LocationAwareness.LocationAwarenessLib.Resources;
using LaLogging = LocationAwareness.LocationAwarenessLib.Logging;

namespace LocationAwareness.LocationAwarenessLib
{
	/// <summary>
	/// The user logged on to the active console session, and the processes of that session.
	/// </summary>
	public class SessionTools
	{
		internal class NativeMethods
		{
			internal const int WTSUserName = 5;

			[DllImport("kernel32.dll")]
			internal extern static uint WTSGetActiveConsoleSessionId();

			[DllImport("kernel32.dll")]
			internal extern static bool ProcessIdToSessionId(uint processId, out uint sessionId);

			/// <summary>
			/// Wide entry point: the buffer holds UTF-16 text, hence PtrToStringUni.
			/// </summary>
			[DllImport("wtsapi32.dll", EntryPoint = "WTSQuerySessionInformationW")]
			internal extern static bool WTSQuerySessionInformation(IntPtr server, uint sessionId, int infoClass, out IntPtr buffer, out uint bytes);

			[DllImport("wtsapi32.dll")]
			internal extern static void WTSFreeMemory(IntPtr memory);
		}

		public static string QueryLoggedOnUser()
		{
			IntPtr buffer;
			uint bytes;
			uint session = NativeMethods.WTSGetActiveConsoleSessionId();

			// IntPtr.Zero stands for the local server; on failure the session id is logged and an
			// empty string, not null, comes back.
			if (!NativeMethods.WTSQuerySessionInformation(IntPtr.Zero, session, NativeMethods.WTSUserName, out buffer, out bytes))
			{
				LaLogging.LOG.Warning(WarningStrings.SESSION_GET_USER_FAIL + " " + session);
				return string.Empty;
			}

			string user = Marshal.PtrToStringUni(buffer);
			// The buffer belongs to the API and is freed only after its text has been copied into
			// a managed string.
			NativeMethods.WTSFreeMemory(buffer);

			return user;
		}

		public static List<Process> GetProcesses()
		{
			uint session = NativeMethods.WTSGetActiveConsoleSessionId();
			List<Process> ret = new List<Process>();

			foreach (Process process in Process.GetProcesses())
			{
				uint processSession;
				// Processes whose session lookup fails are skipped.
				if (NativeMethods.ProcessIdToSessionId((uint)process.Id, out processSession) && processSession == session)
				{
					ret.Add(process);
				}
			}

			return ret;
		}
	}
}
