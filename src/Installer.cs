/*
 * Installs and uninstalls builds on this PC and on attached Android devices. Each step is reported
 * through the main menu's background text, and any exception becomes a message window and a false
 * result. PC work starts a setup or uninstaller process and polls once a second through
 * CheckProcess until a process of that name has appeared and then gone. It then checks for the
 * play program file. A state change is written both to the store, through Machine's UpdateUnit,
 * InsertUnit or RemoveUnit, and to the build's local installations list, and every wait blocks the
 * calling thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using SharpAdbClient;
using SharpAdbClient.DeviceCommands;


namespace SolraRix
{
	class Installer
	{
		/// <summary>
		/// Returns true when the build ends up installed on this machine, either because it already
		/// was or because the setup put the play program in place. IsDownloaded is true only for a
		/// "Downloaded" record whose setup file is present. Any other status, "Installed" included,
		/// therefore takes the first branch and loses its local record.
		/// </summary>
		public static bool Install(MainMenu mainMenu, UnitInfo unitInfo, PCBuild build)
		{
			try
			{
				if (!Machine.IsDownloaded(unitInfo, build))
				{
					// Only the local record for this machine is dropped here; this branch itself
					// writes nothing to the store.
					Installation installation = build.GetInstallation(Machine.machine);
					build.installations.Remove(installation);
					mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' has not been downloaded yet");
					return false;
				}
				else if (Machine.IsInstalled(unitInfo, build))
				{
					// The recorded install path is kept and written back with status "Installed",
					// and the local record is set to match.
					Machine.UpdateUnit(build, "Installed", Machine.machine, build.GetInstallationPath(Machine.machine));  //Update the database to reflect as "Installed"
					build.GetInstallation(Machine.machine).Status = "Installed";
					mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' is already installed");
					return true;
				}
				else 
				{
					mainMenu.UpdateBackgroundText("Installing '" + unitInfo.Name + "'");
					// The setup runs with a hidden window and receives the build password as a
					// "/PASSWORD=" argument. Its path is the PC download folder plus the setup
					// file name, the same place IsDownloaded checks.
					Process process = new Process();
					ProcessStartInfo startInfo = new ProcessStartInfo();
					startInfo.WindowStyle = ProcessWindowStyle.Hidden;
					startInfo.FileName = Machine.pcPath + build.SetupExe;
					startInfo.Arguments = "/PASSWORD=" + build.Password;
					process.StartInfo = startInfo;
					Program.AllowToRun(startInfo.FileName);
					process.Start();
					// The polls match on the setup file name without its extension, since
					// Process.GetProcessesByName takes a name without ".exe"; a setup that has
					// already exited counts as started.
					do
					{
						Thread.Sleep(1000); //wait until the installation process has started
					}
					while (!process.HasExited && !CheckProcess(true, Path.GetFileNameWithoutExtension(build.SetupExe)));
					mainMenu.UpdateBackgroundText("Waiting for '" + unitInfo.Name + "' to finish installing");
					// This loop ends only when no process with the setup's name is left, so any
					// other process sharing that name also holds it up.
					do
					{
						Thread.Sleep(1000); //wait until the installation process has finished
					}
					while (!CheckProcess(false, Path.GetFileNameWithoutExtension(build.SetupExe)));
					// A setup that was cancelled or failed leaves no play program, and the build
					// stays downloaded.
					if (!File.Exists(build.InstallPath + build.PlayExe))
					{
						// No store write happens on this path, so the record keeps whatever status
						// it had.
						mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' was not installed");
						return false;
					}
					// The play program's path under InstallPath becomes the install path, both in
					// the store and in the local record.
					Machine.UpdateUnit(build, "Installed", Machine.machine, build.InstallPath + build.PlayExe);  //Update the database to reflect as "Installed"
					build.UpdateInstallationPath(Machine.machine, build.InstallPath + build.PlayExe);
					return true;
				}
			}
			catch (Exception exc)
			{
				mainMenu.DisplayMessageWindow("An error occurred: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Returns true only when the play program file is gone afterwards. The store record then
		/// moves to "Downloaded" with an empty install path.
		/// </summary>
		public static bool Uninstall(MainMenu mainMenu, UnitInfo unitInfo, PCBuild build)
		{
			try
			{
				if (!Machine.IsInstalled(unitInfo, build))
				{
					// IsInstalled fails when the status is not "Installed" or the file is missing.
					// Either way the record is reset to "Downloaded" with its recorded path kept,
					// and false is returned.
					Machine.UpdateUnit(build, "Downloaded", Machine.machine, build.GetInstallationPath(Machine.machine));  //Update the database to reflect as "Downloaded"
					build.GetInstallation(Machine.machine).Status = "Downloaded";
					mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' is not found");
					return false;
				}
				else
				{
					mainMenu.UpdateBackgroundText("Uninstalling '" + unitInfo.Name + "'");
					// The uninstaller is looked for beside the play program by replacing the play
					// file name in the recorded path, e.g. "D:/Games/X/Play.exe" becomes
					// "D:/Games/X/unins000.exe". Replace changes every occurrence of that name in
					// the path.
					string uninstaller = build.GetInstallationPath(Machine.machine).Replace(build.PlayExe, "unins000.exe");
					if (File.Exists(uninstaller))
					{
						Process uninstall = Process.Start(uninstaller);
						// An uninstaller that has already exited, or handed off to another
						// process, counts as started.
						do
						{
							Thread.Sleep(1000); //wait until the uninstallation process has started
						}
						while (!uninstall.HasExited && !CheckProcess(true, "unins000"));

						mainMenu.UpdateBackgroundText("Waiting for '" + unitInfo.Name + "' to finish uninstalling");
						// This loop waits until no process named "unins000" runs at all, whichever
						// program it belongs to.
						do
						{
							Thread.Sleep(1000); //wait until the uninstallation process has finished
						}
						while (!CheckProcess(false, "unins000"));
					}
                    // When there is no uninstaller, no process runs and this check alone decides
                    // the result. A play program that is still present returns false and leaves
                    // the records unchanged.
                    if (!File.Exists(build.GetInstallationPath(Machine.machine)))
					{
						Machine.UpdateUnit(build, "Downloaded", Machine.machine, "");  //Update the database to reflect as "Downloaded"
						build.GetInstallation(Machine.machine).Status = "Downloaded";
						return true;
					}
					return false;
				}
			}
			catch (Exception exc)
			{
				mainMenu.DisplayMessageWindow("An error occurred: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Installs the APK on at most one device, because the loop stops after the first device
		/// that gets the package. It returns true even when every device was skipped or none was
		/// attached.
		/// </summary>
		public static bool APKInstall(MainMenu mainMenu, UnitInfo unitInfo, MobileBuild build)
		{
			try
			{
				// A missing APK in the mobile download folder drops this machine's local record
				// and pauses three seconds before returning false.
				if (!File.Exists(Machine.apkPath + build.ApkFile))
				{
					Installation installation = build.GetInstallation(Machine.machine);
					build.installations.Remove(installation);
					mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' has not been downloaded yet");
					Thread.Sleep(3000);
					return false;
				}
				else
				{
                    List<DeviceInfo> deviceList = MobileDevice.GetDeviceList(mainMenu.deviceManager.devices);

					Console.WriteLine("DEVICE LIST: ");
					foreach(var d in deviceList)
					{
						Console.WriteLine("Device Full Name: " + d.fullDeviceName + "Device Name: " + d.name);
					}
					
					if (deviceList.Count > 0)
					{
						for (int i = 0; i < deviceList.Count; i++)
						{
                            // The cap is checked before each device. Reaching it throws, and the
                            // catch turns that into a message window and false, so devices later
                            // in the list are not tried.
                            if (build.GetMachineCount() >= Account.accInfo.MaxMachines)
                            {
                                mainMenu.UpdateBackgroundText("This exceeds the maximum number of installs allowed.");
                                throw new Exception("This exceeds the maximum number of installs allowed.");
                            }
                            else if (!MobileDevice.CheckBrand(deviceList[i].fullDeviceName, build.Platform))
                            {
                                mainMenu.UpdateBackgroundText(deviceList[i].name + " is a(n) " + deviceList[i].fullDeviceName + ".  Must be a " + build.Platform);
                            }
                            else if (deviceList[i].status == "Not Found")
                            {
                                mainMenu.UpdateBackgroundText(deviceList[i].name + " is not found");
                            }
                            else if (deviceList[i].status == "Not Authorized")
                            {
                                mainMenu.UpdateBackgroundText(deviceList[i].name + " is not authorized.  Is USB debugging enabled?");
                            }
                            else if (MobileDevice.HasUnit(deviceList[i].serial, build.PackageName))
                            {
                                mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' is already installed on " + deviceList[i].name);
                            }
                            else
                            {
                                // Cancellation is checked only here, just before an install would
                                // begin. A cancel ends the loop without installing and still
                                // returns true.
                                if(mainMenu.processManager.cancelling)
                                    break;
                                mainMenu.UpdateBackgroundText("Installing '" + unitInfo.Name + "' on " + deviceList[i].name + " (" + (i + 1)+ "/" + deviceList.Count + ")");
								// The ADB server is started from platform-tools under the current
								// working directory; with restartServerIfNewer false, a server
								// that is already running is not restarted.
								AdbServer server = new AdbServer();
								var result = server.StartServer(Environment.CurrentDirectory + @"\platform-tools\adb.exe", restartServerIfNewer: false);
								AdbClient client = new AdbClient();
								DeviceData deviceData = deviceList[i].data;
								PackageManager packageManager = new PackageManager(client, device: deviceData, thirdPartyOnly: true);

								// If InstallPackage throws, the catch returns false and no record
								// is written for that device.
								packageManager.InstallPackage(Machine.apkPath + build.ApkFile, reinstall: true);

								// Mobile records are keyed by the device serial with an empty
								// path, in the store through "create" and in the local list.
								Machine.InsertUnit(build, "Installed", deviceList[i].serial, "");  //Update the database to reflect as "Installed"
                                deviceList[i].units.Add(unitInfo);
                                build.installations.Add(new Installation("Installed", deviceList[i].serial, ""));

                                break;
                            }
							// The three-second pause follows each skipped device; the break after
							// a successful install skips it.
							Thread.Sleep(3000);
						}
					}
					else
					{
						mainMenu.UpdateBackgroundText("No devices found");
						Thread.Sleep(3000);
					}
					return true;
				}
			}
			catch (Exception exc)
			{
				mainMenu.DisplayMessageWindow("An error occurred: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Uninstalls the package from every eligible device rather than stopping at the first. It
		/// returns true once the loop ends, whatever each device's outcome.
		/// </summary>
		public static bool APKUninstall(MainMenu mainMenu, UnitInfo unitInfo, MobileBuild build)
		{
			try
			{
				List<DeviceInfo> deviceList = MobileDevice.GetDeviceList(mainMenu.deviceManager.devices);
				if (!File.Exists(Machine.apkPath + build.ApkFile))
				{
					Installation installation = build.GetInstallation(Machine.machine);
					build.installations.Remove(installation);
					mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' has not been downloaded yet");
					Thread.Sleep(3000);
					return false;
				}
				else
				{
					if (deviceList.Count > 0)
					{
						for (int i = 0; i < deviceList.Count; i++)
						{
                            Console.WriteLine("Device Full Name: " + deviceList[i].fullDeviceName + " Build Platform: " + build.Platform);

							// A device passes the same brand check as for install, so what was
							// installed on it can be uninstalled from it.
							if (!MobileDevice.CheckBrand(deviceList[i].fullDeviceName, build.Platform))
                            {
								mainMenu.UpdateBackgroundText(deviceList[i].name + " is a(n) " + deviceList[i].fullDeviceName + ".  Must be a " + build.Platform);
                            }
							else if (deviceList[i].status == "Not Found")
							{
								mainMenu.UpdateBackgroundText(deviceList[i].name + " is not found");
							}
							else if (deviceList[i].status == "Not Authorized")
							{
								mainMenu.UpdateBackgroundText(deviceList[i].name + " is not authorized.  Is USB debugging enabled?");
							}
                            // Only a device that passed the checks above is looked at for the unit.
                            else if (MobileDevice.HasUnit(deviceList[i].serial, build.PackageName))
							{
								mainMenu.UpdateBackgroundText("Uninstalling '" + unitInfo.Name + "' on " + deviceList[i].name);
								// adb runs "-s <serial> uninstall <package>", and output
								// containing "Success" is the only sign of success. Any other
								// output leaves the records as they are.
								string result = RegawMOD.Android.Adb.ExecuteAdbCommand(RegawMOD.Android.Adb.FormAdbCommand("-s " + deviceList[i].serial + " uninstall " + build.PackageName), false);

								if (result.Contains("Success"))
								{
									Machine.RemoveUnit(build, deviceList[i].serial, ""); //Remove unit from database to show that it is uninstalled
                                    deviceList[i].units.Remove(unitInfo);
                                    Installation installation = build.GetInstallation(deviceList[i].serial);
                                    build.installations.Remove(installation);
                                }
							}
                            else
                            {
                                // A device that passes the checks but lacks the package still gets
                                // a store delete for its serial. The build's local installations
                                // list is not touched on this branch.
                                mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' is not installed on " + deviceList[i].name);
                                Machine.RemoveUnit(build, deviceList[i].serial, ""); //Remove unit from database to show that it is uninstalled
                                deviceList[i].units.Remove(unitInfo);
                            }
                            Thread.Sleep(3000);
						}
					}
					else
					{
						mainMenu.UpdateBackgroundText("No devices found");
						Thread.Sleep(3000);
					}
					return true;
				}
			}
			catch (Exception exc)
			{
				mainMenu.DisplayMessageWindow("An error occurred: " + exc.Message);
				return false;
			}
		}

		/// <summary>
		/// Returns true when the named process's presence matches isRunning. For example, with no
		/// "unins000" running, CheckProcess(true, "unins000") is false and CheckProcess(false,
		/// "unins000") is true.
		/// </summary>
		public static bool CheckProcess(bool isRunning, string name)
		{
			Process[] pname = Process.GetProcessesByName(name);
			if (pname.Length == 0)
				return !isRunning;
			else
				return isRunning;
		}
        /// <summary>
        /// Writes each running process's name and ID to the console.
        /// </summary>
        public static void GetProcesses()
        {
            //get all running processes in the system
            foreach (Process p in Process.GetProcesses())
            {
                Console.WriteLine("Process: {0} ID: {1}", p.ProcessName, p.Id);
            }
        }
    }
}
