using RegawMOD.Android;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace SolraRix {
    class Player {
        /// <summary>
        /// Plays a unit
        /// </summary>
        /// <param name="mainMenu"></param>
        /// <param name="unitInfo"></param>
        /// <param name="build"></param>
        public static void Play(MainMenu mainMenu, UnitInfo unitInfo, PCBuild build) {
            // Any failure is shown in a message window rather than passed on to the caller.
            try {
                // A build that is missing on this machine refreshes the directory view instead of
                // trying to start it.
                if (!Machine.IsInstalled(unitInfo, build)) {
                    mainMenu.UpdateDirectory(build);
                    return;
                }

                mainMenu.UpdateBackgroundText("Playing '" + unitInfo.Name + "'");
                System.Diagnostics.Process.Start(build.GetInstallationPath(Machine.machine));
                // This pause keeps the "Playing" text visible while the build starts up.
                Thread.Sleep(5000);

            } catch (Exception e) {
                mainMenu.DisplayMessageWindow("An error occurred: " + e.Message);
            }
        }

        /// <summary>
        /// Plays an APK unit
        /// </summary>
        /// <param name="mainMenu"></param>
        /// <param name="unitInfo"></param>
        /// <param name="build"></param>
        public static void APKPlay(MainMenu mainMenu, UnitInfo unitInfo, MobileBuild build) {
            try {
                List<DeviceInfo> devices = MobileDevice.GetDeviceList(mainMenu.deviceManager.devices); // Gets devices currently linked to PC

                if (!File.Exists(Machine.apkPath + build.ApkFile)) { // if APK is not downloaded
                    Installation installation = build.GetInstallation(Machine.machine);
                    // The installation record for this machine is dropped because its APK file is
                    // missing, so the unit stops counting as downloaded here.
                    build.installations.Remove(installation);
                    mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' has not been downloaded yet");
                    Thread.Sleep(3000);
                    return;
                }

                if (devices.Count > 0) { // if there are devices
                    for (int i = 0; i < devices.Count; i++) {
                        // Unauthorised devices are reported and skipped, and the loop moves on to
                        // the next device.
                        if (devices[i].status != "authorized") { // if device is not authorized
                            mainMenu.UpdateBackgroundText(devices[i].name + " is not authorized.  Is USB debugging enabled?");
                            Thread.Sleep(3000);
                            continue;
                        }
                        // Determine if device brand and build platform is legit
                        if (devices[i].fullDeviceName != build.Platform) { // if device brand is different than build platform
                            // A Go build may run on a Go or a Quest without a brand check; every
                            // other mismatch between device and platform goes through the brand
                            // check below.
                            if ((devices[i].fullDeviceName != "Oculus Go" && devices[i].fullDeviceName != "Oculus Quest") || build.Platform != "Oculus Go") { // unless a Go build is played on a Go or Quest, the brand must be checked
                                // An Android Phone build is accepted on any brand, so this branch
                                // is left empty and the device falls through to launching.
                                if (build.Platform == "Android Phone" || MobileDevice.CheckBrand(devices[i].fullDeviceName, build.Platform)) { // else, if Android Phone, or brand is legit

                                } else { // else, is not legit
                                    mainMenu.UpdateBackgroundText(devices[i].name + " is a(n) " + devices[i].fullDeviceName + ".  Must be a " + build.Platform);
                                    Thread.Sleep(3000);
                                    continue;
                                }
                            }
                        }
                        // Assume that build platform is legit so we continue
                        if (MobileDevice.HasUnit(devices[i].serial, build.PackageName)) { // if unit in device
                            // Pico builds start a different Unity activity than other platforms,
                            // so the component name depends on the platform.
                            if (build.Platform == "Pico") { // if build platform is legit, and is Pico
                                Adb.ExecuteAdbCommand(Adb.FormAdbCommand("-s " + devices[i].serial + " shell am start -n " + build.PackageName + "/com.unity3d.player.UnityPlayerNativeActivityPico --es username " + ShellQuote(Account.accInfo.Name) + " --es password YOUR_APP_PASSWORD"));
                            } else {
                                Adb.ExecuteAdbCommand(Adb.FormAdbCommand("-s " + devices[i].serial + " shell am start -n " + build.PackageName + "/com.unity3d.player.UnityPlayerActivity --es username " + ShellQuote(Account.accInfo.Name) + " --es password YOUR_APP_PASSWORD"));
                            }
                            // The counter is 1-based, so the first of three devices shows as
                            // (1/3).
                            mainMenu.UpdateBackgroundText("Playing '" + unitInfo.Name + "' on " + devices[i].name + " (" + (i + 1) + "/" + devices.Count + ")");
                        } else { // if unit not in device
                            mainMenu.UpdateBackgroundText("'" + unitInfo.Name + "' not found on " + devices[i].name);
                        }

                        // This pause keeps each device's status text on screen before the next
                        // device's text replaces it.
                        Thread.Sleep(3000);
                    }
                } else { // if there are no devices
                    mainMenu.UpdateBackgroundText("No devices found");
                    Thread.Sleep(3000);
                }
            } catch (Exception e) {
                mainMenu.DisplayMessageWindow("An error occurred: " + e.Message);
            }
        }

        /// <summary>
        /// Quotes a value so the device shell takes it as a single literal argument
        /// </summary>
        /// <param name="value"></param>
        private static string ShellQuote(string value) {
            string text = value ?? string.Empty;
            // Each single quote closes the quoted run, adds an escaped quote and reopens it, so
            // O'Neil becomes 'O'\''Neil' and the device shell still sees one argument.
            text = text.Replace("'", "'\\''").Replace("\"", "\\\"");
            return "'" + text + "'";
        }

    }
}
