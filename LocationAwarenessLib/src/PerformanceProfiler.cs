/*
 * Offers a profiler interface whose members carry no behaviour: CpuUsage and GetCpuUsage return 0,
 * Reset, Stop and Log have empty bodies, and ToString returns the default object text.
 */
using System.Diagnostics;

namespace LocationAwareness.LocationAwarenessLib
{
	public class PerformanceProfiler
	{
		public float mStartValue;
		public float mStopValue;
		public float mTotalValue;

		public float CpuUsage
		{
			get
			{
				return 0.0f;
			}
		}

		public PerformanceProfiler()
		{
		}

		public void Reset()
		{
		}

		private float GetCpuUsage(PerformanceCounter counter)
		{
			return 0.0f;
		}

		public void Stop()
		{

		}

		public void Log()
		{
			Log(string.Empty);
		}

		public void Log(string prefix)
		{

		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
