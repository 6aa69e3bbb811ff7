/*
 * Holds the local folder layout and this machine's name, checks PC and mobile builds against the
 * files on disk, and writes install and download records to a key-value store over HTTP. Both
 * stored lists are rewritten whole: each change reads the current list, edits it in memory and
 * posts it back as one form field, "value", holding JSON, under a bearer token from Account. The
 * integrity checks use FixDownload or FixInstall to bring the local installations list and the
 * store back in line with the disk. Network and parse errors are printed to the console and not
 * thrown to callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Net;
using System.Web.Script.Serialization;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Text;

namespace SolraRix
{
	class Machine
	{
        /// <summary>
        /// The data folder is the DataFolder setting when it is set; otherwise it sits at the root
        /// of the system drive, e.g. "C:" + "/" + "PelteVo AppData/" gives "C:/PelteVo AppData/".
        /// </summary>
        public static string appPath = Program.DataFolder != "" ? Program.DataFolder : Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)).Trim(new char[] { '\\' }) + "/" + @"PelteVo AppData/";
        /// <summary>
        /// Each folder path ends in "/" so a file name can be appended directly, e.g. pcPath +
        /// SetupExe. Static initializers run once, on first use of Machine, so these paths do not
        /// follow later changes to appPath.
        /// </summary>
        public static string apkPath = appPath + "Mobile" + "/";
        public static string pcPath = appPath + "PC" + "/";
        public static string imagePath = appPath + "Images" + "/";
        public static string pdfPath = appPath + "PDFs" + "/";	
		public static string patchPath = appPath + "Patches" + "/";	
		/// <summary>
		/// Records for this PC use the machine name as their device key; mobile records use the
		/// device serial instead.
		/// </summary>
		public static string machine = Environment.MachineName;
		/// <summary>
		/// Only "Downloaded" records are checked. PC builds go through IsDownloaded for its side
		/// effect of calling FixDownload when the setup file is gone, while mobile builds check
		/// their APK here; "Installed" records are left alone.
		/// </summary>
		public static void CheckLibraryIntegrity(List<UnitInfo> library)
		{
			for (int u = 0; u < library.Count; u++)
			{
				UnitInfo unitInfo = library[u];
				for (int i = 0; i < unitInfo.builds.Count; i++)
				{
					if (unitInfo.builds[i] is PCBuild)
					{
						PCBuild build = (PCBuild)unitInfo.builds[i];
						if(build.GetInstallationStatus(machine) == "Downloaded")
                        {
							IsDownloaded(unitInfo, build);
                        }
					}
					else if (unitInfo.builds[i] is MobileBuild)
					{
						MobileBuild build = (MobileBuild)unitInfo.builds[i];
						if(build.GetInstallationStatus(machine) == "Downloaded" && !File.Exists(apkPath + build.ApkFile))
						{
							FixDownload(unitInfo, build);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the record for this machine both from the local list and from the store, for a
		/// build of either kind.
		/// </summary>
		public static void FixDownload(UnitInfo unitInfo, Build build)
		{
			Console.WriteLine(unitInfo.Name + " appears to be missing.  Removing from your library...");
			Installation installation = build.GetInstallation(machine);
			build.installations.Remove(installation);
			RemoveUnit(build, machine, "");
		}
		
		/// <summary>
		/// The uninstaller is started but not awaited, so the steps below run while it may still be
		/// working. The record is then deleted if the setup file is gone, or reset to "Downloaded"
		/// if it is still there.
		/// </summary>
		public static void FixInstall(UnitInfo unitInfo, PCBuild build)
		{
			Console.WriteLine(unitInfo.Name + " appears to be missing.  Updating your library...");
			Installation installation = build.GetInstallation(machine);
			if(File.Exists(build.InstallPath + "unins000.exe"))
			{
				Console.WriteLine("Uninstalling " + unitInfo.Name);
				Process.Start(build.InstallPath + "unins000.exe");
			}
			if(!File.Exists(pcPath + build.SetupExe))//If the downloaded file isn't there anymore
			{
				Console.WriteLine("Removing " + unitInfo.Name);
				build.installations.Remove(installation);
				RemoveUnit(build, machine, "");
			}
			else //the file must exist, so set this unit back to "Downloaded"
			{
				Console.WriteLine("Updating " + unitInfo.Name + " to 'Downloaded'");
				UpdateUnit(build, "Downloaded", machine, "");
				// The local record gets "Downloaded" too, so it matches the store.
				installation.Status = "Downloaded";
			}
		}

		/// <summary>
		/// Returns true only for a "Downloaded" record whose setup file is present. A "Downloaded"
		/// record with its file gone is removed through FixDownload, and any other status returns
		/// false untouched.
		/// </summary>
		public static bool IsDownloaded(UnitInfo unitInfo, PCBuild build)
		{
			if(build.GetInstallationStatus(machine) == "Downloaded")
            {
				if (File.Exists(pcPath + build.SetupExe))
				{
					return true;
				}
				FixDownload(unitInfo, build);
			}
			return false;
		}
			
		
		/// <summary>
		/// Both the "Installed" status and a file at the recorded install path are needed.
		/// </summary>
		public static bool IsInstalled(UnitInfo unitInfo, PCBuild build)
		{
			if(build.GetInstallationStatus(machine) == "Installed" && File.Exists(build.GetInstallationPath(machine)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gives the same answer as CheckProcess(true, name), and also prints the match count.
		/// </summary>
		public static bool isProcessRunning(string name)
		{
			Process[] pname = Process.GetProcessesByName(name);
			Console.WriteLine("Pname length: " + pname.Length);
			if (pname.Length == 0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// A 64-bit process (IntPtr.Size 8), or a 32-bit process on 64-bit Windows
		/// (PROCESSOR_ARCHITEW6432 set), reads ProgramFiles(x86); on 32-bit Windows, ProgramFiles
		/// is the x86 folder.
		/// </summary>
		public static string ProgramFilesx86()
		{
			if( 8 == IntPtr.Size || !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
			{
				return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
			}

			return Environment.GetEnvironmentVariable("ProgramFiles");
		}
		
		public static void UpdateUnit(Build build, string status, string device, string installPath)
		{
			LibJson(build, device, status, "update", installPath);
		}

		public static void InsertUnit(Build build, string status, string device, string installPath)
		{
			LibJson(build, device, status, "create", installPath);
		}

		public static void RemoveUnit(Build build, string device, string installPath)
		{
			// The "deleted" status only fills the record built for matching, which goes by BuildID
			// and device alone.
			LibJson(build, device, "deleted", "delete", installPath);
		}
		
		/// <summary>
		/// Appends a build to the stored downloads list at most once. A BuildID already present
		/// returns without posting.
		/// </summary>
		public static void AddDownload(int buildID)
		{
			DownloadInfo[] downloads = GetDownloads();
			// GetDownloads returns null on any failure; the stored list is then left as it is
			// rather than replaced with this one entry.
			if(downloads == null)
			{
				return;
			}
			else
			{
				foreach(DownloadInfo download in downloads)
				{
					if(download.BuildID == buildID)
                    {
						return;
                    }
				}
			}
			var list = downloads.ToList();
			DateTime date = DateTime.Now;
			// The format gives local time with milliseconds and the UTC offset, in ISO 8601 style.
			string dateString = date.ToString("yyyy-MM-ddTHH:mm:ss.fffK");
			DownloadInfo d = new DownloadInfo(buildID, dateString);
			list.Add(d);
			try
            {
				var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.PeltevoApi + "/kvstore/alldownloads");
				httpWebRequest.Method = "POST";
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);
				var serializer = new JavaScriptSerializer();

				// The JSON is URL-encoded, so the body holds only ASCII characters and ASCII
				// encoding loses nothing.
				string value = "value=" + WebUtility.UrlEncode(serializer.Serialize(list));

				var data = Encoding.ASCII.GetBytes(value);
				httpWebRequest.ContentLength = data.Length;

				using (var stream = httpWebRequest.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}

				// An error status makes GetResponse throw, which ends in the catch; a success body
				// is read and discarded.
				var httpResponse = httpWebRequest.GetResponse();
				using (var reader = new StreamReader(httpResponse.GetResponseStream()))
				{
					reader.ReadToEnd();
				}
			}
			catch (Exception exc)
			{
				Console.WriteLine("Error: " + exc.Message);
			}
		}

		public static DownloadInfo[] GetDownloads()
		{
			try
			{
				var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.PeltevoApi + "/kvstore/alldownloads");
				httpWebRequest.Method = "GET";
				httpWebRequest.ContentType = "application/json";
				httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);
				var httpResponse = httpWebRequest.GetResponse();
				var getResponseStream = httpResponse.GetResponseStream();
				string lib = "";
				using (var reader = new StreamReader(getResponseStream))
				{
					lib = reader.ReadToEnd();
				}
				// The response is a JSON object whose "value" member is a string that itself holds
				// the JSON array, so two parses are needed.
				var res = JsonConvert.DeserializeObject<dynamic>(lib);
				return JsonConvert.DeserializeObject<DownloadInfo[]>((string)res.value);
			}
			catch (Exception exc)
			{
				Console.WriteLine("Error: " + exc.Message);
				return null;
			}
		}


		/// <summary>
		/// Returns true once the store has answered, and false if any step throws. "create" appends
		/// the record, "update" replaces the first record with the same BuildID and device, and
		/// "delete" removes it. With no match, update and delete leave the list as it was but still
		/// post it.
		/// </summary>
		public static bool LibJson(Build build, string device, string status, string action, string installPath)
		{
			try
			{
				var httpWebRequest = (HttpWebRequest)WebRequest.Create(Program.PeltevoApi + "/kvstore/installs");
				httpWebRequest.Method = "POST";
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				httpWebRequest.Headers.Add("Authorization", "Bearer " + Account.nexusToken);
				// The current list is fetched afresh on every call, so the post carries all
				// records, not just this one.
				var libList = Store.GetInstalls().ToList();
				var lib = new SolraRix.Installation { BuildID = build.BuildID, Status = status, Machine = device, installPath = installPath };
				if (action == "create")
				{
					libList.Add(lib);  //adds the unit to the list of installed units
					if(status == "Downloaded")
                    {
						// A new "Downloaded" record also adds the build to the downloads list,
						// through its own request sent before this one.
						AddDownload(build.BuildID);
                    }
				}
				else if (action == "update")
				{
					foreach (SolraRix.Installation component in libList)
					{
						if (component.BuildID == lib.BuildID && component.Machine == lib.Machine)//If this lib component is a match
						{
							// Changing the list inside foreach works only because break follows at
							// once; continuing the enumeration after the change would throw.
							libList.Remove(component);
							libList.Add(lib);  //updates the unit on the list
							break;
						}
					}
				}
				else if (action == "delete")
				{
					foreach (SolraRix.Installation component in libList)
					{
						if (component.BuildID == lib.BuildID && component.Machine == lib.Machine)//If this lib component is a match
						{
							libList.Remove(component);//removes the unit from the list
							break;
						}
					}
				}
				else
				{
					Console.WriteLine("Unhandled Action: " + action);
				}
				var serializer = new JavaScriptSerializer();

				string value = "value=" + WebUtility.UrlEncode(serializer.Serialize(libList));
				Console.WriteLine("Json Converted: " + value);

				var data = Encoding.ASCII.GetBytes(value);
				httpWebRequest.ContentLength = data.Length;

				using (var stream = httpWebRequest.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}

				var httpResponse = httpWebRequest.GetResponse();
				string status2 = "";
				using (var reader = new StreamReader(httpResponse.GetResponseStream()))
				{
					status2 = reader.ReadToEnd();
				}
				if (status2.Contains(""))
				{
					return true;
				}
			}
			catch (Exception exc)
			{
				Console.WriteLine("Error: " + exc.Message);
			}
			return false;
		}
	}
}
