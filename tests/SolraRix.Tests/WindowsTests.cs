/*
 * Tests each of the program's small windows by opening it through the main menu on the UI thread.
 * Most tests first clear leftover windows, start the menu and seed install records with
 * Machine.InsertUnit. They then restart with reset: false so the menu loads those records. Next
 * they click a link or invoke a private handler through reflection, pick the newly opened form
 * with Open<T> and check its controls by name with Get<T>. The tests share Application.OpenForms,
 * Machine's paths, Account.accInfo and the headset-state environment variable, so each test cleans
 * up what it changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SolraRix.Tests
{
    /// <summary>
    /// Issue 5: the small windows (MessageWindow, MessageWindowLong, MachineList, PlatformWindow),
    /// AddUnitToLessonPlan and StoreDump, opened the way the program opens them, against the
    /// stand-ins' sample data (teacher Tara Teach, plan 1 "Life and Earth" with Cells and Water
    /// Cycle; Cells has a PC build and an Oculus Quest build, Solar System an Oculus Go and a Pico
    /// build).
    /// </summary>
    public class WindowsTests
    {
        /// <summary>
        /// Lets reflection reach non-public instance members, such as the menu's Action1_Click
        /// handler and the protected Control.OnClick.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The search is recursive, so controls inside panels are found too. Single makes the test
        /// fail if the name is missing or appears on two controls.
        /// </summary>
        static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Takes the last form of type T in Application.OpenForms, or null if none is open. Tests
        /// close earlier windows so this picks the one just opened.
        /// </summary>
        static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        [Fact]
        public void AnErrorInTheQueueShowsAMessage()
        {
            // The headset stand-in starts from its sample state (the Quest plugged in and authorized).
            string state = Path.Combine(Path.GetTempPath(), "solrarix-windowstests-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".json");
            Environment.SetEnvironmentVariable("SOLRARIX_ADB_STATE", state);
            try
            {
                // Leftover windows from earlier tests are closed so Open<MessageWindow> cannot
                // return a stale form.
                App.CloseWindows();
                MainMenu menu = App.StartSubscribed();
                // Cells' Quest build is downloaded here, but its file is no APK, so the install fails.
                MobileBuild build = (MobileBuild)menu.units[0].builds[1];
                // Records the second build of the first unit as Downloaded on this machine, so the
                // store offers an install for it.
                Machine.InsertUnit(build, "Downloaded", Machine.machine, "");
                Directory.CreateDirectory(Machine.apkPath);
                // The file exists where the package is expected, but its content is plain text, so
                // the install step rejects it.
                File.WriteAllText(Machine.apkPath + build.ApkFile, "not an APK");
                // reset: false keeps the seeded record and file; the new menu reads them back.
                menu = App.Start("teacher", "teacher", reset: false);
                App.Select(menu, "Cells");
                App.Ui(() =>
                {
                    ComboBox combo = menu.storeManager.comboBox;
                    // Selects the build by its combo text. If the text were missing, IndexOf would
                    // give -1 and clear the selection, and the status check would fail.
                    combo.SelectedIndex = combo.Items.IndexOf("Oculus Quest");
                    Assert.Equal("Downloaded", menu.storeManager.Status.Text);
                    // Calls the private click handler directly, with the action button as sender,
                    // just as a real click would.
                    typeof(MainMenu).GetMethod("Action1_Click", Private).Invoke(menu, new object[] { menu.storeManager.Action1, EventArgs.Empty });
                });

                // The message is not checked right after the handler call; the test polls until a
                // MessageWindow is open.
                App.WaitFor(() => Open<MessageWindow>() != null);
                App.Ui(() =>
                {
                    MessageWindow window = Open<MessageWindow>();
                    Label message = Get<Label>(window, "messageLabel");
                    // The error text begins with the full package path, made from apkPath followed
                    // by the build's file name.
                    Assert.StartsWith("An error occurred: Installing " + Machine.apkPath + build.ApkFile + " failed", message.Text);
                    Assert.Contains("INSTALL_PARSE_FAILED_NOT_APK", message.Text);
                    Assert.Equal("MESSAGE", Get<Label>(window, "TitleLabel").Text);
                    // A click on the message closes it.
                    typeof(Control).GetMethod("OnClick", Private).Invoke(message, new object[] { EventArgs.Empty });
                    Assert.True(window.IsDisposed);
                });
                // The failed install must not leave an Installed record for this build.
                Assert.DoesNotContain(Store.GetInstalls(), x => x.BuildID == build.BuildID && x.Status == "Installed");
            }
            finally
            {
                // Removes the state file and its lock, then clears the variable so later tests use
                // the default state.
                File.Delete(state);
                File.Delete(state + ".lock");
                Environment.SetEnvironmentVariable("SOLRARIX_ADB_STATE", null);
            }
        }

        [Fact]
        public void MachineCountLinkListsTheMachinesAndHeadsets()
        {
            App.CloseWindows();
            MainMenu menu = App.StartSubscribed();
            // The first build is the PC one and the second the headset one; both belong to the
            // same unit.
            Build pc = menu.units[0].builds[0], quest = menu.units[0].builds[1];
            // Two PC records on named machines and one headset record keyed by its serial string,
            // so each build's list has its own rows.
            Machine.InsertUnit(pc, "Installed", "LAB-PC-02", "");
            Machine.InsertUnit(pc, "Downloaded", "LAB-PC-03", "");
            Machine.InsertUnit(quest, "Installed", "1WMHH9A0C51234", "");
            menu = App.Start("teacher", "teacher", reset: false);
            App.Select(menu, "Cells");
            App.Ui(() =>
            {
                Assert.Equal("1/3 machine(s)", menu.storeManager.MachineCount.Text);
                App.ClickLink(menu, "StoreMachineCount", "StoreMachineCount_LinkClicked");
                MachineList list = Open<MachineList>();
                Assert.Equal("Cells", Get<Label>(list, "TitleLabel").Text);
                // Each row is compared as machine name and status joined by a bar; only the
                // selected PC build's records appear.
                Assert.Equal(new[] { "LAB-PC-02|Installed", "LAB-PC-03|Downloaded" }, App.Rows(Get<ListView>(list, "machineBox")));
                list.Close();

                // The Quest build of the same unit lists the headset by its serial.
                ComboBox combo = menu.storeManager.comboBox;
                // Switching the combo to the headset build changes which records the same link
                // lists.
                combo.SelectedIndex = combo.Items.IndexOf("Oculus Quest");
                App.ClickLink(menu, "StoreMachineCount", "StoreMachineCount_LinkClicked");
                list = Open<MachineList>();
                Assert.Equal(new[] { "1WMHH9A0C51234|Installed" }, App.Rows(Get<ListView>(list, "machineBox")));
                list.Close();
            });
        }

        [Fact]
        public void PlatformLinkChangesWhichUnitsBothListsShow()
        {
            App.CloseWindows();
            MainMenu menu = App.Start("teacher", "teacher");
            // Cells (PC) and Solar System (Pico) are downloaded here, so both are in the library.
            PCBuild pc = (PCBuild)menu.units[0].builds[0];
            // The cast and the check confirm that the second unit's second build is the Pico
            // package before it is seeded.
            MobileBuild pico = (MobileBuild)menu.units[1].builds[1];
            Assert.Equal("Pico", pico.Platform);
            Machine.InsertUnit(pc, "Downloaded", Machine.machine, "");
            Machine.InsertUnit(pico, "Downloaded", Machine.machine, "");
            Directory.CreateDirectory(Machine.pcPath);
            Directory.CreateDirectory(Machine.apkPath);
            // Empty files are enough here: with the Downloaded records they put both units into
            // the library list.
            File.WriteAllText(Machine.pcPath + pc.SetupExe, "");
            File.WriteAllText(Machine.apkPath + pico.ApkFile, "");
            menu = App.Start("teacher", "teacher", reset: false);
            App.Ui(() =>
            {
                // Before filtering, the store shows all four units and the library only the two
                // seeded ones.
                Assert.Equal(new[] { "Cells", "Solar System", "Water Cycle", "Volcanoes" }, App.Names(menu.storeManager.unitBox));
                Assert.Equal(new[] { "Cells", "Solar System" }, App.Names(menu.libManager.unitBox));

                App.ClickLink(menu, "StorePlatformLink", "StorePlatformLink_LinkClicked");
                PlatformWindow window = Open<PlatformWindow>();
                // The window names one checkbox per entry of allPlatforms, PlatformBox0 upward, in
                // the same order as the array.
                CheckBox[] boxes = Enumerable.Range(0, AccountInfo.allPlatforms.Length).Select(i => Get<CheckBox>(window, "PlatformBox" + i)).ToArray();
                Assert.Equal(AccountInfo.allPlatforms, boxes.Select(b => b.Text));
                // Nothing saved yet: every platform is shown.
                Assert.All(boxes, b => Assert.True(b.Checked));
                // Leaves only the Pico box ticked and clears the rest.
                foreach (CheckBox box in boxes)
                    box.Checked = box.Text == "Pico";
                Get<Button>(window, "saveButton").PerformClick();
                Assert.True(window.IsDisposed);

                // Saving filters both lists to units with a build for the chosen platform, and
                // both links then show that choice.
                Assert.Equal(new[] { "Solar System" }, App.Names(menu.storeManager.unitBox));
                Assert.Equal(new[] { "Solar System" }, App.Names(menu.libManager.unitBox));
                Assert.Equal("Pico", App.Field<LinkLabel>(menu, "StorePlatformLink").Text);
                Assert.Equal("Pico", App.Field<LinkLabel>(menu, "LibPlatformLink").Text);

                // The library's link opens the same choice, ticked as saved.
                App.ClickLink(menu, "LibPlatformLink", "StorePlatformLink_LinkClicked");
                window = Open<PlatformWindow>();
                Assert.Equal(new[] { "Pico" }, Enumerable.Range(0, AccountInfo.allPlatforms.Length)
                    .Select(i => Get<CheckBox>(window, "PlatformBox" + i)).Where(b => b.Checked).Select(b => b.Text));
                window.Close();
            });
            // The choice is kept on this machine for the next sign-in.
            Assert.Null(Program.Start("teacher", "teacher"));
            Assert.Equal(new[] { "Pico" }, Account.accInfo.platforms);
            // Resets so the saved filter does not hide units in later tests.
            App.Reset();
        }

        [Fact]
        public void TeachersAddUnitLinkAddsAndRemovesTheUnit()
        {
            App.CloseWindows();
            MainMenu menu = App.Start("teacher", "teacher");
            App.Select(menu, "Solar System");
            App.Ui(() =>
            {
                // White marks a unit that is not in the plan; after adding, the same item turns
                // yellow.
                Assert.Equal(System.Drawing.Color.White, menu.storeManager.FindLviByID(menu.units[1], menu.storeManager.unitBox).ForeColor);
                App.ClickLink(menu, "LessonPlanLink", "LessonPlanLink_LinkClicked");
                AddUnitToLessonPlan window = Open<AddUnitToLessonPlan>();
                // Row 0 of the window is plan 1, which at first offers Add and hides Remove.
                Assert.Equal("Life and Earth", Get<Label>(window, "LessonName0").Text);
                Assert.True(Get<Button>(window, "LessonAdd0").Visible);
                Assert.False(Get<Button>(window, "LessonRemove0").Visible);

                Get<Button>(window, "LessonAdd0").PerformClick();
                Assert.False(Get<PictureBox>(window, "LessonError").Visible);
                // Adding opens a confirmation MessageWindow. It is closed at once so it does not
                // stay open during the later checks.
                Assert.Equal("Added unit 'Solar System' to lesson 'Life and Earth'", Get<Label>(Open<MessageWindow>(), "messageLabel").Text);
                Open<MessageWindow>().Close();
                Assert.False(Get<Button>(window, "LessonAdd0").Visible);
                Assert.True(Get<Button>(window, "LessonRemove0").Visible);
                Assert.Equal(System.Drawing.Color.Yellow, menu.storeManager.FindLviByID(menu.units[1], menu.storeManager.unitBox).ForeColor);
                // The service now has the added unit appended after the plan's existing units.
                Assert.Equal(new[] { "Cells", "Water Cycle", "Solar System" }, ServerPlanUnits(menu));

                // Removing restores the Add button, the white colour and the original two-unit
                // plan.
                Get<Button>(window, "LessonRemove0").PerformClick();
                Assert.False(Get<PictureBox>(window, "LessonError").Visible);
                Assert.True(Get<Button>(window, "LessonAdd0").Visible);
                Assert.Equal(System.Drawing.Color.White, menu.storeManager.FindLviByID(menu.units[1], menu.storeManager.unitBox).ForeColor);
                Assert.Equal(new[] { "Cells", "Water Cycle" }, ServerPlanUnits(menu));
                window.Close();
            });
        }

        /// <summary>Plan 1's units as the service holds them now, read through a fresh copy of the teacher.</summary>
        static string[] ServerPlanUnits(MainMenu menu)
        {
            // Reloads the lesson list and units from the service, so the check does not rely on
            // state that the window changed in memory. Single fails if plan 1 is missing or listed
            // twice.
            var teacher = new TeacherInfo(Account.accInfo);
            Assert.True(teacher.GetLessonList());
            LessonPlan plan = teacher.lessons.Single(l => l.ID == 1);
            Assert.True(plan.GetLessonUnits(menu));
            return plan.units.Select(u => u.Name).ToArray();
        }

        [Fact]
        public void AuthorizationLinkShowsTheHelpInAScrollingWindow()
        {
            App.CloseWindows();
            MainMenu menu = App.Start("teacher", "teacher");
            App.Ui(() =>
            {
                App.ClickLink(menu, "AuthorizationLink", "AuthorizationLink_LinkClicked");
                MessageWindowLong window = Open<MessageWindowLong>();
                TextBox text = Get<TextBox>(window, "messageBox");
                // The help text is read-only and multiline with a vertical scroll bar, so it can
                // be longer than the window.
                Assert.True(text.Multiline && text.ReadOnly);
                Assert.Equal(ScrollBars.Vertical, text.ScrollBars);
                Assert.StartsWith("In order to install units to this device", text.Lines[0]);
                // The help text must start with the expected sentence and have exactly 12 lines.
                Assert.Equal(12, text.Lines.Length);
                // OK closes the window, and closing a shown non-modal form disposes it.
                Get<Button>(window, "okButton").PerformClick();
                Assert.True(window.IsDisposed);
            });
        }

        [Fact]
        public void StoreDumpCanBeCreatedAndShown()
        {
            // Needs no signed-in menu: the form is only created, shown and closed on the UI
            // thread.
            App.Ui(() =>
            {
                var dump = new StoreDump();
                dump.Show();
                Assert.True(dump.Visible);
                dump.Close();
                Assert.True(dump.IsDisposed);
            });
        }
    }
}
