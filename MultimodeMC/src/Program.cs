/*
 * Reports one posture-change event. It exits unless metric.dat exists in the package's LocalState
 * folder, maps the first argument to a posture name, and logs that name with the third argument
 * through a stats client built from Constants.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Evritra.QualityStats;

namespace MultimodeMC
{
    class Program
    {
        static void Main(string[] args)
        {
            // The marker file gates all reporting: without it, no client is built and nothing is
            // sent.
            if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Packages\\" + Constants.szPackageName + "\\LocalState\\metric.dat"))
            {
                return;
            }
            string _szMode;
            // With fewer than three arguments, this index throws before anything is sent. args[1]
            // is never read.
            String _szTimeInMode = args[2];
            String _szVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Any value outside "1" to "5", for example "7", is reported as UNKNOWN rather than
            // rejected.
            switch (args[0])
            {
                case "1":
                    _szMode = "LAPTOP";
                    break;
                case "2":
                    _szMode = "LAYFLAT";
                    break;
                case "3":
                    _szMode = "TABLET";
                    break;
                case "4":
                    _szMode = "STAND";
                    break;
                case "5":
                    _szMode = "TENT";
                    break;
                default:
                    _szMode = "UNKNOWN";
                    break;
            }
            

            EvritraQualityStats _qualityStats = null;
            if (_qualityStats == null)
            {
                
                _qualityStats = new EvritraQualityStats(
                    Constants.szMultimodeAppName,
                    _szVersion,
                    Constants.szInstallFolder,
                    Constants.szAppKey);
            }

            // The client is initialized here, before the event is logged on the same instance.
            _qualityStats.Initialize(false);

            if (_qualityStats != null)
            {
                Dictionary<string, string> _eventData = new Dictionary<string, string>();
                _eventData.Add("Mode", _szMode);
                _eventData.Add("TimeInMode", _szTimeInMode);
                _qualityStats.LogEventWaited(
                    "ChangeMode",
                    _eventData
                    );
            }
        }
    }
}
