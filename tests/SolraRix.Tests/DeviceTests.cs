/*
 * Drives the main window's devices page and the store's headset-build actions end to end, against
 * an adb executable whose headsets live in a JSON file named by SOLRARIX_ADB_STATE. The
 * constructor points that variable at a per-process path, deletes the file and closes every window
 * except the main menu. Load recreates the file through adb start-server when it is absent, and
 * Edit reads, changes and writes it back, so a test can plug, unplug or alter headsets between
 * clicks. Start opens the devices tab with chosen builds already downloaded, Click, Choose and Act
 * run private handlers through reflection on the UI thread, and Act waits for an idle queue before
 * packages or install records are read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolraRix.Tests
{
    /// <summary>
    /// Issue 8: the devices page and the APK jobs, against the headset stand-in (stubs/adb/adb) with
    /// its own state file per test (sample: authorized Quest 1WMHH9A0C51234 with Volcanoes on it,
    /// unauthorized Pico PA8150MGD7A1024; the teacher's saved devices are that Quest and a Go).
    /// </summary>
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Lets reflection reach MainMenu's private instance handlers and the store's buttons.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Serials of the two connected headsets in the starting state, and of a saved device that
        /// is never connected.
        /// </summary>
        const string Quest = "1WMHH9A0C51234", Pico = "PA8150MGD7A1024", Go = "KW1G0000042";
        /// <summary>
        /// The process id keeps separate test runs from sharing one file. Tests of one class run
        /// one after another in xUnit, so they can share this path.
        /// </summary>
        static readonly string State = Path.Combine(Path.GetTempPath(), "solrarix-devicetests-" + Process.GetCurrentProcess().Id + ".json");

        public DeviceTests()
        {
            // Child processes inherit the environment, so every adb call, whether from the app or
            // from Load, works on this test's file.
            Environment.SetEnvironmentVariable("SOLRARIX_ADB_STATE", State);
            // A missing file makes the next Load create it again, so each test begins from the
            // starting headsets.
            File.Delete(State);
            App.Ui(() =>
            {
                // Leftover message or list windows would let Message() return text from an earlier
                // test. ToList copies the set first, because closing a form removes it from
                // OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !(f is MainMenu)).ToList()) form.Close();
            });
        }

        public void Dispose()
        {
            File.Delete(State);
            // The lock file beside the state file is removed too, so the next test does not find
            // it.
            File.Delete(State + ".lock");
            Environment.SetEnvironmentVariable("SOLRARIX_ADB_STATE", null);
        }

        // ---- the headset stand-in's state file ----

        static JObject Load()
        {
            // WaitForExit makes sure start-server has finished writing the file before it is
            // parsed.
            if (!File.Exists(State)) Process.Start(new ProcessStartInfo("adb", "start-server") { UseShellExecute = false }).WaitForExit();
            return JObject.Parse(File.ReadAllText(State));
        }

        /// <summary>
        /// The changed state is seen by the next adb call the app makes, for example on
        /// Refresh_Click or when a queued job runs.
        /// </summary>
        static void Edit(Action<JObject> change)
        {
            JObject state = Load();
            change(state);
            File.WriteAllText(State, state.ToString());
        }

        static JObject Headset(JObject state, string serial)
        {
            // Returns null when no headset has that serial, so Unplug or Plug of an absent serial
            // throws.
            return (JObject)state["headsets"].FirstOrDefault(h => (string)h["serial"] == serial);
        }

        /// <summary>Plugs in another headset: a copy of the sample Quest with no units on it.</summary>
        static void Plug(JObject state, string serial, string model, params string[] packages)
        {
            // Plug clones the sample Quest. Any Edit that also unplugs it must therefore call Plug
            // first, as the tests further down do.
            JObject h = (JObject)Headset(state, Quest).DeepClone();
            h["serial"] = serial;
            h["model"] = model;
            // Each named package gets a 20 KB size and one launch activity. With no names the new
            // headset has no packages at all.
            h["packages"] = new JObject(packages.Select(p => new JProperty(p, JObject.Parse("{'size_kb':20,'activities':['com.unity3d.player.UnityPlayerActivity']}"))));
            ((JArray)state["headsets"]).Add(h);
        }

        static void Unplug(JObject state, string serial)
        {
            // Detaches the headset's object from the headsets array, so adb no longer reports that
            // serial.
            Headset(state, serial).Remove();
        }

        static string[] Packages(string serial)
        {
            // Reads the state again on each call, so it sees what the app's last adb command left.
            return ((JObject)Headset(Load(), serial)["packages"]).Properties().Select(p => p.Name).ToArray();
        }

        // ---- the window ----

        static MainMenu Start(int maxMachines, params int[] downloaded)
        {
            App.Reset();
            // With maxMachines 0 no account is posted. A positive value grants a subscription with
            // that machine limit, which the MachineCount text later shows as "n/limit".
            if (maxMachines > 0) App.Service("/__test/account", "username=teacher&IsSubbed=true&MaxMachines=" + maxMachines);
            Assert.Null(Program.Start("teacher", "teacher"));
            // Each listed id that belongs to a MobileBuild has its APK fetched into
            // Machine.apkPath and gets a Downloaded record for this machine, so a test can begin
            // past the download job. Ids of non-mobile builds are ignored.
            foreach (MobileBuild build in Store.GetUnits().SelectMany(u => u.builds).OfType<MobileBuild>().Where(b => downloaded.Contains(b.BuildID)))
            {
                Assert.True(Downloader.DownloadFile("mobilefiles", build.ApkFile, Machine.apkPath, 0, 1, null, false) > 0);
                Machine.InsertUnit(build, "Downloaded", Machine.machine, "");
            }
            // reset: false keeps the records just inserted, and the window is opened after them so
            // its lists include them.
            MainMenu menu = App.Start("teacher", "teacher", reset: false);
            // Opening the devices tab fills the device list that Rows and SelectDevice read.
            Click(menu, "DeviceTab_Click");
            return menu;
        }

        static void Click(MainMenu menu, string handler, object sender = null, EventArgs e = null)
        {
            // sender defaults to null and e to EventArgs.Empty. A misspelt handler name makes
            // GetMethod return null, and the call then throws.
            App.Ui(() => typeof(MainMenu).GetMethod(handler, Private).Invoke(menu, new[] { sender, e ?? EventArgs.Empty }));
        }

        static string[] Rows(MainMenu menu)
        {
            // Each row becomes its sub-item texts joined by "|". An empty sub-item leaves two bars
            // together, as in the Go row.
            return App.Ui(() => menu.deviceManager.deviceBox.Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray());
        }

        static void SelectDevice(MainMenu menu, string serial)
        {
            // Single throws if no row contains the serial, or if more than one does.
            App.Ui(() => menu.deviceManager.deviceBox.Items.Cast<ListViewItem>().Single(i => i.Text.Contains(serial)).Selected = true);
        }

        static T Get<T>(MainMenu menu, string name)
        {
            return App.Ui(() => App.Field<T>(menu, name));
        }

        /// <summary>Selects the unit in the store and its build in the combo, as the user does.</summary>
        static void Choose(MainMenu menu, string unit, string platform)
        {
            App.Ui(() =>
            {
                // Selecting the unit fills the combo with that unit's builds, so the platform
                // lookup must come after it.
                menu.storeManager.unitBox.Items.Cast<ListViewItem>().Single(i => i.Text == unit).Selected = true;
                // IndexOf gives -1 for a platform the unit does not offer. That clears the combo,
                // and the assert below then fails.
                menu.storeManager.comboBox.SelectedIndex = menu.storeManager.comboBox.Items.IndexOf(platform);
                Assert.Equal(platform, menu.build.Platform);
            });
        }

        /// <summary>Clicks one of the store's four action buttons and waits until the queue is idle.</summary>
        static void Act(MainMenu menu, int action)
        {
            // The public button is passed as the sender, as a real click would pass it.
            object button = typeof(MM_StoreManager).GetField("Action" + action).GetValue(menu.storeManager);
            Click(menu, "Action" + action + "_Click", button);
            // All four conditions must hold, because a job can sit between the waiting list, the
            // running flag and the worker at different moments.
            App.WaitFor(() => menu.processManager.processes.Count == 0 && !menu.processManager.isRunning
                && !menu.processManager.UnitThreadWorker.IsBusy && menu.processManager.ProcessBox.Items.Count == 0);
        }

        /// <summary>The build's install records in the kvstore, as "machine or serial:status".</summary>
        static void AssertRecords(int buildID, params string[] expected)
        {
            // Order does not matter here. With no expected strings, the assert requires that the
            // build has no records at all.
            Assert.Equal(expected.OrderBy(x => x), Store.GetInstalls().Where(x => x.BuildID == buildID).Select(x => x.Machine + ":" + x.Status).OrderBy(x => x));
        }

        static string Message()
        {
            // Returns the label of the newest message window, or null when none is open.
            return App.Ui(() => Application.OpenForms.OfType<MessageWindow>().Select(w => w.Controls.Find("messageLabel", true).Single().Text).LastOrDefault());
        }

        // ---- the devices page ----

        [Fact]
        public void DevicesPageListsConnectedAndSavedHeadsets()
        {
            MainMenu menu = Start(0);
            // Saved devices come first in saved order, then the Pico met only on the connection.
            // The Go is saved but not connected, so its middle field is empty and it shows Not
            // Found.
            Assert.Equal(new[]
            {
                "Oculus Quest (1WMHH9A0C51234)|Oculus Quest|authorized",
                "Oculus Go (KW1G0000042)||Not Found",
                "Pico Neo 3/4 (PA8150MGD7A1024)|Pico Neo 3/4|Not Authorized"
            }, Rows(menu));

            // Unplugged: the Quest stays listed as Not Found, and the selection stays on its row.
            SelectDevice(menu, Quest);
            Edit(s => Unplug(s, Quest));
            // Refresh runs adb again. The unplugged serial is kept as a saved row rather than
            // dropped.
            Click(menu, "Refresh_Click");
            Assert.Equal("Oculus Quest (1WMHH9A0C51234)|Oculus Quest|Not Found", Rows(menu)[0]);
            App.Ui(() => Assert.Equal("Not Found", menu.deviceManager.AuthorizationLink.Text));
        }

        [Fact]
        public void RefreshRegistersANewHeadsetWithTheService()
        {
            MainMenu menu = Start(0);
            Edit(s => Plug(s, "R5CT20ABCDE", "SM_G991B"));
            // Before Refresh the new serial is not in the saved devices, so the Refresh below both
            // lists it and saves it.
            Assert.DoesNotContain(MobileDevice.GetDevicesSql(), d => d.serial == "R5CT20ABCDE");
            Click(menu, "Refresh_Click");
            Assert.Equal("SM_G991B (R5CT20ABCDE)|SM_G991B|authorized", Rows(menu).Last());
            DeviceInfo saved = MobileDevice.GetDevicesSql().Single(d => d.serial == "R5CT20ABCDE");
            // For this model, make and model both hold adb's model string, and the name adds the
            // serial in parentheses.
            Assert.Equal(("SM_G991B (R5CT20ABCDE)", "SM_G991B", "SM_G991B"), (saved.name, saved.make, saved.model));
            // The Pico met at the start was registered then, and the saved ones are not doubled.
            Assert.Equal(new[] { Quest, Go, Pico, "R5CT20ABCDE" }, MobileDevice.GetDevicesSql().Select(d => d.serial));
        }

        [Fact]
        public void SelectedHeadsetShowsItsDetailsAndUnitsPageByPage()
        {
            // The extra packages are written before Start so the first listing reads them. Cells,
            // Volcanoes and Lab01 to Lab10 make 12 units.
            Edit(s =>
            {
                JObject packages = (JObject)Headset(s, Quest)["packages"];
                packages["com.PelteVo.Cells"] = new JObject();
                for (int i = 1; i <= 10; i++) packages["com.RennoMex.Lab" + i.ToString("00")] = new JObject();
            });
            MainMenu menu = Start(0);
            MM_DeviceManager page = menu.deviceManager;
            SelectDevice(menu, Quest);
            // The unit list is a single text box, one unit per CRLF-ended line.
            Func<string[]> shown = () => App.Ui(() => page.deviceUnitList.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            const string notAssociated = " [Not Associated through VALVIVEL.Direct]";
            App.Ui(() =>
            {
                Assert.Equal("Oculus Quest (1WMHH9A0C51234)", page.deviceHeader.Text);
                Assert.Equal("Oculus Quest", page.BrandName.Text);
                Assert.Equal("authorized", page.AuthorizationLink.Text);
                Assert.Equal(System.Drawing.Color.LightGreen, page.AuthorizationLink.ForeColor);
                Assert.True(page.SecurityTable.Visible);
                // Units come by their names, other PelteVo/RennoMex packages by theirs; com.example.notes is not one.
                Assert.Equal("Total PelteVo Units: 12", page.TotalUnits.Text);
                // 12 units at 10 a page give 2 pages, and the second page holds the last two,
                // Lab09 and Lab10.
                Assert.Equal("Page 1 of 2", page.PageNum.Text);
                Assert.True(page.NextPage.Visible);
                Assert.False(page.PrevPage.Visible);
            });
            Assert.Equal(10, shown().Length);
            Assert.Equal(new[] { "Cells" + notAssociated, "Volcanoes" + notAssociated, "com.RennoMex.Lab01" + notAssociated }, shown().Take(3));

            Click(menu, "NextPage_Click");
            Assert.Equal(new[] { "com.RennoMex.Lab09" + notAssociated, "com.RennoMex.Lab10" + notAssociated }, shown());
            App.Ui(() => Assert.True(page.PageNum.Text == "Page 2 of 2" && page.PrevPage.Visible && !page.NextPage.Visible));
            Click(menu, "PrevPage_Click");
            Assert.Equal(10, shown().Length);

            // The unauthorized Pico: no units read from it, no security switches, and the link opens the help.
            SelectDevice(menu, Pico);
            App.Ui(() =>
            {
                Assert.Equal("Not Authorized (Click to see how to authorize)", page.AuthorizationLink.Text);
                Assert.Equal(System.Drawing.Color.Red, page.AuthorizationLink.ForeColor);
                Assert.Equal("Total PelteVo Units: 0", page.TotalUnits.Text);
                Assert.False(page.SecurityTable.Visible || page.DevicePageTable.Visible);
            });
            // A link argument of null is enough for the handler, which only opens the help window.
            Click(menu, "AuthorizationLink_LinkClicked", page.AuthorizationLink, new LinkLabelLinkClickedEventArgs(null));
            App.Ui(() => Assert.StartsWith("In order to install units to this device", Application.OpenForms.OfType<MessageWindowLong>().Single().Controls.Find("messageBox", true).Single().Text));
        }

        [Fact]
        public void SecurityButtonsSwitchThePackagesOnAndOff()
        {
            MainMenu menu = Start(0);
            SelectDevice(menu, Quest);
            foreach (var (name, label, package) in new[] { ("Facebook", "FacebookStatus", "com.oculus.socialplatform"),
                ("OculusWeb", "OculusBrowserStatus", "com.oculus.browser"), ("OculusStore", "OculusStoreStatus", "com.android.providers.downloads") })
            {
                Click(menu, name + "Off_Click");
                // headsets[0] is the sample Quest, first in the array. Off adds the package to its
                // disabled list and On takes it out again.
                Assert.Contains(package, Load()["headsets"][0]["disabled"].Values<string>());
                Assert.Equal("Status: Off", Get<Label>(menu, label).Text);
                Click(menu, name + "On_Click");
                Assert.DoesNotContain(package, Load()["headsets"][0]["disabled"].Values<string>());
                Assert.Equal("Status: On", Get<Label>(menu, label).Text);
            }
            // Each switch ends On, so the cached device settings all read On after the loop.
            Assert.Equal(new[] { Setting.On, Setting.On, Setting.On },
                new[] { menu.deviceManager.deviceInfo.facebook, menu.deviceManager.deviceInfo.browser, menu.deviceManager.deviceInfo.store });

            // A headset unplugged meanwhile reports no new state: the label and setting stay as they were.
            Edit(s => Unplug(s, Quest));
            // adb has no headset with that serial now, so the handler has no result to apply.
            Click(menu, "FacebookOff_Click");
            Assert.Equal("Status: On", Get<Label>(menu, "FacebookStatus").Text);
            Assert.Equal(Setting.On, menu.deviceManager.deviceInfo.facebook);
        }

        // ---- the APK jobs ----

        [Fact]
        public void ApkDownloadFetchesTheBlobIntoTheMobileFolder()
        {
            // A subscription with limit 3 and nothing downloaded makes Action1 the download.
            MainMenu menu = Start(3);
            Choose(menu, "Cells", "Oculus Quest");
            Assert.Equal("Not Downloaded", App.Ui(() => menu.storeManager.Status.Text));
            Act(menu, 1);
            byte[] apk = File.ReadAllBytes(Machine.apkPath + "cells.apk");
            // The fetched file is 20,000 bytes and names its package in ASCII, which shows the
            // build's own APK came down.
            Assert.Equal(20 * 1000, apk.Length);
            Assert.Contains("package=\"com.PelteVo.Cells\"", System.Text.Encoding.ASCII.GetString(apk));
            AssertRecords(102, Machine.machine + ":Downloaded");
            App.Ui(() =>
            {
                Assert.Equal("Downloaded", menu.storeManager.Status.Text);
                Assert.Contains("Cells", menu.libManager.unitBox.Items.Cast<ListViewItem>().Select(i => i.Text));
            });
        }

        [Fact]
        public void ApkInstallPutsThePackageOnTheHeadsetAndRecordsIt()
        {
            // With build 102 already downloaded, Action1 now installs it.
            MainMenu menu = Start(3, 102);
            Choose(menu, "Cells", "Oculus Quest");
            Act(menu, 1);
            Assert.Contains("com.PelteVo.Cells", Packages(Quest));
            AssertRecords(102, Quest + ":Installed", Machine.machine + ":Downloaded");
            // Only the headset's Installed record counts toward the limit of 3; this machine's
            // Downloaded record does not.
            Assert.Equal("1/3 machine(s)", App.Ui(() => menu.storeManager.MachineCount.Text));
            // The devices page now lists Cells as the app's own on that headset.
            SelectDevice(menu, Quest);
            // Once recorded as installed, Cells leads the list with no suffix.
            Assert.StartsWith("Cells\r\n", App.Ui(() => menu.deviceManager.deviceUnitList.Text));
        }

        [Fact]
        public void InstallStopsAtTheMachineLimit()
        {
            // One machine allowed, and Cells' Quest build is on another headset already.
            MainMenu menu = Start(1, 102);
            // builds[1] is build 102, as the records asserted below show. The window is reopened
            // so it reads the record for the second Quest.
            Machine.InsertUnit(menu.units[0].builds[1], "Installed", "1WMHH9A0C55678", "");
            menu = App.Start("teacher", "teacher", reset: false);
            Choose(menu, "Cells", "Oculus Quest");
            // One install against a limit of 1 disables Action1, so Act's click queues nothing and
            // shows no message.
            App.Ui(() => Assert.True(menu.storeManager.MachineCount.Text == "1/1 machine(s)" && !menu.storeManager.Action1.Enabled));
            Act(menu, 1);
            Assert.Null(Message());

            // The queue holds to the limit as well, should an install reach it.
            App.Ui(() => menu.processManager.StartProcess("APK Install", 0));
            App.WaitFor(() => Message() != null);
            Assert.Equal("An error occurred: This exceeds the maximum number of installs allowed.", Message());
            Assert.DoesNotContain("com.PelteVo.Cells", Packages(Quest));
            AssertRecords(102, "1WMHH9A0C55678:Installed", Machine.machine + ":Downloaded");
        }

        [Fact]
        public void InstallSkipsUnpluggedAndUnauthorizedHeadsets()
        {
            // The saved Quest and Go are not plugged in, the Pico is not authorized; a phone comes after them.
            Edit(s => { Plug(s, "R5CT20ABCDE", "SM_G991B"); Unplug(s, Quest); });
            // Build 301 is Water Cycle's phone build, pre-downloaded so that Action1 installs it.
            MainMenu menu = Start(3, 301);
            Choose(menu, "Water Cycle", "Android Phone");
            Act(menu, 1);
            // The Pico keeps only its starting package, because installs go only to authorized
            // headsets.
            Assert.Equal(new[] { "com.RennoMex.Orbits" }, Packages(Pico));
            Assert.Contains("com.PelteVo.WaterCycle", Packages("R5CT20ABCDE"));
            AssertRecords(301, "R5CT20ABCDE:Installed", Machine.machine + ":Downloaded");
            // Once unplugged, the Pico answers df with a short error, which fails its storage check.
            DeviceInfo pico = menu.deviceManager.devices.Single(d => d.serial == Pico);
            Assert.Equal("Pico", pico.make);
            Edit(s => Unplug(s, Pico));
            // After the unplug, adb's reply to df fails the storage check, so CheckStorage returns
            // false.
            Assert.False(MobileDevice.CheckStorage(menu.units[1].builds.Single(b => b.Platform == "Pico"), pico));


        }

        [Fact]
        public void BrandCheckDecidesWhichHeadsetsTakeABuild()
        {
            // A Meta Quest 3 in place of the sample Quest.
            Edit(s => { Plug(s, "2G0YC1ZF000042", "Quest"); Unplug(s, Quest); });
            MainMenu menu = Start(3, 102, 202);
            Assert.Contains("Meta Quest 3 (2G0YC1ZF000042)|Meta Quest 3|authorized", Rows(menu));

            // No headset here is a Pico (a Pico Neo 3/4 is not): the Pico build goes nowhere.
            Choose(menu, "Solar System", "Pico");
            // No headset matches the Pico build, so it installs nowhere and only this machine's
            // Downloaded record remains.
            Act(menu, 1);
            Assert.DoesNotContain("com.PelteVo.SolarSystemPico", Packages("2G0YC1ZF000042"));
            AssertRecords(202, Machine.machine + ":Downloaded");

            // A Quest build fits any Quest: installed there, and uninstalled from there again.
            Choose(menu, "Cells", "Oculus Quest");
            Act(menu, 1);
            Assert.Contains("com.PelteVo.Cells", Packages("2G0YC1ZF000042"));
            // Action3 uninstalls. Afterwards only the Downloaded record for build 102 remains.
            Act(menu, 3);
            Assert.DoesNotContain("com.PelteVo.Cells", Packages("2G0YC1ZF000042"));
            AssertRecords(102, Machine.machine + ":Downloaded");
        }

        [Fact]
        public void ApkPlayLaunchesTheUnitOnTheHeadset()
        {
            MainMenu menu = Start(3, 401);
            Choose(menu, "Volcanoes", "Oculus Quest");
            Act(menu, 2);
            // adb records each launch on the headset. Exactly one is expected, carrying the
            // component and the user name as an extra.
            JToken launch = Headset(Load(), Quest)["launches"].Single();
            Assert.Equal("com.PelteVo.Volcanoes/com.unity3d.player.UnityPlayerActivity", (string)launch["component"]);
            Assert.Equal("teacher", (string)launch["extras"]["username"]);
        }

        [Fact]
        public void ApkUninstallRemovesThePackageAndOnlyThatHeadsetsRecord()
        {
            const string other = "1WMHH9A0C55678";
            Edit(s =>
            {
                Plug(s, other, "Quest", "com.PelteVo.Cells");
                // Both Quests start with Cells installed.
                Headset(s, Quest)["packages"]["com.PelteVo.Cells"] = new JObject();
            });
            MainMenu menu = Start(3, 102);
            MobileBuild build = (MobileBuild)menu.units[0].builds[1];
            foreach (string serial in new[] { Quest, other, Pico })
                Machine.InsertUnit(build, "Installed", serial, "");
            // The window is reopened so it reads the three Installed records just inserted.
            menu = App.Start("teacher", "teacher", reset: false);
            // The second Quest is unplugged before the uninstall; the Pico is of another brand.
            Edit(s => Unplug(s, other));
            Choose(menu, "Cells", "Oculus Quest");
            Act(menu, 3);
            Assert.DoesNotContain("com.PelteVo.Cells", Packages(Quest));
            // Only the connected Quest's record goes. The unplugged Quest and the Pico of another
            // make keep theirs.
            AssertRecords(102, other + ":Installed", Machine.machine + ":Downloaded", Pico + ":Installed");
        }

        [Fact]
        public void ApkDeleteRemovesTheFileAndItsRecord()
        {
            MainMenu menu = Start(3, 102);
            Choose(menu, "Cells", "Oculus Quest");
            Assert.True(App.Ui(() => menu.storeManager.Action4.Enabled));
            // Action4 deletes the APK and its Downloaded record, leaving the build Not Downloaded.
            Act(menu, 4);
            Assert.False(File.Exists(Machine.apkPath + "cells.apk"));
            AssertRecords(102);
            Assert.Equal("Not Downloaded", App.Ui(() => menu.storeManager.Status.Text));
        }
    }
}
