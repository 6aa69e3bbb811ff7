using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolraRix
{
    /// <summary>
    /// The signed-in account as the service gives it, and the platforms chosen on this machine.
    /// </summary>
    public class AccountInfo
    {
        public static readonly string[] allPlatforms = { "PC", "Oculus Go", "Oculus Quest", "Android Phone", "Pico", "Vive Focus", "Vive Focus 3" };

        public string UserID;
        public string Name;
        public string RegisterDate;
        public bool IsSubbed;
        public string ExpirationDate;
        public int MaxMachines;
        public string FirstName;
        public string LastName;
        public string Company;
        public string Email;
        public bool Recurring;
        public bool Trial;
        public bool PastTrial;
        public string Type;
        public List<string> platforms = new List<string>();

        private static string PlatformFile
        {
            get { return Machine.appPath + "platforms.txt"; }
        }

        /// <summary>
        /// Reads the platforms saved on this machine; with no saved choice every platform is shown.
        /// </summary>
        public void LoadPlatforms()
        {
            platforms = File.Exists(PlatformFile) ? File.ReadAllLines(PlatformFile).Where(x => allPlatforms.Contains(x)).ToList() : allPlatforms.ToList();
        }

        public void SavePlatforms()
        {
            File.WriteAllLines(PlatformFile, platforms);
        }

        public string ListPlatforms()
        {
            return platforms.Count > 0 ? String.Join(", ", platforms) : "No platforms";
        }
    }
}
