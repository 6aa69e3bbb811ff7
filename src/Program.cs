using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;

[assembly: InternalsVisibleTo("SolraRix.Tests")]

namespace SolraRix
{
    static class Program
    {
        // Service addresses and the data folder, from the appSettings of SolraRix.exe.config.
        public static string PeltevoApi = ConfigurationManager.AppSettings["PeltevoApi"];
        public static string DeviceHubApi = ConfigurationManager.AppSettings["DeviceHubApi"];
        public static string LessonsApi = ConfigurationManager.AppSettings["LessonsApi"];
        public static string LessonsDataApi = ConfigurationManager.AppSettings["LessonsDataApi"];
        public static string StorageConnectionString = ConfigurationManager.AppSettings["StorageConnectionString"];
        public static string DataFolder = ConfigurationManager.AppSettings["DataFolder"] ?? "";

        public static DateTime curDate = DateTime.Now;

        /// <summary>
        /// Starts the program signed in as the user name and password given on the command line.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string error = args.Length == 2 ? Start(args[0], args[1]) : "Usage: SolraRix <user name> <password>";
            if (error != null)
            {
                Console.Error.WriteLine("Sign-in failed: " + error);
                Environment.Exit(1);
            }
            Application.Run(new MainMenu());
        }

        /// <summary>
        /// Makes the data folders and signs in. Returns null on success, else the reason it failed.
        /// </summary>
        public static string Start(string user, string password)
        {
            foreach (string path in new[] { Machine.apkPath, Machine.pcPath, Machine.imagePath, Machine.pdfPath, Machine.patchPath })
            {
                Directory.CreateDirectory(path);
            }
            return Account.SignIn(user, password);
        }

        /// <summary>
        /// Opens a file with its default program. Mono on Linux does not hand a document to the
        /// desktop's opener itself, so there it goes to xdg-open.
        /// </summary>
        public static void OpenFile(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + path + "\"");
            else Process.Start(path);
        }

        /// <summary>
        /// A downloaded program has no execute bit on Linux, and Mono starts none without it.
        /// </summary>
        public static void AllowToRun(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        /// <summary>
        /// The default browser's name, from the program the user chose for http links; "microsoft-edge" for Edge.
        /// </summary>
        public static string GetDefaultBrowser()
        {
            string progId = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId", "") as string ?? "";
            return progId.StartsWith("MSEdge") ? "microsoft-edge" : progId.ToLowerInvariant();
        }
    }
}
