using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// The main window's state, its start, and the jobs its listings queue.
    /// </summary>
    public partial class MainMenu
    {
        public List<UnitInfo> units;
        public UnitInfo unitInfo;
        public Build build;
        public string platform;
        public string status;
        public bool subbed;

        public MM_StoreManager storeManager, libManager;
        public MM_DeviceManager deviceManager;
        public MM_ProcessManager processManager;

        public PrivateFontCollection pfc = new PrivateFontCollection();
        public List<Panel> panels;
        public List<Label> tabs;
        public Panel curPanel;
        public Label curTab;

        private ColumnHeader StoreSortingColumn, LibSortingColumn, deviceSortingColumn;

        public MainMenu()
        {
            // Same fonts and order as AddUnitToLessonPlan, so pfc.Families[0] and [3] mean the same.
            AddFont(Properties.Resources.JosefinSans_Regular);
            AddFont(Properties.Resources.JosefinSans_Light);
            AddFont(Properties.Resources.JosefinSans_SemiBold);
            AddFont(Properties.Resources.OpenSans_Bold);
            AddFont(Properties.Resources.JosefinSans_Bold);
            InitializeComponent();

            panels = new List<Panel> { StorePage, LibraryPage, DevicePage, ProcessPage };
            tabs = new List<Label> { StoreTab, LibraryTab, DeviceTab, ProcessTab };

            storeManager = new MM_StoreManager(true, this, StoreBox, StoreDescription, StoreHeader, StoreRuntimeLabel, StoreRuntime, StoreNGSSLabel, StoreNGSS,
                StoreAgeLabel, StoreAge, StoreSubjectLabel, StoreSubject, StoreCategoryLabel, StoreCategory, StoreSubcategoryLabel, StoreSubcategory,
                StoreLessonLabel, StoreLesson, StoreAssessmentLabel, StoreAssessment, StorePlatformLabel, StoreComboBox, StorePicture, CompleteCheck,
                LessonPlanLink, StoreStatusLabel, StoreStatus, StoreMachineLabel, StoreMachineCount, StoreSizeLabel, StoreSize,
                StoreAction1, StoreAction2, StoreAction3, StoreAction4, StorePage, StoreListing, StoreTab);
            libManager = new MM_StoreManager(false, this, LibraryBox, LibDescription, LibHeader, LibRuntimeLabel, LibRuntime, LibNGSSLabel, LibNGSS,
                LibAgeLabel, LibAge, LibSubjectLabel, LibSubject, LibCategoryLabel, LibCategory, LibSubcategoryLabel, LibSubcategory,
                LibLessonLabel, LibLesson, LibAssessmentLabel, LibAssessments, LibPlatformLabel, LibComboBox, LibPicture, LibComplete,
                LibAddUnit, LibStatusLabel, LibStatus, LibMachineLabel, LibMachineCount, LibSizeLabel, LibSize,
                LibAction1, LibAction2, LibAction3, LibAction4, LibraryPage, LibListing, LibraryTab);
            deviceManager = new MM_DeviceManager(this, Refresh, deviceBox, LargeLogo, deviceHeader, BrandName, AuthorizationLink, Divider1, UnitListHeader,
                Divider2, deviceUnitList, TotalUnits, DevicePageTable, SecurityTable, FacebookStatus, OculusBrowserStatus, OculusStoreStatus,
                PageNum, PrevPage, NextPage);
            processManager = new MM_ProcessManager(this, AbortButton, progressBar, BackgroundText, ProgressText, ProcessBox, TitleLabel,
                ProcessLabel, ProcessPlatformLabel, TopLabel, BottomLabel, RemoveLabel, UnitThreadWorker);

            SetUsername(Account.accInfo.Name);

            // The catalogue: each build gets its blob list and this account's installations of it.
            units = Store.GetUnits();
            Installation[] installs = Store.GetInstalls() ?? new Installation[0];
            foreach (UnitInfo unit in units)
            {
                foreach (Build b in unit.builds)
                {
                    if (b.BlobFiles != null) b.ParseBlobFiles();
                    b.installations.AddRange(Array.FindAll(installs, x => x.BuildID == b.BuildID));
                }
            }
            Machine.CheckLibraryIntegrity(units);

            // Account.accInfo.platforms were loaded by the sign-in.
            UpdatePlatformDisplay();
            backgroundWorker2.RunWorkerAsync();

            // The saved devices, then the ones connected now.
            deviceManager.devices = MobileDevice.GetDevicesSql();
            deviceManager.UpdateDevices();

            ChangeTab(StoreTab, StorePage);
        }

        /// <summary>
        /// The bytes are copied to memory that is never freed, because pfc reads the font from it
        /// for as long as the font is used.
        /// </summary>
        private void AddFont(byte[] font)
        {
            IntPtr data = Marshal.AllocCoTaskMem(font.Length);
            Marshal.Copy(font, 0, data, font.Length);
            pfc.AddMemoryFont(data, font.Length);
        }

        // The next four are called from the queue's worker thread.
        public void UpdateBackgroundText(string text)
        {
            BeginInvoke((MethodInvoker)delegate { BackgroundText.Text = text; });
        }

        public void UpdateProgressBar(int progress)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                progressBar.Visible = true;
                progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, progress));
            });
        }

        public void UpdateProgressText(int progress)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                ProgressText.Visible = true;
                ProgressText.Text = progress + "%";
            });
        }

        public void DisplayMessageWindow(string message)
        {
            BeginInvoke((MethodInvoker)delegate { new MessageWindow(message, false).Show(); });
        }

        /// <summary>
        /// Called by Player.Play (on the queue's worker thread) when a PC build recorded here is
        /// not installed after all. Machine.FixInstall sets the record back to "Downloaded", or
        /// removes it when the setup file is gone too. The listing is refreshed by the
        /// UpdateUnitStatus calls that RunProcess makes when Play returns.
        /// </summary>
        internal void UpdateDirectory(PCBuild missing)
        {
            UnitInfo unit = units.Find(x => x.builds.Contains(missing));
            if (unit == null || missing.GetInstallation(Machine.machine) == null) return;
            Machine.FixInstall(unit, missing);
            UpdateBackgroundText("'" + unit.Name + "' is missing from this machine; your library has been updated");
        }

        private void StoreBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (StoreBox.SelectedItems.Count > 0)
            {
                storeManager.SelectUnit();
                StoreListing.Visible = true;
            }
        }

        private void LibraryBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LibraryBox.SelectedItems.Count > 0)
            {
                libManager.SelectUnit();
                LibListing.Visible = true;
            }
        }

        private void deviceBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            deviceManager.SelectDevice();
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            // Disabled while a headset job runs (DisableDevicePage).
            if (Refresh.Enabled)
                deviceManager.RefreshDevices();
        }

        private void UnitThreadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            processManager.RunThread();
        }

        /// <summary>Starts the queue again when a job was queued while its last run was ending.</summary>
        private void UnitThreadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (processManager.processes.Count > 0)
                UnitThreadWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Queues a job for the unit and build on screen; mobile builds run the "APK" jobs. A
        /// disabled button (no subscription, machine limit reached, job already queued) starts
        /// nothing.
        /// </summary>
        private void StartJob(object sender, string type)
        {
            if (!((PictureBox)sender).Enabled || build == null)
                return;
            // Nothing reads a process's timeout.
            processManager.StartProcess(build is MobileBuild ? "APK " + type : type, 0);
        }

        private void Action1_Click(object sender, EventArgs e)
        {
            StartJob(sender, status == "Not Downloaded" ? "Download" : "Install");
        }

        private void Action2_Click(object sender, EventArgs e)
        {
            StartJob(sender, "Play");
        }

        private void Action3_Click(object sender, EventArgs e)
        {
            StartJob(sender, "Uninstall");
        }

        private void Action4_Click(object sender, EventArgs e)
        {
            StartJob(sender, "Delete");
        }

        private MM_StoreManager ManagerOf(object action)
        {
            return action == StoreAction1 || action == StoreAction3 ? storeManager : libManager;
        }

        // Install has hover art; download has none, so it keeps its image.
        private void Action1_MouseEnter(object sender, EventArgs e)
        {
            PictureBox action = (PictureBox)sender;
            if (action.Enabled && build != null && status != "Not Downloaded")
                action.Image = ManagerOf(action).GetInstallImageHover();
        }

        private void Action1_MouseLeave(object sender, EventArgs e)
        {
            PictureBox action = (PictureBox)sender;
            if (action.Enabled && build != null && status != "Not Downloaded")
                action.Image = ManagerOf(action).GetInstallImage();
        }

        private void Action3_MouseEnter(object sender, EventArgs e)
        {
            PictureBox action = (PictureBox)sender;
            if (action.Enabled && build != null)
                action.Image = ManagerOf(action).GetUninstallImageHover();
        }

        private void Action3_MouseLeave(object sender, EventArgs e)
        {
            PictureBox action = (PictureBox)sender;
            if (action.Enabled && build != null)
                action.Image = ManagerOf(action).GetUninstallImage();
        }
    }
}
