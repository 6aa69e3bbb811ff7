using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolraRix
{
    /// <summary>
    /// The unit catalogue, the account's stored install list and the units' images.
    /// </summary>
    static class Store
    {
        private static string Get(string path)
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.PeltevoApi + path);
            httpWebRequest.Method = "GET";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);
            using (var reader = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Every unit of the catalogue in UnitID order. A build for "PC" is a PCBuild, any other a MobileBuild.
        /// </summary>
        public static List<UnitInfo> GetUnits()
        {
            var units = new List<UnitInfo>();
            foreach (JObject item in JArray.Parse(Get("/units")))
            {
                JArray builds = (JArray)item["builds"];
                item.Remove("builds");
                UnitInfo unit = item.ToObject<UnitInfo>();
                unit.builds = builds.Select(b => (string)b["Platform"] == "PC" ? b.ToObject<PCBuild>() : (Build)b.ToObject<MobileBuild>()).ToList();
                units.Add(unit);
            }
            return units;
        }

        /// <summary>
        /// The stored install list: empty when none is stored, null when it can't be read.
        /// </summary>
        public static Installation[] GetInstalls()
        {
            try
            {
                var res = JsonConvert.DeserializeObject<dynamic>(Get("/kvstore/installs"));
                // Like the download list, the install list is a JSON string in the "value" field.
                return JsonConvert.DeserializeObject<Installation[]>((string)res.value ?? "") ?? new Installation[0];
            }
            catch (Exception exc)
            {
                Console.WriteLine("Error: " + exc.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads the images of units[i] from Machine.imagePath, first fetching a missing one from
        /// blob storage when download is true.
        /// </summary>
        public static void LoadImage(int i, List<UnitInfo> units, bool download)
        {
            foreach (UnitImage unitImage in units[i].images)
            {
                string path = Machine.imagePath + unitImage.File;
                if (!File.Exists(path) && download)
                {
                    Downloader.DownloadFile("images", unitImage.File, Machine.imagePath, 0, 1, null, false);
                }
                if (File.Exists(path))
                {
                    unitImage.image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
                }
            }
        }
    }
}
