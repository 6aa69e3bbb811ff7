/*
 * Drives one unit-browsing page, either the store or the library depending on isStore, by holding
 * references to that page's WinForms controls and filling them from shared state on mainMenu
 * (units, unitInfo, build, platform, status, subbed). LoadUnits fills the list. SelectUnit picks
 * the unit and build and then calls UpdateUnitListing before UpdateBuildListing, because the
 * second reads the platform combo items that the first fills. UpdateBuildListing and
 * UpdateUnitStatus decide which action buttons are visible and enabled from the install status,
 * subscription state, machine count and running processes. UpdateUnitStatus marshals its work onto
 * the UI thread and keeps the library list in step with each build's status.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// Holds no data of its own beyond the control references and the mode flag; every selection
    /// and status value is read from and written to mainMenu, so the store and library managers
    /// share one current unit and build.
    /// </summary>
    public class MM_StoreManager {
        /// <summary>
        /// True for the store page, whose list shows every unit; false for the library, which skips
        /// units whose GetStatus is "Not Downloaded". It also decides, in UpdateUnitStatus, which
        /// list gets edited and whether the process box entry is removed.
        /// </summary>
        public bool isStore;
        public MainMenu mainMenu;
        public ListView unitBox;
        /// <summary>
        /// Most of these are caption/value pairs (for example RuntimeLabel and Runtime) that
        /// UpdateUnitListing and UpdateBuildListing show or hide together.
        /// </summary>
        public Label Description, Header, RuntimeLabel, Runtime, NGSSLabel, NGSS, AgeLabel, Age, SubjectLabel, Subject, CategoryLabel, Category, SubcategoryLabel, Subcategory, LessonLabel, Lesson, AssessmentLabel, Assessment, PlatformLabel, MachineLabel, MachineCount, SizeLabel, Size, StatusLabel, Status;
        public ComboBox comboBox;
        public PictureBox pictureBox;
        public CheckBox complete;
        public LinkLabel addUnit;
        /// <summary>
        /// Going by the images SetEnabledButtons assigns, Action1 is the download or install
        /// button, Action2 play, Action3 uninstall and Action4 delete from PC.
        /// </summary>
        public PictureBox Action1,Action2,Action3,Action4;
        public Panel panel;
        public Panel listing;
        /// <summary>
        /// Passed with panel to mainMenu.ChangeTab when UpdateUnitStatus switches to a unit other
        /// than the one on screen.
        /// </summary>
        public Label tab;

        /// <summary>
        /// Only stores the references; no control is changed until a method below runs.
        /// </summary>
        public MM_StoreManager(bool isStore_,MainMenu mainMenu_,ListView unitBox_, Label Description_, Label Header_, Label RuntimeLabel_, Label Runtime_, Label NGSSLabel_, Label NGSS_, Label AgeLabel_, Label Age_, Label SubjectLabel_, Label Subject_, Label CategoryLabel_, Label Category_, Label SubcategoryLabel_, Label Subcategory_, Label LessonLabel_, Label Lesson_, Label AssessmentLabel_, Label Assessment_, Label PlatformLabel_, ComboBox comboBox_, PictureBox pictureBox_, CheckBox complete_, LinkLabel addUnit_, Label StatusLabel_, Label Status_, Label MachineLabel_, Label MachineCount_, Label SizeLabel_, Label Size_,PictureBox Action1_, PictureBox Action2_, PictureBox Action3_, PictureBox Action4_,Panel panel_, Panel listing_,Label tab_) {
            isStore = isStore_;
            mainMenu = mainMenu_;
            unitBox = unitBox_;
            Description = Description_;
            Header = Header_;
            RuntimeLabel = RuntimeLabel_;
            Runtime = Runtime_;
            NGSSLabel = NGSSLabel_;
            NGSS = NGSS_;
            AgeLabel = AgeLabel_;
            Age = Age_;
            SubjectLabel = SubjectLabel_;
            Subject = Subject_;
            CategoryLabel = CategoryLabel_;
            Category = Category_;
            SubcategoryLabel = SubcategoryLabel_;
            Subcategory = Subcategory_;
            LessonLabel = LessonLabel_;
            Lesson = Lesson_;
            AssessmentLabel = AssessmentLabel_;
            Assessment = Assessment_;
            PlatformLabel = PlatformLabel_;
            comboBox = comboBox_;
            pictureBox = pictureBox_;
            complete = complete_;
            addUnit = addUnit_;
            StatusLabel = StatusLabel_;
            Status = Status_;
            MachineLabel = MachineLabel_;
            MachineCount = MachineCount_;
            SizeLabel = SizeLabel_;
            Size = Size_;
            Action1 = Action1_;
            Action2 = Action2_;
            Action3 = Action3_;
            Action4 = Action4_;
            panel = panel_;
            listing = listing_;
            tab = tab_;
        }

        /// <summary>
        /// Adds nothing when the account has no platforms. Otherwise it passes each unit index
        /// whose HasAnyPlatform is true to LoadUnit. Rows are appended; unitBox is not cleared
        /// here.
        /// </summary>
        public void LoadUnits(){
            if(Account.accInfo.platforms.Count > 0){
                for(int i = 0;i < mainMenu.units.Count;i++){
                    if(mainMenu.units[i].HasAnyPlatform()){
                        LoadUnit(i);
                    }
                }
            }
        }
        /// <summary>
        /// The row text is the unit name, followed by Subject, Category and Age Group sub-items,
        /// each "Not Found" when GetCategory returns null. Because a ListViewItem's SubItems[0] is
        /// its own text, SelectUnit and FindListItem find rows by unit name.
        /// </summary>
        public void LoadUnit(int i){
            ListViewItem lvi = new ListViewItem(mainMenu.units[i].Name);
            Category subj = mainMenu.units[i].GetCategory("Subject");
            Category cat = mainMenu.units[i].GetCategory("Category");
            Category age = mainMenu.units[i].GetCategory("Age Group");
            if(subj != null) {lvi.SubItems.Add(mainMenu.units[i].GetCategory("Subject").Name);}else{lvi.SubItems.Add("Not Found");}
            if(cat != null) {lvi.SubItems.Add(mainMenu.units[i].GetCategory("Category").Name);}else{lvi.SubItems.Add("Not Found");}
            if(age != null) {lvi.SubItems.Add(mainMenu.units[i].GetCategory("Age Group").Name);}else{lvi.SubItems.Add("Not Found");}
            // The store adds every row; the library adds the row only when the unit is downloaded
            // or installed in some form.
            if(isStore)unitBox.Items.Add(lvi);
            else if(mainMenu.units[i].GetStatus() != "Not Downloaded")unitBox.Items.Add(lvi);
            SetLviColor(lvi,mainMenu.units[i]);
        }
        
        /// <summary>
        /// For students, a unit they have is light green when complete and yellow otherwise. For
        /// teachers, a unit they have is yellow and any other unit is white. A student's unit that
        /// they don't have, and any other account type, keeps its current colour.
        /// </summary>
        public void SetLviColor(ListViewItem lvi1,UnitInfo unit){
            if(Account.accInfo is StudentInfo){
                StudentInfo s = Account.accInfo as StudentInfo;
                if(s.HasUnit(unit)){
                    if(s.UnitIsComplete(unit)){
                        lvi1.ForeColor = System.Drawing.Color.LightGreen;
                    }
                    else{
                        lvi1.ForeColor = System.Drawing.Color.Yellow;
                    }
                }
            }
            else if(Account.accInfo is TeacherInfo){
                TeacherInfo t = Account.accInfo as TeacherInfo;
                if(t.HasUnit(unit)){
                    lvi1.ForeColor = System.Drawing.Color.Yellow;
                }
                else{
                    lvi1.ForeColor = System.Drawing.Color.White;
                }
            }
        }

        /// <summary>
        /// Matches the unit's Name against each row's text and returns the first hit. When nothing
        /// matches, it returns a new ListViewItem that is in no list, so callers get a non-null
        /// item whose recolouring has no visible effect.
        /// </summary>
        public ListViewItem FindLviByID(UnitInfo unit,ListView box){
            for(int i = 0;i < box.Items.Count;i++){
                if(unit.Name == box.Items[i].Text){
                    return box.Items[i];
                }
            }
            return new ListViewItem();
        }

        /// <summary>
        /// Does nothing without a selection. The unit is found by the selected row's name, taking
        /// the first unit with that name. The build is the one for mainMenu.platform. Failing that
        /// it is the first build, and with no builds at all it stays null with status "", which
        /// UpdateBuildListing shows as "Coming Soon!".
        /// </summary>
        public void SelectUnit(){
            if(unitBox.SelectedItems.Count > 0){
                mainMenu.unitInfo = mainMenu.units.Find(x => x.Name == unitBox.SelectedItems[0].SubItems[0].Text);
                mainMenu.build = mainMenu.unitInfo.GetBuildByPlatform(mainMenu.platform);
                // Example: platform is "Pico" but the unit only has a PC build; GetBuildByPlatform
                // yields null, so builds[0] (the PC build) is used and its status is read for this
                // machine.
                if(mainMenu.build == null)
                {
                    if(mainMenu.unitInfo.builds.Count > 0){
                        mainMenu.build = mainMenu.unitInfo.builds[0];
                        mainMenu.status = mainMenu.build.GetInstallationStatus(Machine.machine);
                    }
                    else{
                        mainMenu.status = "";
                    }
                }
                else{
                    mainMenu.status = mainMenu.build.GetInstallationStatus(Machine.machine);
                }
                UpdateUnitListing();
                UpdateBuildListing();
            }
        }

        /// <summary>
        /// Requires mainMenu.unitInfo to be set, since every field below is read from it;
        /// ClearListing sets it to null.
        /// </summary>
        public void UpdateUnitListing(){
            Description.Visible = true;
            Description.Text = mainMenu.unitInfo.Description;

            Header.Visible = true;
            Header.Text = mainMenu.unitInfo.Name;

            RuntimeLabel.Visible = true;
            Runtime.Visible = true;
            Runtime.Text = mainMenu.unitInfo.Runtime;

            AgeLabel.Visible = true;
            // The null-conditional makes a missing Age Group show "Not Found", matching the list
            // column.
            Age.Text = mainMenu.unitInfo.GetCategory("Age Group")?.Name ?? "Not Found";
            Age.Visible = true;
                
            SubjectLabel.Visible = true;
            Subject.Visible = true;
            Subject.Text = mainMenu.unitInfo.GetCategory("Subject")?.Name ?? "Not Found";

            CategoryLabel.Visible = true;
            Category.Visible = true;
            // A WinForms label treats '&' as a mnemonic prefix by default, so each '&' is doubled.
            // Without this, "Arts & Crafts" would show without the ampersand. A missing category
            // shows as in the list.
            Category.Text = mainMenu.unitInfo.GetCategory("Category")?.Name.Replace("&", "&&") ?? "Not Found";

            // Unlike the other categories, a missing Subcategory hides its row instead of showing
            // "Not Found".
            Category sub = mainMenu.unitInfo.GetCategory("Subcategory");
            if(sub != null){
                SubcategoryLabel.Visible = true;
                Subcategory.Visible = true;
                Subcategory.Text = sub.Name;
            }
            else{
                SubcategoryLabel.Visible = false;
                Subcategory.Visible = false;
            }

            // The lesson and assessment rows appear only when a file name is set; OpenLessons and
            // OpenAssessments build their paths from these same names.
            LessonLabel.Visible = mainMenu.unitInfo.LessonPlan != null;
            Lesson.Visible = mainMenu.unitInfo.LessonPlan != null;

            AssessmentLabel.Visible = mainMenu.unitInfo.Assessment != null;
            Assessment.Visible = mainMenu.unitInfo.Assessment != null;

            // GetNGSS is called once; an empty result hides both the caption and the value.
            NGSS.Text = mainMenu.unitInfo.GetNGSS();
            NGSSLabel.Visible = NGSS.Text != "";
            NGSS.Visible = NGSS.Text != "";


            // Only builds whose platform is among the account's platforms become combo entries,
            // and "PC" appears as "Vive, Rift, WMR". Example: builds PC and Pico with account
            // platforms {"PC"} give the single entry "Vive, Rift, WMR".
            if (mainMenu.unitInfo.builds.Count > 0){
                PlatformLabel.Visible = true;
                comboBox.Visible = true;
                comboBox.Items.Clear();
                for (int t = 0; t < mainMenu.unitInfo.builds.Count; t++){
                    if( Account.accInfo.platforms.Contains(mainMenu.unitInfo.builds[t].Platform) ){
                        if (mainMenu.unitInfo.builds[t].Platform == "PC"){
                            comboBox.Items.Add("Vive, Rift, WMR");
                        }
                        else {
                            comboBox.Items.Add(mainMenu.unitInfo.builds[t].Platform);
                        }
                    }
                }
            }
            else
            {
                PlatformLabel.Visible = false;
                comboBox.Visible = false;
            }

            //dynamically set image
            if(mainMenu.unitInfo.images.Count > 0){
                pictureBox.Image = mainMenu.unitInfo.images[0].image;
            }
            else{
                pictureBox.Image = SolraRix.Properties.Resources.Loading;
            }
                   
            // Only teachers see the link that OpenAddUnit serves.
            addUnit.Visible = Account.accInfo is TeacherInfo;
            if(Account.accInfo is StudentInfo){
                StudentInfo t = Account.accInfo as StudentInfo;
                // A student's lesson list is fetched through GetLessonList only when it is empty,
                // before the HasUnit and UnitIsComplete checks below read it.
                if(t.lessons.Count <= 0){
                    t.GetLessonList(mainMenu);
                }

                complete.Visible = t.HasUnit(mainMenu.unitInfo);
                complete.Checked = t.UnitIsComplete(mainMenu.unitInfo);
            }
            else{
                complete.Visible = false;
            }
        }

        /// <summary>
        /// With no build, it shows "Coming Soon!" and hides all four buttons. Otherwise it fills
        /// status, size, platform selection and machine count, and sets three flags: allow1 gates
        /// Action2, allow2 gates Action1 and allow3 gates Action4. Action3 stays enabled unless the
        /// build is busy.
        /// </summary>
        public void UpdateBuildListing(){
            StatusLabel.Visible = true;
            Status.Visible = true;
            if (mainMenu.build != null){
                bool allow1 = true;
                bool allow2 = true;
                bool allow3 = true;
                // mination is the number of machines the build is on. maximus stays 0 unless the
                // account is subscribed.
                int mination = mainMenu.build.GetMachineCount();
                int maximus = 0;
                // Action4 can be enabled only while the build is on no machines.
                if (mination > 0) allow3 = false;

                // Status is read again here so a platform change through SelectPlatform also
                // refreshes it.
                mainMenu.status = mainMenu.build.GetInstallationStatus(Machine.machine);
                Status.Text = mainMenu.status;

                SizeLabel.Visible = true;
      
                // fine ends as the index of the last combo entry matching the current platform,
                // the build's platform or the PC alias, or 0 when none match. Example: entries
                // ["Vive, Rift, WMR", "Pico"] with a Pico build give fine = 1.
                int fine = 0;
                for(int i = 0;i < comboBox.Items.Count;i++){
                    if(comboBox.Items[i].ToString() == mainMenu.platform ||
                    comboBox.Items[i].ToString() == mainMenu.build.Platform ||
                    (comboBox.Items[i].ToString() == "Vive, Rift, WMR" && mainMenu.build.Platform == "PC"))
                    {
                        fine = i;
                    }
                }
                // Since fine is 0 or a valid index, this fails only when the combo is empty, and
                // then the combo is hidden.
                if(comboBox.Items.Count > fine)comboBox.SelectedIndex = fine;
                else comboBox.Visible = false;

                if (Account.accInfo.IsSubbed){
                    mainMenu.subbed = true;

                    maximus = Account.accInfo.MaxMachines;
                    // DateTime.MinValue means no expiry date is set and the check is skipped. Once
                    // Program.curDate reaches the expiry and the plan is not recurring, subbed
                    // becomes false and Action1 and Action2 are disabled, but the machine count is
                    // still shown.
                    DateTime exp = Account.expirationDate;
                    if (exp != DateTime.MinValue){
                        if ( DateTime.Compare(Program.curDate, exp) >= 0 && !Account.accInfo.Recurring){
                            mainMenu.subbed = false;
                            allow2 = false;
                            allow1 = false;
                        }                        
                    }

                    MachineLabel.Visible = true;
                    MachineCount.Visible = true;
                    MachineCount.Text = mination.ToString() + "/" + maximus.ToString() + " machine(s)";
                    // Example: 2 machines of 3 shows "2/3 machine(s)" in white. At 3/3 the text
                    // turns red and allow2 goes false, disabling Action1.
                    if(mination < maximus){
                        MachineCount.ForeColor = System.Drawing.Color.White;
                    }
                    else {
                        allow2 = false;
                        MachineCount.ForeColor = System.Drawing.Color.Red;
                    }
                    
                }
                else{
                    mainMenu.subbed = false;
                    MachineLabel.Visible = false;
                    MachineCount.Visible = false;
                    allow1 = false;
                    allow2 = false;
                }

                // FileSize is divided by 1000000 and shown with two decimals. For example, 2500000
                // becomes "2.50 GB".
                float ass = mainMenu.build.FileSize / 1000000f;
                Size.Visible = true;
                Size.Text = ass.ToString("0.00") + " GB";
                // Visibility follows the status. "Not Downloaded" shows Action1 only. "Downloaded"
                // shows Action1 and Action4 for a PCBuild, Action1–3 for other builds on some
                // machine, and Action1, 3 and 4 otherwise. "Installed" shows Action2 and Action3.
                // Any other status string leaves visibility as it was.
                if (mainMenu.status == "Not Downloaded"){
                    SetVisibleButtons(mainMenu.unitInfo.Name,true, false, false, false);
                }
                else if (mainMenu.status == "Downloaded")
                {
                    if(mainMenu.build is PCBuild)
                        SetVisibleButtons(mainMenu.unitInfo.Name, true, false, false, true);
                    else if(mainMenu.build.GetMachineCount() > 0)
                        SetVisibleButtons(mainMenu.unitInfo.Name, true, true, true, false);
                    else
                        SetVisibleButtons(mainMenu.unitInfo.Name, true, false, true, true);

                }
                else if (mainMenu.status == "Installed"){
                    SetVisibleButtons(mainMenu.unitInfo.Name, false, true, true, false);
                }

                // A build that is running or waiting in the process list gets all four buttons
                // disabled, so no second operation starts on it.
                if((mainMenu.processManager.runningProcess != null && mainMenu.processManager.runningProcess.build == mainMenu.build) || mainMenu.processManager.processes.Find(x => x.build == mainMenu.build) != null)
                    SetEnabledButtons(mainMenu.unitInfo.Name,false, false, false, false);
                else SetEnabledButtons(mainMenu.unitInfo.Name,allow2,allow1,true,allow3);
            }
            else{
                Status.Text = "Coming Soon!";
                MachineLabel.Visible = false;
                MachineCount.Visible = false;
                SizeLabel.Visible = false;
                Size.Visible = false;

                SetVisibleButtons(mainMenu.unitInfo.Name,false,false,false,false);
            }
        }

        /// <summary>
        /// Enabled states are set first because the images below are chosen from them. Action1's
        /// image is changed only when title is the current unit's name: the download image while
        /// "Not Downloaded", otherwise the platform's install image. Needs mainMenu.unitInfo and
        /// mainMenu.build to be non-null.
        /// </summary>
        public void SetEnabledButtons(string title,bool action1, bool action2, bool action3, bool action4){
            Action1.Enabled = action1;
            Action2.Enabled = action2;
            Action3.Enabled = action3;
            Action4.Enabled = action4;
            
            if(title == mainMenu.unitInfo.Name){
                if (Action1.Enabled){
                    if(mainMenu.status == "Not Downloaded"){
                        Action1.Image = SolraRix.Properties.Resources.DownloadToPC;
                    }
                    else{
                        Action1.Image = GetInstallImage();
                    }
                    
                }
                else{
                    if(mainMenu.status == "Not Downloaded"){
                        Action1.Image = SolraRix.Properties.Resources.DownloadToPCDisabled;
                    }
                    else{
                        Action1.Image = GetInstallImageDisabled();
                    }
                }
            }
            if (Action2.Enabled){
                Action2.Image = SolraRix.Properties.Resources.Play;
            }
            else{
                Action2.Image = SolraRix.Properties.Resources.PlayDisabled;
            }
            if (Action3.Enabled){
                Action3.Image = GetUninstallImage();
            }
            else{
                Action3.Image = GetUninstallImageDisabled();
            }
            if (Action4.Enabled){
                Action4.Image = SolraRix.Properties.Resources.DeleteFromPC;
            }
            else{
                Action4.Image = SolraRix.Properties.Resources.DeleteFromPCDisabled;
            }
        }

        /// <summary>
        /// This and the five methods after it map the build's platform string to a button image.
        /// Any platform not listed falls to the generic image. All of them read
        /// mainMenu.build.Platform, so a build must be set.
        /// </summary>
        public System.Drawing.Image GetInstallImage(){
            switch(mainMenu.build.Platform){
                case "PC":
                    return SolraRix.Properties.Resources.InstallToPC;
                case "Oculus Go":
                    return SolraRix.Properties.Resources.InstallOculusGo;
                case "Oculus Quest":
                    return SolraRix.Properties.Resources.InstallToOculusQuest;
                case "Android Phone":
                    return SolraRix.Properties.Resources.InstallToPhone;
                case "Pico":
                    return SolraRix.Properties.Resources.InstalltoPico;
                case "Vive Focus":
                    return SolraRix.Properties.Resources.InstallToViveFocus;
                case "Vive Focus 3":
                    return SolraRix.Properties.Resources.InstallToViveFocus3;
                default:
                    return SolraRix.Properties.Resources.Install;
            }
        }
        public System.Drawing.Image GetInstallImageDisabled(){
            switch(mainMenu.build.Platform){
                case "PC":
                    return SolraRix.Properties.Resources.InstallToPCDisabled;
                case "Oculus Go":
                    return SolraRix.Properties.Resources.InstallOculusGoDisabled;
                case "Oculus Quest":
                    return SolraRix.Properties.Resources.InstallToOculusQuestDisabled;
                case "Android Phone":
                    return SolraRix.Properties.Resources.InstallToPhoneDisabled;
                case "Pico":
                    return SolraRix.Properties.Resources.InstalltoPicoDisabled;
                case "Vive Focus":
                    return SolraRix.Properties.Resources.InstallToViveFocusDisabled;
                case "Vive Focus 3":
                    return SolraRix.Properties.Resources.InstallToViveFocus3Disabled;
                default:
                    return SolraRix.Properties.Resources.InstallDisabled;
            }
        }
        /// <summary>
        /// Hover variant of the install image, with the same platform mapping.
        /// </summary>
        public System.Drawing.Image GetInstallImageHover(){
            switch(mainMenu.build.Platform){
                case "PC":
                    return SolraRix.Properties.Resources.InstallToPCHover;
                case "Oculus Go":
                    return SolraRix.Properties.Resources.InstallOculusGoHover;
                case "Oculus Quest":
                    return SolraRix.Properties.Resources.InstallToOculusQuestHover;
                case "Android Phone":
                    return SolraRix.Properties.Resources.InstallToPhoneHover;
                case "Pico":
                    return SolraRix.Properties.Resources.InstallToPicoHover;
                case "Vive Focus":
                    return SolraRix.Properties.Resources.InstallToViveFocusHover;
                case "Vive Focus 3":
                    return SolraRix.Properties.Resources.InstallToViveFocus3Hover;
                default:
                    return SolraRix.Properties.Resources.InstallHover;
            }
        }
        /// <summary>
        /// Uninstall images used for Action3, with the same platform mapping and generic fallback.
        /// </summary>
        public System.Drawing.Image GetUninstallImage(){
            switch(mainMenu.build.Platform){
                case "PC":
                    return SolraRix.Properties.Resources.UninstallFromPC;
                case "Oculus Go":
                    return SolraRix.Properties.Resources.UninstallFromOculusGo;
                case "Oculus Quest":
                    return SolraRix.Properties.Resources.UninstallFromOculusQuest;
                case "Android Phone":
                    return SolraRix.Properties.Resources.UninstallFromAndroidPhone;
                case "Pico":
                    return SolraRix.Properties.Resources.UninstallFromPico;
                case "Vive Focus":
                    return SolraRix.Properties.Resources.UninstallFromViveFocus;
                case "Vive Focus 3":
                    return SolraRix.Properties.Resources.UninstallFromViveFocus3;
                default:
                    return SolraRix.Properties.Resources.Uninstall;
            }
        }
        public System.Drawing.Image GetUninstallImageDisabled(){
            switch(mainMenu.build.Platform){
                case "PC":
                    return SolraRix.Properties.Resources.UninstallFromPCDisabled;
                case "Oculus Go":
                    return SolraRix.Properties.Resources.UninstallFromOculusGoDisabled;
                case "Oculus Quest":
                    return SolraRix.Properties.Resources.UninstallFromOculusQuestDisabled;
                case "Android Phone":
                    return SolraRix.Properties.Resources.UninstallFromAndroidPhoneDisabled;
                case "Pico":
                    return SolraRix.Properties.Resources.UninstallFromPicoDisabled;
                case "Vive Focus":
                    return SolraRix.Properties.Resources.UninstallFromViveFocusDisabled;
                case "Vive Focus 3":
                    return SolraRix.Properties.Resources.UninstallFromViveFocus3Disabled;
                default:
                    return SolraRix.Properties.Resources.UninstallDisabled;
            }
        }
        public System.Drawing.Image GetUninstallImageHover(){
            switch(mainMenu.build.Platform){
                case "PC":
                    return SolraRix.Properties.Resources.UninstallFromPCHover;
                case "Oculus Go":
                    return SolraRix.Properties.Resources.UninstallFromOculusGoHover;
                case "Oculus Quest":
                    return SolraRix.Properties.Resources.UninstallFromOculusQuestHover;
                case "Android Phone":
                    return SolraRix.Properties.Resources.UninstallFromAndroidPhoneHover;
                case "Pico":
                    return SolraRix.Properties.Resources.UninstallFromPicoHover;
                case "Vive Focus":
                    return SolraRix.Properties.Resources.UninstallFromViveFocusHover;
                case "Vive Focus 3":
                    return SolraRix.Properties.Resources.UninstallFromViveFocus3Hover;
                default:
                    return SolraRix.Properties.Resources.UninstallHover;
            }
        }

        /// <summary>
        /// Sets Visible on Action1–4 in argument order; enabled state and images are left to
        /// SetEnabledButtons.
        /// </summary>
        public void SetVisibleButtons(string title,bool action1, bool action2, bool action3,bool action4){
            Action1.Visible = action1;
            Action2.Visible = action2;
            Action3.Visible = action3;
            Action4.Visible = action4;
        }

        /// <summary>
        /// Finds a row whose own text equals title and returns null when there is none. Unlike
        /// FindLviByID, callers must check for null, as UpdateUnitStatus does.
        /// </summary>
        public ListViewItem FindListItem(string title){
            for(int i = 0;i < unitBox.Items.Count;i++){
                if(unitBox.Items[i].SubItems.Count > 0 && unitBox.Items[i].SubItems[0].Text == title){
                    return unitBox.Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The body is queued with BeginInvoke, so it runs later on mainMenu's UI thread and the
        /// caller does not wait. Three cases: the build on screen only gets its status and machine
        /// count refreshed; another build of the shown unit becomes current and the build listing
        /// is rebuilt; a different unit switches tab and rebuilds both listings.
        /// </summary>
        public void UpdateUnitStatus(UnitInfo updatedUnit,Build updatedBuild){
            mainMenu.BeginInvoke((MethodInvoker)delegate{
                mainMenu.status = updatedBuild.GetInstallationStatus(Machine.machine);
                int macNum = updatedBuild.GetMachineCount();
                // macMax is read whether or not the account is subscribed; the enable flags below
                // still require mainMenu.subbed.
                int macMax = Account.accInfo.MaxMachines;

                // For the build on screen, only the Status label and machine count are refreshed.
                if(updatedBuild == mainMenu.build){
                    Status.Text = mainMenu.status;
                    MachineCount.Text = macNum.ToString() + "/" + macMax.ToString() + " machine(s)";
                    if(macNum < macMax){
                        MachineCount.ForeColor = System.Drawing.Color.White;
                    }
                    else{
                        MachineCount.ForeColor = System.Drawing.Color.Red;
                    }
                }
                else {
                    if(updatedUnit == mainMenu.unitInfo && updatedBuild != mainMenu.build){
                        mainMenu.build = updatedBuild;
                        UpdateBuildListing();
                    }
                    else{
                        // The tab switch comes before unitInfo and build change, and the listings
                        // are rebuilt after, so UpdateBuildListing sees the new build.
                        mainMenu.ChangeTab(tab,panel);
                        mainMenu.unitInfo = updatedUnit;
                        mainMenu.build = updatedBuild;
                        UpdateUnitListing();
                        UpdateBuildListing();
                    }
                }

                // After the operation finishes, the buttons are enabled again by the same rules as
                // UpdateBuildListing (subscription, machine limit, delete only when installed nowhere)
                // before visibility is set by the new status.
                SetEnabledButtons(updatedUnit.Name, mainMenu.subbed && macNum < macMax, mainMenu.subbed, true, macNum == 0);
                // Button visibility is reset only when the update concerns the unit and build now
                // on screen; list edits below happen either way.
                if(mainMenu.status == "Not Downloaded"){
                    if(updatedUnit == mainMenu.unitInfo && updatedBuild == mainMenu.build){
                        SetVisibleButtons(updatedUnit.Name,true, false, false, false);
                    }
                    // The row leaves the library only when the whole unit, not just this build, is
                    // back to not downloaded. Both pages look the row up in the library's list, which is
                    // the one edited.
                    ListViewItem lvi = mainMenu.libManager.FindListItem(updatedUnit.Name);
                    if(lvi != null && updatedUnit.GetStatus() == "Not Downloaded"){
                        if(isStore)mainMenu.libManager.unitBox.Items.Remove(lvi);
                        else unitBox.Items.Remove(lvi);
                    }
                }
                else if(mainMenu.status == "Downloaded"){
                    if(updatedUnit == mainMenu.unitInfo && updatedBuild == mainMenu.build){
                        if(mainMenu.build is PCBuild)
                            SetVisibleButtons(updatedUnit.Name, true, false, false, true);
                        else if(mainMenu.build.GetMachineCount() > 0)
                            SetVisibleButtons(mainMenu.unitInfo.Name, true, true, true, false);
                        else
                            SetVisibleButtons(mainMenu.unitInfo.Name, true, false, true, true);
                    }
                    
                    // A downloaded unit missing from the library list gets a row built with the
                    // same columns and "Not Found" fallbacks as LoadUnit, coloured from
                    // mainMenu.unitInfo.
                    ListViewItem lvi = mainMenu.libManager.FindListItem(updatedUnit.Name);
                    if(lvi == null){
                        lvi = new ListViewItem(updatedUnit.Name);
                        lvi.SubItems.Add(updatedUnit.GetCategory("Subject")?.Name ?? "Not Found");
                        lvi.SubItems.Add(updatedUnit.GetCategory("Category")?.Name ?? "Not Found");
                        lvi.SubItems.Add(updatedUnit.GetCategory("Age Group")?.Name ?? "Not Found");
                        if(isStore)mainMenu.libManager.unitBox.Items.Add(lvi);
                        else unitBox.Items.Add(lvi);       
                        SetLviColor(lvi,mainMenu.unitInfo);          
                    }
                }
                else if(mainMenu.status == "Installed"){
                    if(updatedUnit == mainMenu.unitInfo && updatedBuild == mainMenu.build){
                        SetVisibleButtons(updatedUnit.Name,false, true, true, false);
                    }
                    // Same library row handling as the "Downloaded" case; an existing row is left
                    // unchanged.
                    ListViewItem lvi = mainMenu.libManager.FindListItem(updatedUnit.Name);
                    if(lvi == null){
                        lvi = new ListViewItem(updatedUnit.Name);
                        lvi.SubItems.Add(updatedUnit.GetCategory("Subject")?.Name ?? "Not Found");
                        lvi.SubItems.Add(updatedUnit.GetCategory("Category")?.Name ?? "Not Found");
                        lvi.SubItems.Add(updatedUnit.GetCategory("Age Group")?.Name ?? "Not Found");
                        if(isStore)mainMenu.libManager.unitBox.Items.Add(lvi);
                        else unitBox.Items.Add(lvi);  
                        SetLviColor(lvi,mainMenu.unitInfo);         
                    }
                }
                // The finished operation is taken to be the first entry in the process list, so
                // the first entry is removed, by the store's manager only (both get this call).
                if(isStore && mainMenu.processManager.ProcessBox.Items.Count > 0){
                    // Removes index 0 whatever its text, and only when the box has entries.
                    mainMenu.processManager.ProcessBox.Items.RemoveAt(0);
                }
                // When the selected process is the running one, ToggleProcessPanel(false, false)
                // is called on the process manager.
                if(mainMenu.processManager.selectedProcess == mainMenu.processManager.runningProcess){mainMenu.processManager.ToggleProcessPanel(false,false);}
            });
        }

        /// <summary>
        /// Hides the detail panel and clears the shared unit and build. A new unit must be selected
        /// before UpdateUnitListing or SetEnabledButtons runs again, since both read these.
        /// </summary>
        public void ClearListing(){
            listing.Visible = false;
            mainMenu.unitInfo = null;
            mainMenu.build = null;
        }

        /// <summary>
        /// Requires a combo selection. The display text becomes mainMenu.platform, so for PC builds
        /// GetBuildByPlatform receives "Vive, Rift, WMR". If no build comes back, the listing
        /// switches to "Coming Soon!".
        /// </summary>
        public void SelectPlatform(){
            mainMenu.platform = comboBox.SelectedItem.ToString();
            mainMenu.build = mainMenu.unitInfo.GetBuildByPlatform(mainMenu.platform);
            UpdateBuildListing();
        }

        /// <summary>
        /// The window is shown before GetMachineList fills it for the current unit and build.
        /// </summary>
        public void GetMachines(){
            MachineList ml = new MachineList();
            ml.Show();
            ml.GetMachineList(mainMenu.unitInfo,mainMenu.build);
        }

        /// <summary>
        /// The path is pdfPath and the file name joined with no separator, so pdfPath must end with
        /// one. A missing file is fetched from "lessonplans" into pdfPath. When the default browser
        /// is "microsoft-edge" the file is opened through the "microsoft-edge:" URI scheme;
        /// otherwise Program.OpenFile opens it.
        /// </summary>
        public void OpenLessons(){
            string path = Machine.pdfPath + mainMenu.unitInfo.LessonPlan;
            if (!System.IO.File.Exists(path)){
                Downloader.DownloadFile("lessonplans",mainMenu.unitInfo.LessonPlan,Machine.pdfPath,0,1200,mainMenu,false);
            }
            string defaultBrowser = Program.GetDefaultBrowser();
            if(defaultBrowser == "microsoft-edge")System.Diagnostics.Process.Start(defaultBrowser + ":" + path);
            else Program.OpenFile(path);
        }
        /// <summary>
        /// Same flow as OpenLessons, using the unit's Assessment file and the "assessments" folder.
        /// </summary>
        public void OpenAssessments(){
            string path = Machine.pdfPath + mainMenu.unitInfo.Assessment;
            if (!System.IO.File.Exists(path)){
                Downloader.DownloadFile("assessments",mainMenu.unitInfo.Assessment,Machine.pdfPath,0,1200,mainMenu,false);
            }
            string defaultBrowser = Program.GetDefaultBrowser();
            if(defaultBrowser == "microsoft-edge")System.Diagnostics.Process.Start(defaultBrowser + ":" + path);
            else Program.OpenFile(path);
        }

        /// <summary>
        /// Only for teacher accounts; the dialog gets the current unit and both the store's and the
        /// library's list boxes.
        /// </summary>
        public void OpenAddUnit(){
            if(Account.accInfo is TeacherInfo){
                AddUnitToLessonPlan addUnit = new AddUnitToLessonPlan(mainMenu.unitInfo,(TeacherInfo)Account.accInfo,mainMenu,mainMenu.storeManager.unitBox,mainMenu.libManager.unitBox);
                addUnit.Show();
            }
        }

        /// <summary>
        /// Only students can record completion. The checkbox state is saved through
        /// StudentInfo.CheckUnit and the row is then recoloured. If the unit has no row in this
        /// list, FindLviByID returns a detached item and nothing visible changes.
        /// </summary>
        public void CheckUnit(CheckBox check){
            if(Account.accInfo is StudentInfo){
                StudentInfo s = Account.accInfo as StudentInfo;
                s.CheckUnit(mainMenu.unitInfo,check.Checked);
                SetLviColor(FindLviByID(mainMenu.unitInfo,unitBox),mainMenu.unitInfo);
            }
        }
    }
}
