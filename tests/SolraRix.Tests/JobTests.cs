using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace SolraRix.Tests
{
    /// <summary>
    /// Issues 4 and 7: the main window's jobs, run as its tabs, action buttons and links run them, through
    /// the queue (MM_ProcessManager) and the stand-ins: Cells' PC build 101 (setup unitsetup.exe puts
    /// Cells.exe and unins000.exe under its InstallPath; Cells.exe appends to played.log there) and the
    /// headset builds of the other units.
    /// </summary>
    public class JobTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static void Click(MainMenu menu, string handler, object sender)
        {
            typeof(MainMenu).GetMethod(handler, Private).Invoke(menu, new[] { sender, EventArgs.Empty });
        }

        /// <summary>Selects a unit in the store, and one of its builds by the combo's text.</summary>
        static void Select(MainMenu menu, string unit, string platform)
        {
            App.Ui(() =>
            {
                menu.storeManager.unitBox.Items.Cast<ListViewItem>().Single(i => i.Text == unit).Selected = true;
                menu.storeManager.comboBox.SelectedItem = platform;
                Assert.Equal(platform, menu.platform);
            });
        }

        /// <summary>Which of Action1..4 show, and which of them can be clicked, as "1..4" strings.</summary>
        static string Shown(MM_StoreManager m)
        {
            return string.Concat(new[] { m.Action1, m.Action2, m.Action3, m.Action4 }.Select((a, i) => a.Visible ? (i + 1).ToString() : ""));
        }

        static string Enabled(MM_StoreManager m)
        {
            return string.Concat(new[] { m.Action1, m.Action2, m.Action3, m.Action4 }.Select((a, i) => a.Visible && a.Enabled ? (i + 1).ToString() : ""));
        }

        /// <summary>Waits until the queue has run everything and its worker is free again.</summary>
        static void Done(MainMenu menu)
        {
            App.WaitFor(() => menu.processManager.ProcessBox.Items.Count == 0 && !menu.processManager.UnitThreadWorker.IsBusy);
        }

        static Installation[] Records(int buildID)
        {
            return Store.GetInstalls().Where(x => x.BuildID == buildID).ToArray();
        }

        static PCBuild Cells(MainMenu menu)
        {
            var pc = (PCBuild)menu.units[0].builds[0];
            if (Directory.Exists(pc.InstallPath)) Directory.Delete(pc.InstallPath, true);
            return pc;
        }

        [Fact]
        public void EveryTabShowsItsPageOnly()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            foreach (string name in new[] { "Library", "Device", "Process", "Store" })
            {
                App.Ui(() =>
                {
                    Label tab = App.Field<Label>(menu, name + "Tab");
                    Panel page = App.Field<Panel>(menu, name + "Page");
                    Click(menu, name + "Tab_Click", tab);
                    Assert.Same(page, menu.curPanel);
                    Assert.Same(tab, menu.curTab);
                    Assert.Equal(new[] { page }, menu.panels.Where(p => p.Visible));
                    Assert.Equal(menu.tabs.Select(t => t == tab ? 10f : 9f), menu.tabs.Select(t => t.Font.Size));
                });
            }
        }

        [Fact]
        public void PcBuildDownloadsInstallsPlaysUninstallsAndDeletes()
        {
            App.CloseWindows();
            MainMenu menu = App.StartSubscribed();
            PCBuild pc = Cells(menu);
            MM_StoreManager store = menu.storeManager;
            Select(menu, "Cells", "Vive, Rift, WMR");
            App.Ui(() =>
            {
                Assert.Equal("Not Downloaded", store.Status.Text);
                Assert.Equal("1", Enabled(store));
                Click(menu, "Action1_Click", store.Action1);
                Assert.Equal(new[] { "Cells|Download|PC" }, App.Rows(menu.processManager.ProcessBox));
                Assert.Equal("", Enabled(store));
            });
            Done(menu);
            // Fetched from blob storage, installed by its setup, recorded for this machine.
            Assert.True(File.Exists(Machine.pcPath + pc.SetupExe) && File.Exists(pc.InstallPath + pc.PlayExe));
            Installation record = Records(101).Single();
            Assert.Equal(new[] { Machine.machine, "Installed", pc.InstallPath + pc.PlayExe }, new[] { record.Machine, record.Status, record.installPath });
            Assert.Contains(Machine.GetDownloads(), d => d.BuildID == 101);
            App.Ui(() =>
            {
                Assert.Equal("Installed", store.Status.Text);
                Assert.Equal("23", Shown(store));
                Assert.Equal("23", Enabled(store));
                Assert.Equal("1/3 machine(s)", store.MachineCount.Text);
                Assert.Equal(new[] { "Cells" }, menu.libManager.unitBox.Items.Cast<ListViewItem>().Select(i => i.Text));
                // The machine count link lists this machine's installation.
                App.ClickLink(menu, "StoreMachineCount", "StoreMachineCount_LinkClicked");
                MachineList list = Application.OpenForms.OfType<MachineList>().Last();
                Assert.Equal(new[] { Machine.machine + "|Installed" }, App.Rows((ListView)list.Controls.Find("machineBox", true).Single()));
                list.Close();
                Click(menu, "Action2_Click", store.Action2);
            });
            Done(menu);
            Assert.EndsWith("played Cells.exe", File.ReadAllLines(pc.InstallPath + "played.log").Single());

            App.Ui(() => Click(menu, "Action3_Click", store.Action3));
            Done(menu);
            Assert.False(File.Exists(pc.InstallPath + pc.PlayExe));
            Assert.Equal("Downloaded", Records(101).Single().Status);
            App.Ui(() =>
            {
                Assert.Equal("Downloaded", store.Status.Text);
                Assert.Equal("14", Enabled(store));
                Click(menu, "Action4_Click", store.Action4);
            });
            Done(menu);
            Assert.False(File.Exists(Machine.pcPath + pc.SetupExe));
            Assert.Empty(Records(101));
            App.Ui(() =>
            {
                Assert.Equal("Not Downloaded", store.Status.Text);
                Assert.Equal("1", Shown(store));
                Assert.Empty(menu.libManager.unitBox.Items);
            });
        }

        /// <summary>
        /// Without a subscription, download and install stay disabled and queue nothing, also after a
        /// job (here a delete, which the account may do) has refreshed the listing.
        /// </summary>
        [Fact]
        public void UnsubscribedAccountCannotDownloadOrInstall()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            PCBuild pc = Cells(menu);
            Machine.InsertUnit(pc, "Downloaded", Machine.machine, "");
            File.WriteAllText(Machine.pcPath + pc.SetupExe, "");
            menu = App.Start("teacher", "teacher", reset: false);
            MM_StoreManager store = menu.storeManager;
            Select(menu, "Cells", "Vive, Rift, WMR");
            App.Ui(() =>
            {
                Assert.Equal("Downloaded", store.Status.Text);
                Assert.Equal("14", Shown(store));
                Assert.Equal("4", Enabled(store));
                Click(menu, "Action1_Click", store.Action1);
                Assert.Empty(menu.processManager.ProcessBox.Items);
                Assert.False(menu.processManager.UnitThreadWorker.IsBusy);
                Click(menu, "Action4_Click", store.Action4);
            });
            Done(menu);
            App.Ui(() =>
            {
                Assert.Equal("Not Downloaded", store.Status.Text);
                Assert.Equal("1", Shown(store));
                Assert.Equal("", Enabled(store));
                Click(menu, "Action1_Click", store.Action1);
                Assert.Empty(menu.processManager.ProcessBox.Items);
            });
        }

        /// <summary>
        /// While Cells' download is held at its first blob request, three headset downloads are queued,
        /// reordered and one removed; Abort then stops the download, and only that one.
        /// </summary>
        [Fact]
        public void ProcessPageReordersWaitingJobsAndAbortStopsTheDownload()
        {
            App.CloseWindows();
            MainMenu menu = App.StartSubscribed();
            PCBuild pc = Cells(menu);
            MM_ProcessManager queue = menu.processManager;
            using (var gate = new BlobGate())
            {
                Select(menu, "Cells", "Vive, Rift, WMR");
                App.Ui(() => Click(menu, "Action1_Click", menu.storeManager.Action1));
                App.WaitFor(() => gate.Reached);
                Select(menu, "Volcanoes", "Oculus Quest");
                App.Ui(() => Click(menu, "Action1_Click", menu.storeManager.Action1));
                Select(menu, "Water Cycle", "Android Phone");
                App.Ui(() => Click(menu, "Action1_Click", menu.storeManager.Action1));
                Select(menu, "Solar System", "Oculus Go");
                App.Ui(() =>
                {
                    Click(menu, "Action1_Click", menu.storeManager.Action1);
                    Click(menu, "ProcessTab_Click", App.Field<Label>(menu, "ProcessTab"));
                    Assert.True(queue.AbortButton.Visible);
                    Assert.Equal(new[] { "Cells|Download|PC", "Volcanoes|APK Download|Oculus Quest", "Water Cycle|APK Download|Android Phone",
                        "Solar System|APK Download|Oculus Go" }, App.Rows(queue.ProcessBox));
                    // The running job (row 0) can't be moved.
                    queue.ProcessBox.Items[0].Selected = true;
                    Assert.Equal("Cells", queue.TitleLabel.Text);
                    Assert.False(queue.TopLabel.Visible);

                    queue.ProcessBox.Items[3].Selected = true;
                    Assert.Equal("Solar System", queue.TitleLabel.Text);
                    Assert.True(queue.TopLabel.Visible);
                    App.ClickLink(menu, "TopLabel", "TopLabel_LinkClicked");
                    Assert.Equal(new[] { "Cells", "Solar System", "Volcanoes", "Water Cycle" }, App.Rows(queue.ProcessBox).Select(r => r.Split('|')[0]));
                    App.ClickLink(menu, "BottomLabel", "BottomLabel_LinkClicked");
                    Assert.Equal(new[] { "Cells", "Volcanoes", "Water Cycle", "Solar System" }, App.Rows(queue.ProcessBox).Select(r => r.Split('|')[0]));
                    queue.ProcessBox.Items[1].Selected = true;
                    App.ClickLink(menu, "RemoveLabel", "RemoveLabel_LinkClicked");
                    Assert.Equal(new[] { "Cells", "Water Cycle", "Solar System" }, App.Rows(queue.ProcessBox).Select(r => r.Split('|')[0]));
                    // The removed job's links don't stay on offer, and Move to top doesn't queue it again.
                    Assert.False(queue.TopLabel.Visible || queue.BottomLabel.Visible || queue.RemoveLabel.Visible);
                    App.ClickLink(menu, "TopLabel", "TopLabel_LinkClicked");
                    Assert.Equal(new[] { "Water Cycle", "Solar System" }, queue.processes.Select(p => p.unit.Name));

                    Click(menu, "AbortButton_Click", queue.AbortButton);
                    Assert.True(queue.cancelling);
                    Assert.False(queue.AbortButton.Visible);
                });
                gate.Open();
                Done(menu);
            }
            // Aborted before its first chunk: nothing fetched, nothing recorded.
            Assert.False(File.Exists(Machine.pcPath + pc.SetupExe));
            Assert.Empty(Records(101));
            Assert.Empty(pc.installations);
            Assert.DoesNotContain(Machine.GetDownloads() ?? new DownloadInfo[0], d => d.BuildID == 101);
            // The waiting jobs still ran, in their new order; the removed one didn't.
            Assert.Equal(new[] { 301, 201 }, Machine.GetDownloads().Select(d => d.BuildID));
            Assert.Empty(Records(401));
            App.Ui(() => Assert.Equal("No processes running", queue.BackgroundText.Text));
        }

        /// <summary>Two jobs queued at once (Solar System's two builds), before the queue's worker has begun, both run.</summary>
        [Fact]
        public void JobsQueuedTogetherAllRun()
        {
            MainMenu menu = App.StartSubscribed();
            App.Select(menu, "Solar System");
            // The thread pool is kept busy, as on a loaded machine, so the worker can't begin in between.
            var hold = new ManualResetEvent(false);
            for (int i = 0; i < 50; i++) ThreadPool.QueueUserWorkItem(_ => hold.WaitOne());
            try
            {
                App.Ui(() =>
                {
                    menu.processManager.StartProcess("APK Download", 0);
                    menu.build = menu.unitInfo.builds[1];
                    menu.processManager.StartProcess("APK Download", 0);
                });
            }
            finally
            {
                hold.Set();
            }
            Done(menu);
            Assert.Equal(new[] { 201, 202 }, Machine.GetDownloads().Select(d => d.BuildID).OrderBy(id => id));
        }

        /// <summary>
        /// A build of three files shows its progress up to 100%, and each file replaces an older, larger
        /// one of its name.
        /// </summary>
        [Fact]
        public void DownloadOfSeveralFilesCountsEachOnce()
        {
            MainMenu menu = App.StartSubscribed();
            PCBuild pc = Cells(menu);
            pc.blob = new[] { pc.SetupExe, pc.SetupExe, pc.SetupExe };
            pc.FileSize *= 3;
            Directory.CreateDirectory(Machine.pcPath);
            File.WriteAllBytes(Machine.pcPath + pc.SetupExe, new byte[300000]);
            int most = 0;
            Select(menu, "Cells", "Vive, Rift, WMR");
            App.Ui(() =>
            {
                menu.processManager.ProgressText.TextChanged += (s, e) => most = Math.Max(most, int.Parse(menu.processManager.ProgressText.Text.TrimEnd('%')));
                Click(menu, "Action1_Click", menu.storeManager.Action1);
            });
            Done(menu);
            Assert.Equal(100, most);
            Assert.Equal(200000, new FileInfo(Machine.pcPath + pc.SetupExe).Length);
            Assert.Equal("Installed", Records(101).Single().Status);
        }

        /// <summary>
        /// A setup that exits at once (here one named with a second dot) ends the install, and a setup
        /// that installed nothing leaves the build downloaded.
        /// </summary>
        [Fact]
        public void FailedSetupLeavesTheBuildDownloaded()
        {
            MainMenu menu = App.StartSubscribed();
            PCBuild pc = Cells(menu);
            Machine.InsertUnit(pc, "Downloaded", Machine.machine, "");
            Directory.CreateDirectory(Machine.pcPath);
            File.Copy("/bin/false", Machine.pcPath + "cells.setup.exe");
            menu = App.Start("teacher", "teacher", reset: false);
            ((PCBuild)menu.units[0].builds[0]).SetupExe = "cells.setup.exe";
            Select(menu, "Cells", "Vive, Rift, WMR");
            App.Ui(() => Click(menu, "Action1_Click", menu.storeManager.Action1));
            Done(menu);
            Assert.Equal("Downloaded", Records(101).Single().Status);
            App.Ui(() => Assert.Equal("Downloaded", menu.storeManager.Status.Text));
        }

        /// <summary>An uninstaller that is done before the first poll (here a script) still ends the uninstall.</summary>
        [Fact]
        public void QuickUninstallerEndsTheUninstall()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            PCBuild pc = Cells(menu);
            Directory.CreateDirectory(pc.InstallPath);
            File.WriteAllText(pc.InstallPath + pc.PlayExe, "");
            File.WriteAllText(pc.InstallPath + "unins000.exe", "#!/bin/sh\nrm \"$(dirname \"$0\")/" + pc.PlayExe + "\"\n");
            Process.Start("chmod", "+x \"" + pc.InstallPath + "unins000.exe\"").WaitForExit();
            Machine.InsertUnit(pc, "Installed", Machine.machine, pc.InstallPath + pc.PlayExe);
            menu = App.Start("teacher", "teacher", reset: false);
            Select(menu, "Cells", "Vive, Rift, WMR");
            App.Ui(() => Click(menu, "Action3_Click", menu.storeManager.Action3));
            Done(menu);
            Assert.False(File.Exists(pc.InstallPath + pc.PlayExe));
            Assert.Equal("Downloaded", Records(101).Single().Status);
        }

        [Fact]
        public void LessonAndAssessmentLinksFetchThePdfsOnceAndOpenThem()

        {
            MainMenu menu = App.Start("teacher", "teacher");
            string log = Environment.GetEnvironmentVariable("SOLRARIX_OPENED") ?? "/tmp/solrarix-opened.log";
            string lesson = Machine.pdfPath + "cells-lesson.pdf", assessment = Machine.pdfPath + "cells-assessment.pdf";
            Func<int> opened = () => File.Exists(log) ? File.ReadAllLines(log).Count(l => l == lesson || l == assessment) : 0;
            int before = opened();
            Select(menu, "Cells", "Vive, Rift, WMR");
            App.Ui(() =>
            {
                App.ClickLink(menu, "StoreLesson", "StoreLesson_LinkClicked");
                App.ClickLink(menu, "StoreAssessment", "LibAssessments_LinkClicked");
            });
            Assert.StartsWith("%PDF", File.ReadAllText(lesson));
            Assert.StartsWith("%PDF", File.ReadAllText(assessment));
            App.WaitFor(() => opened() == before + 2);

            // A PDF already here is opened as it is, not fetched again.
            File.WriteAllText(lesson, "%PDF kept");
            App.Ui(() => App.ClickLink(menu, "LibLesson", "StoreLesson_LinkClicked"));
            App.WaitFor(() => opened() == before + 3);
            Assert.Equal("%PDF kept", File.ReadAllText(lesson));
        }

        /// <summary>
        /// Play of a build recorded Installed whose program is gone repairs the record (UpdateDirectory,
        /// Machine.FixInstall): back to Downloaded while the setup file is here, removed when it is not.
        /// </summary>
        [Fact]
        public void PlayOfAMissingProgramRepairsTheRecord()
        {
            MainMenu menu = App.StartSubscribed();
            PCBuild pc = Cells(menu);
            Machine.InsertUnit(pc, "Installed", Machine.machine, pc.InstallPath + pc.PlayExe);
            File.WriteAllText(Machine.pcPath + pc.SetupExe, "");
            foreach (string expected in new[] { "Downloaded", "Not Downloaded" })
            {
                menu = App.Start("teacher", "teacher", reset: false);
                Select(menu, "Cells", "Vive, Rift, WMR");
                App.Ui(() =>
                {
                    Assert.Equal("Installed", menu.storeManager.Status.Text);
                    Click(menu, "Action2_Click", menu.storeManager.Action2);
                });
                Done(menu);
                PCBuild build = (PCBuild)menu.units[0].builds[0];
                App.Ui(() => Assert.Equal(expected, menu.storeManager.Status.Text));
                Assert.Equal(expected, build.GetInstallationStatus(Machine.machine));
                Assert.Equal(expected == "Downloaded" ? new[] { "Downloaded" } : new string[0], Records(101).Select(x => x.Status));
                Assert.Equal(expected == "Downloaded" ? 1 : 0, App.Ui(() => menu.libManager.unitBox.Items.Count));

                // Next: recorded Installed again, with neither the program nor the setup file here.
                Machine.UpdateUnit(pc, "Installed", Machine.machine, pc.InstallPath + pc.PlayExe);
                File.Delete(Machine.pcPath + pc.SetupExe);
            }
        }

        /// <summary>
        /// A relay of the test's own in front of the blob storage stand-in, which holds the program's
        /// blob requests until Open(), so a download is caught before its first chunk.
        /// </summary>
        sealed class BlobGate : IDisposable
        {
            static readonly FieldInfo setting = typeof(Downloader).GetField("connectionString", BindingFlags.NonPublic | BindingFlags.Static);
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly ManualResetEvent open = new ManualResetEvent(false);
            readonly string saved = (string)setting.GetValue(null);
            public volatile bool Reached;

            public BlobGate()
            {
                var blob = new Uri(Regex.Match(saved, "BlobEndpoint=([^;]+)").Groups[1].Value);
                listener.Start();
                setting.SetValue(null, saved.Replace(blob.Authority, "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port));
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            TcpClient client = listener.AcceptTcpClient();
                            Reached = true;
                            Task.Run(() =>
                            {
                                open.WaitOne();
                                using (client)
                                using (var server = new TcpClient(blob.Host, blob.Port))
                                    Task.WaitAny(client.GetStream().CopyToAsync(server.GetStream()), server.GetStream().CopyToAsync(client.GetStream()));
                            });
                        }
                    }
                    catch (SocketException) { }
                }) { IsBackground = true }.Start();
            }

            public void Open()
            {
                open.Set();
            }

            public void Dispose()
            {
                setting.SetValue(null, saved);
                open.Set();
                listener.Stop();
            }
        }
    }
}
