/*
 * Sends a metrics event only when a metric.dat marker file exists in the user's package folder.
 * The overload without a folder builds that folder from the user folder and the package folder
 * name, then passes it on. The folder overload checks for the marker, creates and initializes a
 * quality-stats client, turns the variable list into a string dictionary, and sends the event
 * while waiting for its status. Exceptions raised while building or sending the event are caught
 * and only logged at debug level.
 */
using System.Collections.Generic;
using System.IO;

using LaLogging = LocationAwareness.LocationAwarenessLib.Logging;
using LocationAwareness.LocationAwarenessLib.LPD;

namespace LocationAwareness.LocationAwarenessLib.Metrics
{
	public class MetricsTools
	{

		private const string	STR_APPNAME = "settings";
		private const string	STR_REPORT_SUITE = "YOUR_REPORT_SUITE";
		private const string	FILE_METRICS_ENABLE = "metric.dat";
		private const string	STR_APPID = "YOUR_APP_ID";

		/// <summary>
		/// Pairs a numeric variable id with its value. The id becomes the event dictionary key as
		/// decimal text, so (5, "x") gives key "5".
		/// </summary>
		public struct MetricsVars
		{
			public int var;
			public string value;
			public MetricsVars(int v, string va)
			{
				var = v;
				value = va;
			}
		}

		public enum VariableID
		{
			LocationProfileStatus = 41
		}

		public enum EventID
		{
			LocationProfileAction = 6
		}

		//
		//	Metrics Wrapper
		//
		public static void LogEvent(string strPackageFolder, int eventID, List<MetricsVars> eVars)
		{
			// Without a folder there is nowhere to look for the marker, so nothing is logged or
			// sent.
			if (strPackageFolder == null || strPackageFolder == string.Empty)
			{
				return;
			}

			string metricFile = strPackageFolder.AddBackslash() + FILE_METRICS_ENABLE;

			LaLogging.LOG.Debug("Metric Log Path : " + metricFile);

			// Only the marker file's existence turns sending on; its contents are never read.
			if (!File.Exists(metricFile))
			{
				LaLogging.LOG.Debug("Metric Not Enabled");
				return;
			}

			try
			{
				Evritra.QualityStats.EvritraQualityStats evritraQualityStats = new Evritra.QualityStats.EvritraQualityStats(Constants.STR_APPNAME,
				Evritra_SysInfo.RegistryInterface.GetAppVersion(),
				Constants.STR_INSTALLFOLDER,
				Constants.STR_APPID,
				null,
				Evritra_SysInfo.RegistryInterface.IsDebugEnabled());

				LaLogging.LOG.Debug("Metric Intializing.");
				evritraQualityStats.Initialize();
				if (evritraQualityStats != null)
				{
					Dictionary<string, string> eVarDictionary = new Dictionary<string, string>();

					foreach (MetricsVars var in eVars)
					{
						// Two entries with the same var make Add throw, and a null value throws on
						// ToString. Either case lands in the catch below, and the event is not
						// sent.
						eVarDictionary.Add(var.var.ToString(), var.value.ToString());
					}

					Evritra.QualityStats.LogEventStatus status = evritraQualityStats.LogEventWaited(eventID.ToString(), eVarDictionary);
					// Only the three listed statuses are logged; any other status passes silently.
					switch (status)
					{
						case Evritra.QualityStats.LogEventStatus.EventCached:
							LaLogging.LOG.Debug("Metric Cached.");
							break;
						case Evritra.QualityStats.LogEventStatus.EventNotSent:
							LaLogging.LOG.Debug("Metric NotSent.");
							break;
						case Evritra.QualityStats.LogEventStatus.EventSuccessfullySent:
							LaLogging.LOG.Debug("Metric SuccessfullySent.");
							break;
					}
					LaLogging.LOG.Debug("Metric LogEventWaited.");
				}
			}
			catch
			{
				LaLogging.LOG.Debug("Metric exception occur.");
			}

			// This line is also reached after a caught exception, so it only means the marker file
			// was found.
			LaLogging.LOG.Debug("Metric Enabled.");
		}

		public static void LogEvent(int eventID, List<MetricsVars> eVars)
		{
			LaLogging.LOG.Debug("LogEvent Enter.");

			// The package folder name is joined onto the user folder after AddBackslash.
			string userFolder = FileTools.GetUserFolder().AddBackslash();
			string packageFolder = PackageFinder.GetPackageFolder();
			string strPackageFolder = userFolder + packageFolder;

			LogEvent(strPackageFolder, eventID, eVars);
			LaLogging.LOG.Debug("LogEvent Leave.");

		}
	}
}
