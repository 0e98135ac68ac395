/*
 * With a first command-line argument, the app runs a job with no window: when that argument is
 * OVERLAY_NLS and the native install path resolves to an existing folder, it fetches a localized
 * string through NlsData and draws it over the install folder's bg.bmp. It saves the result to the
 * user TEMP folder and stores that file's path in the registry, then shuts down. Without arguments
 * it opens MainWindow. NlsData gets the install path and INI section from the native library once,
 * when it is constructed, and its indexer then reads keys from CommUtil.ini.
 */
namespace AVSupportM {
    using System;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
        protected override void OnStartup(StartupEventArgs e) {
            // Any argument ends the app, but only the exact, case-sensitive value OVERLAY_NLS
            // produces the image.
            if (e.Args.Length > 0) {
                string cmdLine = e.Args[0];

                StringBuilder szPath = new StringBuilder(1024);
                if (cmdLine.Equals("OVERLAY_NLS") && NativeMethods.GetInstPath(szPath) && Directory.Exists(szPath.ToString())) {
                    NlsData nls = new NlsData();
                    string inUse = nls["IDS_INUSE2"];

                    // TEMP is read from the user-scope environment rather than from the process's
                    // own copy.
                    string szTempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
                    // The registry value is written before any drawing, so it is already set if
                    // loading or saving the bitmap throws.
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\EVRITRA\AVFramework\AVSupport", "CiuFile", szTempPath + @"\bgciu.bmp");

                    Bitmap bitmap = new Bitmap(szPath.ToString() + @"\bg.bmp");
                    Graphics graphics = Graphics.FromImage(bitmap);
                    StringFormat sFormat = new StringFormat();
                    sFormat.Alignment = StringAlignment.Center;
                    sFormat.LineAlignment = StringAlignment.Center;
                    System.Drawing.Font font = new System.Drawing.Font("Tahoma", 20);
                    // The text is centered in a fixed 640x480 box at the origin, whatever the
                    // bitmap's own size.
                    graphics.DrawString(inUse, font, System.Drawing.Brushes.White, new RectangleF(0, 0, 640, 480), sFormat);
                    bitmap.Save(szTempPath + @"\bgciu.bmp");
                    font.Dispose();
                    sFormat.Dispose();
                    graphics.Dispose();
                    bitmap.Dispose();
                }

                Current.Shutdown();
            } else {
                // StartupUri must be set before base.OnStartup so that WPF loads MainWindow.xaml.
                Current.StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute);
                base.OnStartup(e);
            }
        }
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        public MainWindow() {
            InitializeComponent();
        }
    }

    static class NativeMethods {
        /// <summary>
        /// Each import fills a caller-supplied 1024-capacity StringBuilder and reports success as a
        /// bool.
        /// </summary>
        [DllImport("CommFunc.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetInstPath(StringBuilder path);

        [DllImport("CommFunc.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetIniKeyString(StringBuilder str);

        [DllImport("CommFunc.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetStringFromIniFile(StringBuilder dest, string sectionName, string Keyname, string filename);
    }

    public sealed class NlsData {
        const string iniFileName = @"\CommUtil.ini";

        /// <summary>
        /// Stays false unless the install path, the folder check and the section lookup all succeed
        /// and CommUtil.ini exists.
        /// </summary>
        private readonly bool isIniFile;
        /// <summary>
        /// Kept between lookups, so a failed lookup returns the last successful value, or the empty
        /// string if none has succeeded yet.
        /// </summary>
        private string result = string.Empty;
        private StringBuilder instPath = new StringBuilder(1024);
        private StringBuilder sectionName = new StringBuilder(1024);
        private StringBuilder szpath = new StringBuilder(1024);
        private StringBuilder dest = new StringBuilder(1024);

        public NlsData() {
            if (NativeMethods.GetInstPath(instPath) && Directory.Exists(instPath.ToString()) && NativeMethods.GetIniKeyString(sectionName)) {
                isIniFile = File.Exists(instPath.ToString() + iniFileName);
            }
        }

        public string this[string key] {
            get {
                // For example, nls["IDS_INUSE2"] reads key IDS_INUSE2 from the section named by
                // GetIniKeyString in the install path plus \CommUtil.ini.
                if (isIniFile && NativeMethods.GetStringFromIniFile(dest, sectionName.ToString(), key, instPath.ToString() + iniFileName)) {
                    result = dest.ToString();
                }
                return result;
            }
        }
    }
}
