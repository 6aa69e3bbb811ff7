/*
 * Queues jobs for units and builds, runs them one at a time on a BackgroundWorker, and mirrors the
 * queue in a ListView whose first row stands for the running job. StartProcess adds a job to the
 * shared processes list and a row to the list box, disables that unit's buttons in the store and
 * library managers, and starts the worker if it is idle. RunThread takes jobs from the head of the
 * list and hands each to RunProcess, which picks the work by the job's type string and then
 * refreshes the unit's status. Selection, reordering and removal act on selectedProcess, change
 * the list under its lock and rebuild every row after the first.
 */
using Microsoft.Azure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace SolraRix
{
    public class MM_ProcessManager
    {
        public MainMenu mainMenu;
        public PictureBox AbortButton;
        public ProgressBar progressBar;
        public Label BackgroundText;
        public Label ProgressText;
        public ListView ProcessBox;
        public Label TitleLabel;
        public Label ProcessLabel;
        public Label PlatformLabel;
        public Label TopLabel;
        public Label BottomLabel;
        public Label RemoveLabel;
        public BackgroundWorker UnitThreadWorker;

        /// <summary>
        /// Pending jobs, oldest first; RunThread removes the head before running it, so the running
        /// job is no longer in this list.
        /// </summary>
        public List<VALVIVELProcess> processes;
        /// <summary>
        /// The job picked in the list box; SelectProcess may set it to runningProcess.
        /// </summary>
        public VALVIVELProcess selectedProcess;
        public VALVIVELProcess runningProcess;
        public bool isRunning;
        /// <summary>
        /// Set by CancelProcess and cleared by RunThread before each job and again when the queue
        /// empties.
        /// </summary>
        public bool cancelling;
        public MM_ProcessManager(MainMenu mainMenu_, PictureBox AbortButton_, ProgressBar progressBar_, Label BackgroundText_, Label ProgressText_, ListView ProcessBox_, Label TitleLabel_,
            Label ProcessLabel_, Label PlatformLabel_, Label TopLabel_, Label BottomLabel_, Label RemoveLabel_, BackgroundWorker UnitThreadWorker_)
        {
            // Only stores the controls and the worker, and starts with an empty queue, no
            // selection and nothing running.
            mainMenu = mainMenu_;
            AbortButton = AbortButton_;
            progressBar = progressBar_;
            BackgroundText = BackgroundText_;
            ProgressText = ProgressText_;
            ProcessBox = ProcessBox_;

            TitleLabel = TitleLabel_;
            ProcessLabel = ProcessLabel_;
            PlatformLabel = PlatformLabel_;
            TopLabel = TopLabel_;
            BottomLabel = BottomLabel_;
            RemoveLabel = RemoveLabel_;

            UnitThreadWorker = UnitThreadWorker_;

            processes = new List<VALVIVELProcess>();
            selectedProcess = null;
            runningProcess = null;
            isRunning = false;
            cancelling = false;
        }
        public void StartProcess(string type, float timeout)
        {
            // The timeout is divided by 100 in floating point before it is stored in the job, so
            // 500 becomes 5 and 50 becomes 0.5.
            VALVIVELProcess process = new VALVIVELProcess(mainMenu.unitInfo, mainMenu.build, type, timeout/100);
            // The queue is shared with the worker thread, so every change to it holds its lock.
            lock (processes)
            {
                processes.Add(process);
            }
            ProcessBox.Items.Add(process.unit.Name);
            // The subitems go on the last row, which is the one just added.
            ProcessBox.Items[ProcessBox.Items.Count - 1].SubItems.Add(process.type);
            ProcessBox.Items[ProcessBox.Items.Count - 1].SubItems.Add(process.build.Platform);

            // The unit's buttons in both managers get all four flags set to false once the job is
            // queued.
            mainMenu.storeManager.SetEnabledButtons(process.unit.Name, false, false, false, false);
            mainMenu.libManager.SetEnabledButtons(process.unit.Name, false, false, false, false);

            // The worker is started only when it is not busy; a job queued while its last run is
            // ending is started by MainMenu's UnitThreadWorker_RunWorkerCompleted.
            if (!UnitThreadWorker.IsBusy)
            {
                UnitThreadWorker.RunWorkerAsync();
            }
        }
        public void RunThread()
        {
            isRunning = true;
            // Jobs queued while this loop runs are picked up by it, because StartProcess starts
            // the worker only when it is not busy.
            while(processes.Count > 0)
            {
                VALVIVELProcess process;
                lock (processes)
                {
                    // The loop condition read Count outside the lock, so it is checked again here
                    // before the head is taken.
                    if (processes.Count == 0)
                        break;
                    process = processes[0];
                    processes.RemoveAt(0);
                }
                runningProcess = process;
                // An abort stops only the job that was running when it was clicked.
                cancelling = false;
                RunProcess(process);

                // The device page is re-enabled after every job, which undoes the
                // DisableDevicePage calls in RunProcess's APK cases.
                mainMenu.BeginInvoke((MethodInvoker)delegate
                {
                    mainMenu.deviceManager.EnableDevicePage();
                });
            }
            // This is queued onto the UI thread, so isRunning and runningProcess below may be
            // cleared before these controls change.
            mainMenu.BeginInvoke((MethodInvoker)delegate
            {
                BackgroundText.Text = "No processes running";
                progressBar.Visible = false;
                ProgressText.Visible = false;
                AbortButton.Visible = false;
                cancelling = false;
            });
            isRunning = false;
            runningProcess = null;
        }
        public void RunProcess(VALVIVELProcess process)
        {
            // A type with no matching case runs nothing but still reaches the status refresh
            // below; a build cast throws InvalidCastException if the build is not of the platform
            // the case expects.
            switch (process.type)
            {
                case "Download":
                    this.mainMenu.BeginInvoke((MethodInvoker)delegate
                    {
                        AbortButton.Visible = true;
                    });
                    // Installation runs only after a successful download, and the status becomes
                    // Installed only if Install also returns true; after a failed download neither
                    // step runs.
                    if(Downloader.Download(mainMenu, process.unit, (PCBuild)process.build))
                    {
                        this.mainMenu.BeginInvoke((MethodInvoker)delegate
                        {
                            AbortButton.Visible = false;
                            progressBar.Visible = false;
                        });
                        if (Installer.Install(mainMenu, process.unit, (PCBuild)process.build))
                        {
                            process.build.GetInstallation(Machine.machine).Status = "Installed";
                        }
                    }
                    break;
                case "APK Download":
                    this.mainMenu.BeginInvoke((MethodInvoker)delegate
                    {
                        AbortButton.Visible = true;
                    });
                    Downloader.APKDownload(mainMenu, process.unit, (MobileBuild)process.build);
                    break;
                case "Install":
                    if (Installer.Install(mainMenu, process.unit, (PCBuild)process.build))
                    {
                        process.build.GetInstallation(Machine.machine).Status = "Installed";
                    }
                    break;
                case "APK Install":
                    this.mainMenu.BeginInvoke((MethodInvoker)delegate
                    {
                        AbortButton.Visible = true;
                        mainMenu.deviceManager.DisableDevicePage();
                    });
                    Installer.APKInstall(mainMenu, process.unit, (MobileBuild)process.build);
                    break;
                case "Play":
                    Player.Play(mainMenu, process.unit, (PCBuild)process.build);
                    break;
                case "APK Play":
                    this.mainMenu.BeginInvoke((MethodInvoker)delegate
                    {
                        mainMenu.deviceManager.DisableDevicePage();
                    });
                    Player.APKPlay(mainMenu, process.unit, (MobileBuild)process.build);
                    break;
                case "Uninstall":
                    Installer.Uninstall(mainMenu, process.unit, (PCBuild)process.build);
                    break;
                case "APK Uninstall":
                    this.mainMenu.BeginInvoke((MethodInvoker)delegate
                    {
                        mainMenu.deviceManager.DisableDevicePage();
                    });
                    Installer.APKUninstall(mainMenu, process.unit, (MobileBuild)process.build);
                    break;
                case "Delete":
                    Downloader.Delete(mainMenu, process.unit, (PCBuild)process.build);
                    break;
                case "APK Delete":
                    Downloader.APKDelete(mainMenu, process.unit, (MobileBuild)process.build);
                    break;
            }
            // Runs for every type, after the job's own work has returned.
            mainMenu.storeManager.UpdateUnitStatus(process.unit, process.build);
            mainMenu.libManager.UpdateUnitStatus(process.unit, process.build);
        }
        public void SelectProcess()
        {
            if (ProcessBox.SelectedIndices.Count > 0)
            {
                // Row 0 maps to index -1 and so to runningProcess, and row 1 maps to the queue
                // head; selecting row 3 picks processes[2] if the queue holds at least three jobs,
                // otherwise the running job.
                int opI = ProcessBox.SelectedIndices[0] - 1;
                if (opI >= 0 && opI < processes.Count)
                {
                    selectedProcess = processes[opI];
                }
                else
                {
                    selectedProcess = runningProcess;
                }
            }
            // The move and remove links show only when the selection is not the running job; with
            // no row selected, the previous selectedProcess is kept.
            ToggleProcessPanel(true, selectedProcess != runningProcess);
        }
        public void CancelProcess()
        {
            // Only raises the flag and hides the button; nothing here stops the job itself.
            cancelling = true;
            AbortButton.Visible = false;
        }
        /// <summary>
        /// Remove then Insert moves the selected job to the front of the queue; a job no longer
        /// waiting (started, finished or removed), or no selection, moves nothing.
        /// </summary>
        public void MoveProcessToTop()
        {
            lock (processes)
            {
                if (processes.Remove(selectedProcess))
                    processes.Insert(0, selectedProcess);
                updateProcessBox();
            }
        }
        /// <summary>
        /// Works like MoveProcessToTop but appends the job, so a queue A, B, C with A selected
        /// becomes B, C, A.
        /// </summary>
        public void MoveProcessToBottom()
        {
            lock (processes)
            {
                if (processes.Remove(selectedProcess))
                    processes.Add(selectedProcess);
                updateProcessBox();
            }
        }
        public void RemoveProcess()
        {
            lock (processes)
            {
                // Removing a job that is not waiting changes nothing, but the rows are still
                // rebuilt.
                processes.Remove(selectedProcess);
                updateProcessBox();
            }
            // The removed job is no longer selectable, so its links are hidden.
            ToggleProcessPanel(false, false);
        }
        /// <summary>
        /// Visibility is set even with no selection; when selectedProcess is null the three labels
        /// keep their last texts.
        /// </summary>
        public void ToggleProcessPanel(bool labels, bool links)
        {
            TitleLabel.Visible = labels;
            ProcessLabel.Visible = labels;
            PlatformLabel.Visible = labels;
            TopLabel.Visible = links;
            BottomLabel.Visible = links;
            RemoveLabel.Visible = links;

            if(selectedProcess != null)
            {
                TitleLabel.Text = selectedProcess.unit.Name;
                ProcessLabel.Text = selectedProcess.type;
                PlatformLabel.Text = selectedProcess.build.Platform;
            }
        }
        private void updateProcessBox()
        {
            // Keeps row 0, the running job's row, and rebuilds the rest from the queue in order;
            // the callers hold the lock, so the rows match a single state of the queue.
            while(ProcessBox.Items.Count > 1)
            {
                ProcessBox.Items.RemoveAt(1);
            }
            for(int i = 0; i < processes.Count; i++)
            {
                ListViewItem newProcess = new ListViewItem(processes[i].unit.Name);
                newProcess.SubItems.Add(processes[i].type);
                newProcess.SubItems.Add(processes[i].build.Platform);
                ProcessBox.Items.Add(newProcess);
            }
        }
    }
}
