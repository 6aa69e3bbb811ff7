/*
 * Event handlers for the main window that hand clicks, selections and checkbox changes to the
 * store, library, device and process manager objects, while this form deals with its own look:
 * which page is visible, tab fonts and colours, and hover images. ChangeTab switches pages by
 * showing one panel from the panels list and restyling every label in the tabs list; curPanel and
 * curTab then hold the current choice. The Store, Library and device list views share one sort
 * routine, and each keeps its own sorting-column field, which is passed by reference.
 * UpdatePlatformDisplay refreshes both platform links and reloads the store and library lists
 * together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SolraRix
{
    public partial class MainMenu : Form
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components can be null when the designer added no components, so it is checked
            // before it is disposed; the base form is disposed either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Refresh_MouseLeave(object sender, EventArgs e)
        {
            Refresh.Image = Properties.Resources.Refresh;
        }

        /// <summary>
        /// The panel and tab are found in the panels and tabs lists by reference; a panel that is
        /// not in panels leaves every listed panel hidden but still becomes curPanel.
        /// </summary>
        public void ChangeTab(Label newTab, Panel newPanel)
        {
            for(int i = 0; i < panels.Count; i++)
            {
                // Each panel is set on every call, not only the old and new ones, so exactly one
                // listed panel ends up visible whatever was shown before.
                panels[i].Visible = (panels[i] == newPanel);                   
            }
            curPanel = newPanel;

            for(int i = 0; i < tabs.Count; i++)
            {
                // Family 3 is used for the selected tab and family 0 for the rest. When fewer than
                // four fonts are loaded, the selected tab gets family 0 at size 9 like the others.
                // When none are loaded, the fonts stay as they are. A replaced font is disposed.
                Font oldFont = tabs[i].Font;
                if(tabs[i] == newTab && pfc.Families.Length >= 4)
                {
                    tabs[i].Font = new Font(pfc.Families[3], 10);
                }
                else
                {
                    if(pfc.Families.Length >= 1)
                        tabs[i].Font = new Font(pfc.Families[0], 9);
                }
                if(tabs[i].Font != oldFont)
                    oldFont.Dispose();
            }
            // curTab is set after the font loop, so during the loop it still names the tab that
            // was selected before.
            curTab = newTab;
        }

        private void StoreTab_Click(object sender, EventArgs e)
        {
            // Each tab click passes its own label and page; ChangeTab does the hiding and
            // restyling.
            ChangeTab(StoreTab, StorePage);
        }

        private void LibraryTab_Click(object sender, EventArgs e)
        {
            ChangeTab(LibraryTab, LibraryPage);
        }

        private void DeviceTab_Click(object sender, EventArgs e)
        {
            ChangeTab(DeviceTab, DevicePage);
        }

        private void StoreTab_MouseEnter(object sender, EventArgs e)
        {
            // Hover only changes the text colour, to SteelBlue on enter and back to white on
            // leave; the font that marks the selected tab is left alone.
            StoreTab.ForeColor = Color.SteelBlue;
        }

        private void StoreTab_MouseLeave(object sender, EventArgs e)
        {
            StoreTab.ForeColor = Color.White;
        }

        private void LibraryTab_MouseEnter(object sender, EventArgs e)
        {
            LibraryTab.ForeColor = Color.SteelBlue;
        }

        private void LibraryTab_MouseLeave(object sender, EventArgs e)
        {
            LibraryTab.ForeColor = Color.White;
        }

        private void DeviceTab_MouseEnter(object sender, EventArgs e)
        {
            DeviceTab.ForeColor = Color.SteelBlue;
        }

        private void DeviceTab_MouseLeave(object sender, EventArgs e)
        {
            DeviceTab.ForeColor = Color.White;
        }

        private void PrevPage_Click(object sender, EventArgs e)
        {
            // The page number is passed as curPage minus one, or plus one in NextPage_Click, with
            // no range check here; DisplayDeviceUnits gets the value as it is.
            deviceManager.DisplayDeviceUnits(deviceManager.curPage - 1);
        }

        private void NextPage_Click(object sender, EventArgs e)
        {
            deviceManager.DisplayDeviceUnits(deviceManager.curPage + 1);
        }

        private void NextPage_MouseEnter(object sender, EventArgs e)
        {
            NextPage.Image = Properties.Resources.RightArrowHover;
        }

        private void NextPage_MouseLeave(object sender, EventArgs e)
        {
            NextPage.Image = Properties.Resources.RightArrow;
        }

        private void PrevPage_MouseEnter(object sender, EventArgs e)
        {
            PrevPage.Image = Properties.Resources.LeftArrowHover;
        }

        private void PrevPage_MouseLeave(object sender, EventArgs e)
        {
            PrevPage.Image = Properties.Resources.LeftArrow;
        }

        private void StoreComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            storeManager.SelectPlatform();
        }

        /// <summary>
        /// A BackgroundWorker runs DoWork off the UI thread. Store.LoadImage is called once per
        /// index of the shared units list, from 0 to units.Count - 1, with the list and true.
        /// </summary>
        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < units.Count; i++)
            {
                Store.LoadImage(i, units, true);
            }
        }

        private void StoreMachineCount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MachineList machineList = new SolraRix.MachineList();
            // The machine list window is shown first and only then filled by GetMachineList from
            // unitInfo and build.
            machineList.Show();
            machineList.GetMachineList(unitInfo, build);
        }

        private void LibComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            libManager.SelectPlatform();
        }
        
        private void StoreLesson_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            storeManager.OpenLessons();
        }

        private void AbortButton_Click(object sender, EventArgs e)
        {
            processManager.CancelProcess();
        }

        private void AbortButton_MouseEnter(object sender, EventArgs e)
        {
            AbortButton.Image = Properties.Resources.AbortHover;
        }

        private void AbortButton_MouseLeave(object sender, EventArgs e)
        {
            AbortButton.Image = Properties.Resources.Abort;
        }
        
        private void StoreBox_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            BoxSort(ref StoreSortingColumn, StoreBox, e.Column);
        }

        /// <summary>
        /// sortingColumn is passed by ref, so the caller's field records the clicked header for the
        /// next click. Example with header "Name": first click, no previous column, ascending, so
        /// it reads "Name ^". Second click on the same column: the text ends with "^", so
        /// descending; the marker is stripped and " v" added, giving "Name v". Third click: it no
        /// longer ends with "^", so ascending again. A click on another column strips the old
        /// header's marker and sorts the new one ascending.
        /// </summary>
        private void BoxSort(ref ColumnHeader sortingColumn, ListView box, int column)
        {
            ColumnHeader new_sorting_column = box.Columns[column];
        
            SortOrder sort_order;
            if (sortingColumn == null)
                sort_order = SortOrder.Ascending;

            else
            {
                if (new_sorting_column == sortingColumn)
                {
                    if (sortingColumn.Text.EndsWith("^"))
                        sort_order = SortOrder.Descending;
                    else
                        sort_order = SortOrder.Ascending;
                }
                else
                    sort_order = SortOrder.Ascending;

                // The marker is removed from the previous header before the new one is marked, so
                // at most one header in the box shows an arrow.
                sortingColumn.Text = sortingColumn.Text.Trim('^');
                sortingColumn.Text = sortingColumn.Text.Trim('v');
                sortingColumn.Text = sortingColumn.Text.Trim();
            }

            sortingColumn = new_sorting_column;

            if (sort_order == SortOrder.Ascending)
                sortingColumn.Text = sortingColumn.Text + " ^";
            else
                sortingColumn.Text = sortingColumn.Text + " v";

            // A new ListViewComparer is built with the column index and order each time, and the
            // box is then sorted with it.
            box.ListViewItemSorter = new ListViewComparer(column, sort_order);
            box.Sort();
        }

        private void LibraryBox_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            BoxSort(ref LibSortingColumn, LibraryBox, e.Column);
        }

        private void deviceBox_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            BoxSort(ref deviceSortingColumn, deviceBox, e.Column);
        }

        private void LibAssessments_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            storeManager.OpenAssessments();
        }

        private void Username_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The user panel gets the Store and Library list views, and then this form through
            // SetMainMenu after it is shown.
            UserPanel userPanel = new UserPanel(StoreBox, LibraryBox);
            userPanel.Show();
            userPanel.SetMainMenu(this);
        }

        public void SetUsername(string username)
        {
            Username.Text = username;
        }

        private void ProcessTab_Click(object sender, EventArgs e)
        {            
            ChangeTab(ProcessTab, ProcessPage);
        }

        private void ProcessTab_MouseEnter(object sender, EventArgs e)
        {
            ProcessTab.ForeColor = Color.SteelBlue;
        }

        private void ProcessTab_MouseLeave(object sender, EventArgs e)
        {
            ProcessTab.ForeColor = Color.White;
        }



        private void ProcessBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            processManager.SelectProcess();
        }

        private void TopLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            processManager.MoveProcessToTop();
        }

        private void BottomLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            processManager.MoveProcessToBottom();
        }

        private void RemoveLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            processManager.RemoveProcess();
        }

        private void FacebookOn_Click(object sender, EventArgs e)
        {
            // Each On/Off pair calls ChangeSecurity with "enable" or "disable-user", a package
            // name, the status label to update, the matching deviceInfo field and the Setting
            // value. The field is passed by ref so ChangeSecurity can change the stored state in
            // place.
            deviceManager.ChangeSecurity("enable", "com.oculus.socialplatform", FacebookStatus, ref deviceManager.deviceInfo.facebook, Setting.On);
        }

        private void FacebookOff_Click(object sender, EventArgs e)
        {
            deviceManager.ChangeSecurity("disable-user", "com.oculus.socialplatform", FacebookStatus, ref deviceManager.deviceInfo.facebook, Setting.Off);
        }

        private void OculusWebOn_Click(object sender, EventArgs e)
        {
            deviceManager.ChangeSecurity("enable", "com.oculus.browser", OculusBrowserStatus, ref deviceManager.deviceInfo.browser, Setting.On);
        }

        private void OculusWebOff_Click(object sender, EventArgs e)
        {
            deviceManager.ChangeSecurity("disable-user", "com.oculus.browser", OculusBrowserStatus, ref deviceManager.deviceInfo.browser, Setting.Off);
        }

        private void OculusStoreOn_Click(object sender, EventArgs e)
        {
            // The store controls act on the package com.android.providers.downloads and record the
            // result in deviceInfo.store.
            deviceManager.ChangeSecurity("enable", "com.android.providers.downloads", OculusStoreStatus, ref deviceManager.deviceInfo.store, Setting.On);
        }

        private void OculusStoreOff_Click(object sender, EventArgs e)
        {
            deviceManager.ChangeSecurity("disable-user", "com.android.providers.downloads", OculusStoreStatus, ref deviceManager.deviceInfo.store, Setting.Off);
        }

        private void LessonPlanLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            storeManager.OpenAddUnit();
        }

        private void CompleteCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox itself is passed, so CheckUnit can read its state.
            storeManager.CheckUnit(CompleteCheck);
        }

        private void LibAddUnit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            libManager.OpenAddUnit();
        }

        private void LibComplete_CheckedChanged(object sender, EventArgs e)
        {
            libManager.CheckUnit(LibComplete);
        }

        private void OpenPlatformWindow()
        {
            // Each click creates a new, modeless window and gives it this form.
            PlatformWindow platformWindow = new PlatformWindow(this);
            platformWindow.Show();
        }

        private void StorePlatformLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenPlatformWindow();
        }

        public void UpdatePlatformDisplay()
        {
            // The same platform text from Account.accInfo goes on both the Store and Library
            // platform links.
            string display = Account.accInfo.ListPlatforms();
            StorePlatformLink.Text = display;
            LibPlatformLink.Text = display;

            // Both lists are emptied first, so after the reload they hold only what the two
            // managers' LoadUnits calls add.
            StoreBox.Items.Clear();
            LibraryBox.Items.Clear();

            storeManager.LoadUnits();
            libManager.LoadUnits();
        }

        private void AuthorizationLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            deviceManager.DisplayAuthorizationWindow();
        }
    }
}
