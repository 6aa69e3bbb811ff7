/*
 * Runs a form's device panel: it lists connected Android devices through the RegawMOD adb wrapper,
 * shows the selected device's details and units ten per page, and switches device packages on or
 * off with pm. UpdateDevices fills devices and the list view in matching order. SelectDevice reads
 * the list-view selection, sets deviceInfo, builds entries and shows page 1 through
 * DisplayDeviceUnits. RefreshDevices chains both steps and keeps the selection. ChangeSecurity
 * needs deviceInfo, so it only works after SelectDevice has picked a device.
 */
using RegawMOD.Android;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolraRix.Properties;

namespace SolraRix
{
    public class MM_DeviceManager
    {
        /// <summary>
        /// Null until SelectDevice finds a valid selection; ChangeSecurity reads its serial without
        /// a null check.
        /// </summary>
        public DeviceInfo deviceInfo;
        /// <summary>
        /// Kept in the same order as the rows of deviceBox, so a row's Index is also the index of
        /// its device here.
        /// </summary>
        public List<DeviceInfo> devices;
        /// <summary>
        /// Display lines for the selected device, built in SelectDevice and sliced into pages by
        /// DisplayDeviceUnits.
        /// </summary>
        public List<string> entries;
        /// <summary>
        /// One-based page number last passed to DisplayDeviceUnits.
        /// </summary>
        public int curPage;

        public MainMenu mainMenu;
        public PictureBox Refresh;
        public ListView deviceBox;
        public PictureBox LargeLogo;
        public Label deviceHeader;
        public Label BrandName;
        public LinkLabel AuthorizationLink;
        public PictureBox Divider1;
        public Label UnitListHeader;
        public PictureBox Divider2;
        public Label deviceUnitList;
        public Label TotalUnits;
        public TableLayoutPanel DevicePageTable;


        public TableLayoutPanel SecurityTable;
        public Label FacebookStatus;
        public Label OculusBrowserStatus;
        public Label OculusStoreStatus;



        public Label PageNum;
        public PictureBox PrevPage;
        public PictureBox NextPage;

        /// <summary>
        /// Only stores control references and loads no data, so devices and entries stay null until
        /// UpdateDevices and SelectDevice run.
        /// </summary>
        public MM_DeviceManager(MainMenu mainMenu_, PictureBox Refresh_, ListView deviceBox_, PictureBox LargeLogo_, Label deviceHeader_, Label BrandName_, LinkLabel AuthorizationLink_, PictureBox Divider1_, Label UnitListHeader_, PictureBox Divider2_, Label deviceUnitList_, Label TotalUnits_, TableLayoutPanel DevicePageTable_,
                                TableLayoutPanel SecurityTable_, Label FacebookStatus_, Label OculusBrowserStatus_, Label OculusStoreStatus_,

                                Label PageNum_, PictureBox PrevPage_, PictureBox NextPage_)
        {
            this.mainMenu = mainMenu_;
            this.Refresh = Refresh_;
            this.deviceBox = deviceBox_;
            this.LargeLogo = LargeLogo_;
            this.deviceHeader = deviceHeader_;
            this.BrandName = BrandName_;
            this.AuthorizationLink = AuthorizationLink_;
            this.Divider1 = Divider1_;
            this.UnitListHeader = UnitListHeader_;
            this.Divider2 = Divider2_;
            this.deviceUnitList = deviceUnitList_;
            this.TotalUnits = TotalUnits_;
            this.DevicePageTable = DevicePageTable_;

            this.SecurityTable = SecurityTable_;
            this.FacebookStatus = FacebookStatus_;
            this.OculusBrowserStatus = OculusBrowserStatus_;
            this.OculusStoreStatus = OculusStoreStatus_;

            this.PageNum = PageNum_;
            this.PrevPage = PrevPage_;
            this.NextPage = NextPage_;
        }

        public void UpdateDevices()
        {
            // The previous list is passed in and replaced by the returned one, and the rows below
            // are rebuilt from it.
            devices = MobileDevice.GetDeviceList(devices);
            deviceBox.Items.Clear();
            for (int i = 0; i < devices.Count; i++)
            {
                // Each row has the short name, then the full device name and status as subitems,
                // at the same index as its device.
                ListViewItem itm = new ListViewItem(devices[i].name);
                itm.SubItems.Add(devices[i].fullDeviceName);
                itm.SubItems.Add(devices[i].status);
                deviceBox.Items.Add(itm);
            }
        }

        public void SelectDevice()
        {
            // The index check keeps a stale row from indexing past the end of devices; with no
            // selection the else branch hides the whole panel.
            if (deviceBox.SelectedItems.Count > 0 && devices.Count > deviceBox.SelectedItems[0].Index)
            {
                deviceInfo = devices[deviceBox.SelectedItems[0].Index];

                LargeLogo.Visible = true;
                deviceHeader.Visible = true;
                BrandName.Visible = true;
                AuthorizationLink.Visible = true;
                Divider1.Visible = true;
                UnitListHeader.Visible = true;
                Divider2.Visible = true;
                deviceUnitList.Visible = true;
                TotalUnits.Visible = true;

                deviceHeader.Text = deviceInfo.name;
                BrandName.Text = deviceInfo.fullDeviceName;
                AuthorizationLink.Text = deviceInfo.status;

                // Status is matched as an exact string: "authorized" gets green, "Not Authorized"
                // gets red with longer hint text, and any other status stays white.
                if (deviceInfo.status == "authorized")
                {
                    AuthorizationLink.ForeColor = Color.LightGreen;
                }
                else if (deviceInfo.status == "Not Authorized")
                {
                    AuthorizationLink.Text = "Not Authorized (Click to see how to authorize)";
                    AuthorizationLink.ForeColor = Color.Red;
                }
                else
                {
                    AuthorizationLink.ForeColor = Color.White;
                }
                Divider1.Visible = true;

                // Entries start with the units associated through VALVIVEL.Direct, so those come
                // first in the paged list.
                entries = new List<string>();
                //Add units associated through VALVIVEL.Direct
                for (int i = 0; i < deviceInfo.units.Count; i++)
                {
                    entries.Add(deviceInfo.units[i].Name);
                }
                // The serial is joined into the adb command text, so the listing runs only for
                // authorized devices whose serial passes the character check.
                if (deviceInfo.status == "authorized" && IsSafeArgument(deviceInfo.serial))
                {
                    //Check if other RennoMex apps are on the device
                    using (StringReader reader = new StringReader(Adb.ExecuteAdbCommand(Adb.FormAdbCommand("-s " + deviceInfo.serial + " shell pm list packages -3"))))
                    {
                        String line = string.Empty;

                        // Reads until ReadLine returns null. The null check inside stops that
                        // final null from being processed.
                        do
                        {
                            String prefix = "RennoMex";
                            String prefix2 = "PelteVo";
                            line = reader.ReadLine();
                            if (line != null)
                            {
                                // Only packages containing one of the two prefixes count. A
                                // package whose mapped unit name is already in entries is skipped,
                                // so units listed from deviceInfo.units are not shown twice.
                                if (line.Contains(prefix) || line.Contains(prefix2))
                                {
                                    line = line.Replace("package:", "");
                                    line = getUnitByPackageName(line);
                                    if (!entries.Contains(line))
                                    {
                                        entries.Add(getUnitByPackageName(line + " [Not Associated through VALVIVEL.Direct]"));
                                    }
                                }
                            }
                        } while (line != null);
                    }
                }


                // Always restarts on page 1 when a device is (re)selected.
                DisplayDeviceUnits(1);
                // The total counts every entry, including the packages marked as not associated.
                TotalUnits.Text = "Total PelteVo Units: " + entries.Count;
                //Check for security settings
                //Only applicable for quest && authorized
                if (deviceInfo.fullDeviceName != null && deviceInfo.fullDeviceName.Contains("Oculus Quest") && deviceInfo.status == "authorized")
                {
                    SecurityTable.Visible = true;

                    // Each of the three settings maps the same way: Unknown shows "???", On shows
                    // "On", and any other value shows "Off".
                    if (deviceInfo.facebook == Setting.Unknown)
                    {
                        FacebookStatus.Text = "Status: ???";
                    }
                    else if (deviceInfo.facebook == Setting.On)
                    {
                        FacebookStatus.Text = "Status: On";
                    }
                    else
                    {
                        FacebookStatus.Text = "Status: Off";
                    }

                    if (deviceInfo.browser == Setting.Unknown)
                    {
                        OculusBrowserStatus.Text = "Status: ???";
                    }
                    else if (deviceInfo.browser == Setting.On)
                    {
                        OculusBrowserStatus.Text = "Status: On";
                    }
                    else
                    {
                        OculusBrowserStatus.Text = "Status: Off";
                    }

                    if (deviceInfo.store == Setting.Unknown)
                    {
                        OculusStoreStatus.Text = "Status: ???";
                    }
                    else if (deviceInfo.store == Setting.On)
                    {
                        OculusStoreStatus.Text = "Status: On";
                    }
                    else
                    {
                        OculusStoreStatus.Text = "Status: Off";
                    }
                }
                else
                {
                    SecurityTable.Visible = false;
                }
            }
            else
            {
                // With no usable selection, the page table and security table are hidden too,
                // along with every detail control.
                LargeLogo.Visible = false;
                deviceHeader.Visible = false;
                BrandName.Visible = false;
                AuthorizationLink.Visible = false;
                Divider1.Visible = false;
                UnitListHeader.Visible = false;
                Divider2.Visible = false;
                deviceUnitList.Visible = false;
                TotalUnits.Visible = false;
                DevicePageTable.Visible = false;
                SecurityTable.Visible = false;
            }
        }

        /// <summary>
        /// Scans every unit's builds in order and returns the name of the first unit with a
        /// MobileBuild whose PackageName matches exactly. If nothing matches, the input comes back
        /// unchanged, so unknown packages are listed under their package name.
        /// </summary>
        public string getUnitByPackageName(string packageName)
        {
            for (int i = 0; i < mainMenu.units.Count; i++)
            {
                for (int j = 0; j < mainMenu.units[i].builds.Count; j++)
                {
                    if (mainMenu.units[i].builds[j] is MobileBuild && ((MobileBuild)mainMenu.units[i].builds[j]).PackageName == packageName)
                    {
                        return mainMenu.units[i].Name;
                    }
                }
            }
            return packageName;
        }

        /// <summary>
        /// Requires entries to be set. For example, with 23 entries and page 3: first = 20, last
        /// starts at 30, and since 23 − 20 = 3 &lt; 10, last becomes 23. maxNum = 23 / 10 = 2, plus
        /// 1 for the remainder, which gives "Page 3 of 3".
        /// </summary>
        public void DisplayDeviceUnits(int page)
        {
            curPage = page;
            // Shown here, but hidden again below when everything fits on one page; with 0 entries
            // maxNum is 0 and the table is hidden.
            DevicePageTable.Visible = true;
            deviceUnitList.Text = "";
            int first = (page - 1) * 10;
            int last = first + 10;
            if (entries.Count - first < 10)
            {
                last = entries.Count;
            }
            int maxNum = entries.Count / 10;
            if (entries.Count % 10 > 0)
            {
                maxNum++;
            }
            if (maxNum > 1)
            {
                //Page Number
                DevicePageTable.Visible = true;
                PageNum.Text = "Page " + page + " of " + maxNum;
                // The arrows show only when a page exists in that direction, so page 1 hides
                // PrevPage and the last page hides NextPage.
                NextPage.Visible = page < maxNum;
                PrevPage.Visible = page > 1;
            }
            else
            {
                DevicePageTable.Visible = false;
            }
            // A page past the end leaves the list text empty instead of indexing out of range.
            if (first < entries.Count)
            {
                for (int j = first; j < last; j++)
                {
                    deviceUnitList.Text += entries[j] + "\r\n";
                }
            }


        }

        /// <summary>
        /// The selection is restored by row position, not by device. If the device order changes,
        /// the same row may now hold a different device.
        /// </summary>
        public void RefreshDevices()
        {
            int selected = -1;
            if (deviceBox.SelectedItems.Count > 0)
            {
                selected = deviceBox.SelectedItems[0].Index;
            }
            UpdateDevices();
            // The bounds check covers a list that shrank. SelectDevice then redraws the details,
            // or hides them when nothing is selected.
            if (selected >= 0 && selected < deviceBox.Items.Count)
                deviceBox.Items[selected].Selected = true;

            SelectDevice();
        }

        /// <summary>
        /// The setting is passed by ref so the caller's stored value changes only when pm confirms
        /// the change.
        /// </summary>
        public void ChangeSecurity(String enable, String package, Label label, ref Setting setting, Setting newSet)
        {
            // The serial, the pm subcommand and the package are all joined into shell text. If any
            // of them has a listed character, the method returns without running adb and changes
            // neither the setting nor the label.
            if (!IsSafeArgument(deviceInfo.serial) || !IsSafeArgument(enable) || !IsSafeArgument(package))
            {
                return;
            }
            // The package's new state is taken only when pm reports one ("new state: enabled" or
            // "new state: disabled-user"). Any other output, including an error, leaves the label as it was.
            if (RegawMOD.Android.Adb.ExecuteAdbCommand(RegawMOD.Android.Adb.FormAdbCommand("-s " + deviceInfo.serial + " shell pm " + enable + " " + package)).Contains("new state: "))
            {
                setting = newSet;
                label.Text = newSet == Setting.On ? "Status: On" : "Status: Off";
            }
        }

        /// <summary>
        /// Accepts null or empty strings, and any string containing none of the listed characters
        /// such as separators, redirections, quotes, backslash and line breaks.
        /// </summary>
        private static bool IsSafeArgument(string value)
        {
            return string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ';', '&', '|', '`', '$', '<', '>', '(', ')', '"', '\'', '\\', '\r', '\n' }) < 0;
        }

        public void DisplayAuthorizationWindow()
        {
            // Shows a non-modal window with fixed step-by-step instructions for putting the
            // headset into developer mode.
            MessageWindowLong window = new MessageWindowLong("In order to install units to this device, it must be set in developer mode.  Here are the steps: \n\n1. Send your Oculus username (NOT the e-mail, NOT the VALVIVEL.Direct username) to info@company.example\n2. You can find your username on the Oculus app on your phone under Menu\n3. Your will receive an inviation to make a developer account.  You can find it on the Oculus app on your desktop\n4. Go to Menu on the Oculus app\n5. Click Devices\n6. Select your device\n7. Scroll down to Developer Mode and click it\n8. Make sure the switch is on (blue)\n9. Plug the device into your PC.Inside the device, you will see a screen asking to enable USB debugging.  Click 'Yes'.\n10. Under Mobile Devices on VALVIVEL.Direct, your device should say 'authorized.'  This means it is ready to install apps to it.", false);
            window.Show();
        }

        /// <summary>
        /// Locks the refresh button and device list together and swaps in the disabled icon and
        /// grey text; EnableDevicePage reverses each change.
        /// </summary>
        public void DisableDevicePage()
        {
            Refresh.Enabled = false;
            Refresh.Image = Resources.RefreshDisabled;

            deviceBox.Enabled = false;
            deviceBox.ForeColor = Color.LightGray;
        }

        public void EnableDevicePage()
        {
            Refresh.Enabled = true;
            Refresh.Image = Resources.Refresh;

            deviceBox.Enabled = true;
            deviceBox.ForeColor = Color.White;
        }

    }
}
