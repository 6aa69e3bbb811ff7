/*
 * Exercises MainMenu's store and library views against the four sample units. Most tests begin
 * with App.Start. Later starts in the same test pass reset: false, so records and account changes
 * made earlier are still there and their effect shows on the next start. Private handlers such as
 * StoreBox_ColumnClick and Action1_Click are reached through reflection, and control reads are
 * wrapped in App.Ui. Install and download records are written with Machine.InsertUnit and read
 * back with Store.GetInstalls and Machine.GetDownloads.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SolraRix.Tests
{
    /// <summary>Issue 3: the catalogue, the account's platforms, sorting, and the records kept in the kvstore.</summary>
    public class StoreTests
    {
        [Fact]
        public void UnitListingShowsCategoriesBuildsAndStatus()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            // Selecting a unit fills the detail panel that the following checks read.
            App.Select(menu, "Cells");
            MM_StoreManager store = menu.storeManager;
            App.Ui(() =>
            {
                Assert.Equal("Cells", store.Header.Text);
                Assert.Equal("Life Science", store.Subject.Text);
                Assert.Equal("Cell Structure", store.Subcategory.Text);
                Assert.Equal("MS-LS1-1", store.NGSS.Text);
                Assert.True(store.Lesson.Visible && store.Assessment.Visible);
                Assert.Equal(new[] { "Vive, Rift, WMR", "Oculus Quest" }, store.comboBox.Items.Cast<object>().Select(x => x.ToString()).ToArray());
                Assert.Equal("Not Downloaded", store.Status.Text);
                // Nothing has been downloaded yet, so the status and size labels show their empty
                // values.
                Assert.Equal("0.00 GB", store.Size.Text);
                // Unsubscribed: download, install and play stay disabled.
                Assert.False(store.Action1.Enabled);
                // While the account is not subscribed, the machine counter is hidden as well.
                Assert.False(store.MachineCount.Visible);
            });
            // A unit without an NGSS category or a subcategory hides both rows.
            App.Select(menu, "Water Cycle");
            // Water Cycle has neither category, so this passes only when both rows are hidden.
            App.Ui(() => Assert.False(store.NGSS.Visible || store.Subcategory.Visible));
        }

        [Fact]
        public void SubscriptionEnablesDownloadUntilItExpires()
        {
            // StartSubscribed gives an account whose subscription allows download.
            MainMenu menu = App.StartSubscribed();
            App.Select(menu, "Cells");
            App.Ui(() =>
            {
                Assert.True(menu.storeManager.Action1.Enabled);
                // The counter reads used over allowed: none of the three allowed machines holds
                // this unit yet.
                Assert.Equal("0/3 machine(s)", menu.storeManager.MachineCount.Text);
            });

            // The account is rewritten on the service with the same three machines, an expiration
            // date in the past and no recurrence. The next start reads it, and download is
            // disabled again.
            App.Service("/__test/account", "username=teacher&IsSubbed=true&MaxMachines=3&ExpirationDate=2001-01-01&Recurring=false");
            menu = App.Start("teacher", "teacher", reset: false);
            App.Select(menu, "Cells");
            App.Ui(() => Assert.False(menu.storeManager.Action1.Enabled));
        }

        [Fact]
        public void PlatformChoiceFiltersBothLists()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            // The list is saved and loaded back before the display refresh, so the filter is built
            // from what that round trip returns.
            Account.accInfo.platforms = new[] { "Oculus Quest" }.ToList();
            Account.accInfo.SavePlatforms();
            Account.accInfo.LoadPlatforms();
            App.Ui(() => menu.UpdatePlatformDisplay());
            // Only Cells and Volcanoes remain in the store list, and the platform link shows the
            // chosen platform.
            Assert.Equal(new[] { "Cells", "Volcanoes" }, App.Names(menu.storeManager.unitBox));
            Assert.Equal("Oculus Quest", App.Ui(() => App.Field<Control>(menu, "StorePlatformLink").Text));
        }

        [Fact]
        public void ColumnClickSortsAndFlips()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            // The handler is private, so it is found by reflection and called with a click on
            // column 0, the name column.
            MethodInfo click = typeof(MainMenu).GetMethod("StoreBox_ColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            App.Ui(() => click.Invoke(menu, new object[] { menu.storeManager.unitBox, new ColumnClickEventArgs(0) }));
            // The first click sorts by name ascending, which puts Volcanoes ahead of Water Cycle,
            // unlike the listing order at start.
            Assert.Equal(new[] { "Cells", "Solar System", "Volcanoes", "Water Cycle" }, App.Names(menu.storeManager.unitBox));
            // A second click on the same column reverses the order, and the column header gains a
            // trailing " v".
            App.Ui(() => click.Invoke(menu, new object[] { menu.storeManager.unitBox, new ColumnClickEventArgs(0) }));
            Assert.Equal(new[] { "Water Cycle", "Volcanoes", "Solar System", "Cells" }, App.Names(menu.storeManager.unitBox));
            Assert.EndsWith(" v", App.Ui(() => menu.storeManager.unitBox.Columns[0].Text));
        }

        [Fact]
        public void StoredRecordsFillTheLibraryAndMissingFilesAreDropped()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            // The first build of the first unit, Cells, is cast to PCBuild so that its SetupExe
            // names the file the next start looks for.
            PCBuild build = (PCBuild)menu.units[0].builds[0];
            // One record is for this machine and one for another. Both count as installs, but the
            // download list holds a single entry.
            Machine.InsertUnit(build, "Downloaded", Machine.machine, "");
            Machine.InsertUnit(build, "Downloaded", "OTHER-PC", "");
            Assert.Equal(2, Store.GetInstalls().Length);
            Assert.Single(Machine.GetDownloads());

            // With the setup file here, the next start lists the unit in the library.
            File.WriteAllText(Machine.pcPath + build.SetupExe, "");
            // reset: false keeps both records, so this start finds this machine's record with its
            // setup file present.
            menu = App.Start("teacher", "teacher", reset: false);
            Assert.Equal(new[] { "Cells" }, App.Names(menu.libManager.unitBox));
            Assert.Equal("Downloaded", menu.units[0].GetStatus());

            // Without it, the start drops this machine's record and keeps the other machine's.
            File.Delete(Machine.pcPath + build.SetupExe);
            // With the setup file gone, this start removes only this machine's record.
            menu = App.Start("teacher", "teacher", reset: false);
            Assert.Empty(App.Names(menu.libManager.unitBox));
            Assert.Equal(new[] { "OTHER-PC" }, Store.GetInstalls().Select(x => x.Machine).ToArray());
        }

        [Fact]
        public void RecordsKeepTheirTextAndAnUnreadableDownloadListIsKept()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            PCBuild build = (PCBuild)menu.units[0].builds[0];
            // A plus, an ampersand and a letter outside ASCII come back as they were saved.
            string path = "/tmp/C++ & Ünits/Cells.exe";
            Machine.InsertUnit(build, "Installed", Machine.machine, path);
            // Single also shows that the insert added exactly one record.
            Assert.Equal(path, Store.GetInstalls().Single().installPath);

            // A download list that can't be read is not replaced by the one new download.
            App.Service("/kvstore/alldownloads", "value=not+a+list");
            Machine.InsertUnit(build, "Downloaded", "OTHER-PC", "");
            // Null from GetDownloads shows that the unreadable value is still what the service
            // holds.
            Assert.Null(Machine.GetDownloads());
        }

        /// <summary>A unit without an Age Group shows "Not Found" in its listing and, once downloaded, in its library row.</summary>
        [Fact]
        public void MissingCategoryShowsAsNotFound()
        {
            MainMenu menu = App.StartSubscribed();
            // The category is removed only from the in-memory unit at index 3, Volcanoes. Nothing
            // is saved.
            menu.units[3].categories.RemoveAll(c => c.Type == "Age Group");
            App.Select(menu, "Volcanoes");
            App.Ui(() =>
            {
                Assert.Equal("Not Found", menu.storeManager.Age.Text);
                // Action1_Click is invoked on the selected unit of a subscribed account. The wait
                // below lets that work finish before the library is read.
                typeof(MainMenu).GetMethod("Action1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { menu.storeManager.Action1, System.EventArgs.Empty });
            });
            // Both conditions are needed: an empty ProcessBox alone could still leave
            // UnitThreadWorker busy and the library row not yet added.
            App.WaitFor(() => menu.processManager.ProcessBox.Items.Count == 0 && !menu.processManager.UnitThreadWorker.IsBusy);
            // Row cells are name, subject and subcategory, then the removed age group shown as Not
            // Found.
            Assert.Equal(new[] { "Volcanoes|Earth and Space Science|Geology|Not Found" }, App.Ui(() => App.Rows(menu.libManager.unitBox)));
        }

    }
}
