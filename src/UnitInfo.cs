using System;
using System.Collections.Generic;
using System.Drawing;

namespace SolraRix
{
    /// <summary>
    /// One teaching unit of the catalogue: its text, categories, images and builds. UnitID is also
    /// the unit's index in the main menu's list.
    /// </summary>
    public class UnitInfo
    {
        public int UnitID;
        public string Name;
        public string Description;
        public string Runtime;
        public string LessonPlan;
        public string Assessment;
        public List<Build> builds = new List<Build>();
        public List<UnitImage> images = new List<UnitImage>();
        public List<Category> categories = new List<Category>();

        public UnitInfo() { }

        /// <summary>
        /// The first category of this type, or null when the unit has none.
        /// </summary>
        public Category GetCategory(string type)
        {
            return categories.Find(x => x.Type == type);
        }

        /// <summary>
        /// The unit's NGSS standards separated by commas, or "" when it has none.
        /// </summary>
        public string GetNGSS()
        {
            return String.Join(", ", categories.FindAll(x => x.Type == "NGSS").ConvertAll(x => x.Name));
        }

        /// <summary>
        /// "Installed" when any build is installed on this machine, else "Downloaded" when any is
        /// downloaded here, else "Not Downloaded".
        /// </summary>
        public string GetStatus()
        {
            string status = "Not Downloaded";
            foreach (Build build in builds)
            {
                string buildStatus = build.GetInstallationStatus(Machine.machine);
                if (buildStatus == "Installed")
                {
                    return buildStatus;
                }
                if (buildStatus == "Downloaded")
                {
                    status = buildStatus;
                }
            }
            return status;
        }

        public bool HasAnyPlatform()
        {
            return builds.Exists(x => Account.accInfo.platforms.Contains(x.Platform));
        }

        /// <summary>
        /// The build for this platform, or null. The platform combo names the PC build "Vive, Rift, WMR".
        /// </summary>
        public Build GetBuildByPlatform(string platform)
        {
            if (platform == "Vive, Rift, WMR")
            {
                platform = "PC";
            }
            return builds.Find(x => x.Platform == platform);
        }
    }

    /// <summary>
    /// One picture of a unit: its blob name and, once Store.LoadImage has run, the image.
    /// </summary>
    public class UnitImage
    {
        public string File;
        public Image image;
    }
}
