using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// The main window's controls: four tabs over four pages (store, library, devices, processes).
    /// The store and library pages are twins: a unit list on the left and the unit's listing on
    /// the right, hidden until a unit is selected.
    /// </summary>
    public partial class MainMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private static readonly Color PageColor = Color.FromArgb(28, 32, 40);
        private static readonly Color BoxColor = Color.FromArgb(40, 46, 58);

        private Label StoreTab, LibraryTab, DeviceTab, ProcessTab;
        private Panel StorePage, LibraryPage, DevicePage, ProcessPage;
        private LinkLabel Username;
        private BackgroundWorker backgroundWorker2, UnitThreadWorker;

        // Store page
        private LinkLabel StorePlatformLink;
        private ListView StoreBox;
        private Panel StoreListing;
        private Label StoreHeader, StoreDescription, StoreRuntimeLabel, StoreRuntime, StoreAgeLabel, StoreAge, StoreSubjectLabel, StoreSubject,
            StoreCategoryLabel, StoreCategory, StoreSubcategoryLabel, StoreSubcategory, StoreNGSSLabel, StoreNGSS, StoreLessonLabel,
            StoreAssessmentLabel, StorePlatformLabel, StoreStatusLabel, StoreStatus, StoreMachineLabel, StoreSizeLabel, StoreSize;
        private LinkLabel StoreLesson, StoreAssessment, StoreMachineCount, LessonPlanLink;
        private ComboBox StoreComboBox;
        private PictureBox StorePicture, StoreAction1, StoreAction2, StoreAction3, StoreAction4;
        private CheckBox CompleteCheck;

        // Library page
        private LinkLabel LibPlatformLink;
        private ListView LibraryBox;
        private Panel LibListing;
        private Label LibHeader, LibDescription, LibRuntimeLabel, LibRuntime, LibAgeLabel, LibAge, LibSubjectLabel, LibSubject,
            LibCategoryLabel, LibCategory, LibSubcategoryLabel, LibSubcategory, LibNGSSLabel, LibNGSS, LibLessonLabel,
            LibAssessmentLabel, LibPlatformLabel, LibStatusLabel, LibStatus, LibMachineLabel, LibSizeLabel, LibSize;
        private LinkLabel LibLesson, LibAssessments, LibMachineCount, LibAddUnit;
        private ComboBox LibComboBox;
        private PictureBox LibPicture, LibAction1, LibAction2, LibAction3, LibAction4;
        private CheckBox LibComplete;

        // Devices page
        private new PictureBox Refresh;
        private ListView deviceBox;
        private PictureBox LargeLogo, Divider1, Divider2, PrevPage, NextPage;
        private Label deviceHeader, BrandName, UnitListHeader, deviceUnitList, TotalUnits, PageNum;
        private LinkLabel AuthorizationLink;
        private TableLayoutPanel DevicePageTable, SecurityTable;
        private Label FacebookStatus, OculusBrowserStatus, OculusStoreStatus;
        private Button FacebookOn, FacebookOff, OculusWebOn, OculusWebOff, OculusStoreOn, OculusStoreOff;

        // Processes page
        private ListView ProcessBox;
        private Label TitleLabel, ProcessLabel, ProcessPlatformLabel, BackgroundText, ProgressText;
        private LinkLabel TopLabel, BottomLabel, RemoveLabel;
        private PictureBox AbortButton;
        private ProgressBar progressBar;

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // Tabs, user name and pages
            // 
            StoreTab = AddTab("STORE", 10, StoreTab_Click, StoreTab_MouseEnter, StoreTab_MouseLeave);
            LibraryTab = AddTab("LIBRARY", 110, LibraryTab_Click, LibraryTab_MouseEnter, LibraryTab_MouseLeave);
            DeviceTab = AddTab("DEVICES", 210, DeviceTab_Click, DeviceTab_MouseEnter, DeviceTab_MouseLeave);
            ProcessTab = AddTab("PROCESSES", 310, ProcessTab_Click, ProcessTab_MouseEnter, ProcessTab_MouseLeave);
            Username = AddLink(this, "", 790, 12, 200, Username_LinkClicked);
            StorePage = AddPanel(this, 0, 40, 1000, 600);
            LibraryPage = AddPanel(this, 0, 40, 1000, 600);
            DevicePage = AddPanel(this, 0, 40, 1000, 600);
            ProcessPage = AddPanel(this, 0, 40, 1000, 600);
            // 
            // StorePage: platform link, unit list, listing
            // 
            StorePlatformLink = AddLink(StorePage, "", 10, 5, 460, StorePlatformLink_LinkClicked);
            StoreBox = AddList(StorePage, 10, 30, 460, 560, "Name", "Subject", "Category", "Age Group");
            StoreBox.ColumnClick += StoreBox_ColumnClick;
            StoreBox.SelectedIndexChanged += StoreBox_SelectedIndexChanged;
            StoreListing = AddPanel(StorePage, 480, 30, 510, 560);
            StoreListing.Visible = false;
            StoreHeader = AddLabel(StoreListing, "", 10, 5, 490, 28);
            StoreHeader.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            StorePicture = AddPicture(StoreListing, Properties.Resources.Loading, 10, 38, 200, 112);
            StoreAction1 = AddAction(StoreListing, 230, 38, Action1_Click, Action1_MouseEnter, Action1_MouseLeave);
            StoreAction2 = AddAction(StoreListing, 370, 38, Action2_Click, null, null);
            StoreAction3 = AddAction(StoreListing, 230, 76, Action3_Click, Action3_MouseEnter, Action3_MouseLeave);
            StoreAction4 = AddAction(StoreListing, 370, 76, Action4_Click, null, null);
            CompleteCheck = AddCheck(StoreListing, 230, 120, CompleteCheck_CheckedChanged);
            LessonPlanLink = AddLink(StoreListing, "Add to lesson plan", 370, 122, 130, LessonPlanLink_LinkClicked);
            StoreDescription = AddLabel(StoreListing, "", 10, 156, 490, 70);
            StoreRuntimeLabel = AddCaption(StoreListing, "Runtime:", 0);
            StoreRuntime = AddValue(StoreListing, 0);
            StoreAgeLabel = AddCaption(StoreListing, "Age Group:", 1);
            StoreAge = AddValue(StoreListing, 1);
            StoreSubjectLabel = AddCaption(StoreListing, "Subject:", 2);
            StoreSubject = AddValue(StoreListing, 2);
            StoreCategoryLabel = AddCaption(StoreListing, "Category:", 3);
            StoreCategory = AddValue(StoreListing, 3);
            StoreSubcategoryLabel = AddCaption(StoreListing, "Subcategory:", 4);
            StoreSubcategory = AddValue(StoreListing, 4);
            StoreNGSSLabel = AddCaption(StoreListing, "NGSS:", 5);
            StoreNGSS = AddValue(StoreListing, 5);
            StoreLessonLabel = AddCaption(StoreListing, "Lesson Plan:", 6);
            StoreLesson = AddLink(StoreListing, "Open lesson plan", 125, RowY(6), 375, StoreLesson_LinkClicked);
            StoreAssessmentLabel = AddCaption(StoreListing, "Assessment:", 7);
            StoreAssessment = AddLink(StoreListing, "Open assessment", 125, RowY(7), 375, LibAssessments_LinkClicked);
            StorePlatformLabel = AddCaption(StoreListing, "Platform:", 8);
            StoreComboBox = AddCombo(StoreListing, 8, StoreComboBox_SelectedIndexChanged);
            StoreStatusLabel = AddCaption(StoreListing, "Status:", 9);
            StoreStatus = AddValue(StoreListing, 9);
            StoreMachineLabel = AddCaption(StoreListing, "Installed On:", 10);
            StoreMachineCount = AddLink(StoreListing, "", 125, RowY(10), 375, StoreMachineCount_LinkClicked);
            StoreSizeLabel = AddCaption(StoreListing, "Size:", 11);
            StoreSize = AddValue(StoreListing, 11);
            // 
            // LibraryPage: the store page's twin
            // 
            LibPlatformLink = AddLink(LibraryPage, "", 10, 5, 460, StorePlatformLink_LinkClicked);
            LibraryBox = AddList(LibraryPage, 10, 30, 460, 560, "Name", "Subject", "Category", "Age Group");
            LibraryBox.ColumnClick += LibraryBox_ColumnClick;
            LibraryBox.SelectedIndexChanged += LibraryBox_SelectedIndexChanged;
            LibListing = AddPanel(LibraryPage, 480, 30, 510, 560);
            LibListing.Visible = false;
            LibHeader = AddLabel(LibListing, "", 10, 5, 490, 28);
            LibHeader.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            LibPicture = AddPicture(LibListing, Properties.Resources.Loading, 10, 38, 200, 112);
            LibAction1 = AddAction(LibListing, 230, 38, Action1_Click, Action1_MouseEnter, Action1_MouseLeave);
            LibAction2 = AddAction(LibListing, 370, 38, Action2_Click, null, null);
            LibAction3 = AddAction(LibListing, 230, 76, Action3_Click, Action3_MouseEnter, Action3_MouseLeave);
            LibAction4 = AddAction(LibListing, 370, 76, Action4_Click, null, null);
            LibComplete = AddCheck(LibListing, 230, 120, LibComplete_CheckedChanged);
            LibAddUnit = AddLink(LibListing, "Add to lesson plan", 370, 122, 130, LibAddUnit_LinkClicked);
            LibDescription = AddLabel(LibListing, "", 10, 156, 490, 70);
            LibRuntimeLabel = AddCaption(LibListing, "Runtime:", 0);
            LibRuntime = AddValue(LibListing, 0);
            LibAgeLabel = AddCaption(LibListing, "Age Group:", 1);
            LibAge = AddValue(LibListing, 1);
            LibSubjectLabel = AddCaption(LibListing, "Subject:", 2);
            LibSubject = AddValue(LibListing, 2);
            LibCategoryLabel = AddCaption(LibListing, "Category:", 3);
            LibCategory = AddValue(LibListing, 3);
            LibSubcategoryLabel = AddCaption(LibListing, "Subcategory:", 4);
            LibSubcategory = AddValue(LibListing, 4);
            LibNGSSLabel = AddCaption(LibListing, "NGSS:", 5);
            LibNGSS = AddValue(LibListing, 5);
            LibLessonLabel = AddCaption(LibListing, "Lesson Plan:", 6);
            LibLesson = AddLink(LibListing, "Open lesson plan", 125, RowY(6), 375, StoreLesson_LinkClicked);
            LibAssessmentLabel = AddCaption(LibListing, "Assessment:", 7);
            LibAssessments = AddLink(LibListing, "Open assessment", 125, RowY(7), 375, LibAssessments_LinkClicked);
            LibPlatformLabel = AddCaption(LibListing, "Platform:", 8);
            LibComboBox = AddCombo(LibListing, 8, LibComboBox_SelectedIndexChanged);
            LibStatusLabel = AddCaption(LibListing, "Status:", 9);
            LibStatus = AddValue(LibListing, 9);
            LibMachineLabel = AddCaption(LibListing, "Installed On:", 10);
            LibMachineCount = AddLink(LibListing, "", 125, RowY(10), 375, StoreMachineCount_LinkClicked);
            LibSizeLabel = AddCaption(LibListing, "Size:", 11);
            LibSize = AddValue(LibListing, 11);
            // 
            // DevicePage: refresh, device list, the selected device (hidden until one is selected)
            // 
            Refresh = AddPicture(DevicePage, Properties.Resources.Refresh, 10, 5, 128, 32);
            Refresh.Cursor = Cursors.Hand;
            Refresh.Click += Refresh_Click;
            Refresh.MouseLeave += Refresh_MouseLeave;
            deviceBox = AddList(DevicePage, 10, 42, 400, 548, "Name", "Device", "Status");
            deviceBox.ColumnClick += deviceBox_ColumnClick;
            deviceBox.SelectedIndexChanged += deviceBox_SelectedIndexChanged;
            LargeLogo = AddPicture(DevicePage, Properties.Resources.VALVIVELIcon, 420, 10, 64, 64);
            LargeLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            deviceHeader = AddLabel(DevicePage, "", 495, 8, 495, 26);
            deviceHeader.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            BrandName = AddLabel(DevicePage, "", 495, 36, 495, 20);
            AuthorizationLink = AddLink(DevicePage, "", 495, 58, 495, AuthorizationLink_LinkClicked);
            Divider1 = AddPicture(DevicePage, null, 420, 86, 570, 2);
            Divider1.BackColor = Color.SteelBlue;
            UnitListHeader = AddLabel(DevicePage, "Units on this device", 420, 94, 570, 22);
            UnitListHeader.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
            Divider2 = AddPicture(DevicePage, null, 420, 120, 570, 2);
            Divider2.BackColor = Color.SteelBlue;
            deviceUnitList = AddLabel(DevicePage, "", 420, 128, 570, 200);
            TotalUnits = AddLabel(DevicePage, "", 420, 332, 570, 20);
            DevicePageTable = AddTable(DevicePage, 420, 356, 300, 34, 3, 1);
            PrevPage = AddPicture(null, Properties.Resources.LeftArrow, 0, 0, 22, 22);
            PrevPage.Anchor = AnchorStyles.Right;
            PrevPage.Cursor = Cursors.Hand;
            PrevPage.Click += PrevPage_Click;
            PrevPage.MouseEnter += PrevPage_MouseEnter;
            PrevPage.MouseLeave += PrevPage_MouseLeave;
            PageNum = AddLabel(null, "", 0, 0, 120, 20);
            PageNum.Anchor = AnchorStyles.None;
            PageNum.TextAlign = ContentAlignment.MiddleCenter;
            NextPage = AddPicture(null, Properties.Resources.RightArrow, 0, 0, 22, 22);
            NextPage.Anchor = AnchorStyles.Left;
            NextPage.Cursor = Cursors.Hand;
            NextPage.Click += NextPage_Click;
            NextPage.MouseEnter += NextPage_MouseEnter;
            NextPage.MouseLeave += NextPage_MouseLeave;
            DevicePageTable.Controls.Add(PrevPage, 0, 0);
            DevicePageTable.Controls.Add(PageNum, 1, 0);
            DevicePageTable.Controls.Add(NextPage, 2, 0);
            SecurityTable = AddTable(DevicePage, 420, 400, 570, 105, 3, 3);
            FacebookStatus = AddLabel(null, "Status: ???", 0, 0, 180, 20);
            OculusBrowserStatus = AddLabel(null, "Status: ???", 0, 0, 180, 20);
            OculusStoreStatus = AddLabel(null, "Status: ???", 0, 0, 180, 20);
            FacebookStatus.Anchor = OculusBrowserStatus.Anchor = OculusStoreStatus.Anchor = AnchorStyles.Left;
            FacebookOn = AddButton("Facebook: On", FacebookOn_Click);
            FacebookOff = AddButton("Facebook: Off", FacebookOff_Click);
            OculusWebOn = AddButton("Oculus Browser: On", OculusWebOn_Click);
            OculusWebOff = AddButton("Oculus Browser: Off", OculusWebOff_Click);
            OculusStoreOn = AddButton("Oculus Store: On", OculusStoreOn_Click);
            OculusStoreOff = AddButton("Oculus Store: Off", OculusStoreOff_Click);
            SecurityTable.Controls.Add(FacebookStatus, 0, 0);
            SecurityTable.Controls.Add(FacebookOn, 1, 0);
            SecurityTable.Controls.Add(FacebookOff, 2, 0);
            SecurityTable.Controls.Add(OculusBrowserStatus, 0, 1);
            SecurityTable.Controls.Add(OculusWebOn, 1, 1);
            SecurityTable.Controls.Add(OculusWebOff, 2, 1);
            SecurityTable.Controls.Add(OculusStoreStatus, 0, 2);
            SecurityTable.Controls.Add(OculusStoreOn, 1, 2);
            SecurityTable.Controls.Add(OculusStoreOff, 2, 2);
            foreach (Control c in new Control[] { LargeLogo, deviceHeader, BrandName, AuthorizationLink, Divider1, UnitListHeader, Divider2, deviceUnitList, TotalUnits, DevicePageTable, SecurityTable })
                c.Visible = false;
            // 
            // ProcessPage: the queue (row 0 is the running job), the selected job, the running job's progress
            // 
            ProcessBox = AddList(ProcessPage, 10, 10, 500, 420, "Unit", "Process", "Platform");
            ProcessBox.SelectedIndexChanged += ProcessBox_SelectedIndexChanged;
            TitleLabel = AddLabel(ProcessPage, "", 530, 10, 460, 26);
            TitleLabel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            ProcessLabel = AddLabel(ProcessPage, "", 530, 40, 460, 20);
            ProcessPlatformLabel = AddLabel(ProcessPage, "", 530, 62, 460, 20);
            TopLabel = AddLink(ProcessPage, "Move to top", 530, 92, 200, TopLabel_LinkClicked);
            BottomLabel = AddLink(ProcessPage, "Move to bottom", 530, 116, 200, BottomLabel_LinkClicked);
            RemoveLabel = AddLink(ProcessPage, "Remove", 530, 140, 200, RemoveLabel_LinkClicked);
            BackgroundText = AddLabel(ProcessPage, "No processes running", 10, 440, 980, 22);
            progressBar = new ProgressBar();
            progressBar.Location = new Point(10, 470);
            progressBar.Size = new Size(500, 24);
            ProcessPage.Controls.Add(progressBar);
            ProgressText = AddLabel(ProcessPage, "", 520, 474, 60, 20);
            AbortButton = AddPicture(ProcessPage, Properties.Resources.Abort, 590, 466, 128, 32);
            AbortButton.Cursor = Cursors.Hand;
            AbortButton.Click += AbortButton_Click;
            AbortButton.MouseEnter += AbortButton_MouseEnter;
            AbortButton.MouseLeave += AbortButton_MouseLeave;
            foreach (Control c in new Control[] { TitleLabel, ProcessLabel, ProcessPlatformLabel, TopLabel, BottomLabel, RemoveLabel, progressBar, ProgressText, AbortButton })
                c.Visible = false;
            // 
            // backgroundWorker2 (unit images) and UnitThreadWorker (the process queue)
            // 
            backgroundWorker2 = new BackgroundWorker();
            backgroundWorker2.DoWork += backgroundWorker2_DoWork;
            UnitThreadWorker = new BackgroundWorker();
            UnitThreadWorker.DoWork += UnitThreadWorker_DoWork;
            UnitThreadWorker.RunWorkerCompleted += UnitThreadWorker_RunWorkerCompleted;
            // 
            // MainMenu
            // 
            BackColor = PageColor;
            ClientSize = new Size(1000, 640);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "MainMenu";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "VALVIVEL.Direct";
            ResumeLayout(false);
        }

        private Label AddTab(string text, int x, System.EventHandler click, System.EventHandler enter, System.EventHandler leave)
        {
            Label tab = AddLabel(this, text, x, 10, 95, 22);
            tab.Font = new Font("Microsoft Sans Serif", 9F);
            tab.Cursor = Cursors.Hand;
            tab.Click += click;
            tab.MouseEnter += enter;
            tab.MouseLeave += leave;
            return tab;
        }

        private static Panel AddPanel(Control parent, int x, int y, int w, int h)
        {
            Panel panel = new Panel();
            panel.Location = new Point(x, y);
            panel.Size = new Size(w, h);
            panel.BackColor = PageColor;
            parent.Controls.Add(panel);
            return panel;
        }

        private static Label AddLabel(Control parent, string text, int x, int y, int w, int h)
        {
            Label label = new Label();
            label.AutoEllipsis = true;
            label.BackColor = Color.Transparent;
            label.ForeColor = Color.White;
            label.Location = new Point(x, y);
            label.Size = new Size(w, h);
            label.Text = text;
            if (parent != null) parent.Controls.Add(label);
            return label;
        }

        private static LinkLabel AddLink(Control parent, string text, int x, int y, int w, LinkLabelLinkClickedEventHandler click)
        {
            LinkLabel link = new LinkLabel();
            link.ActiveLinkColor = Color.White;
            link.BackColor = Color.Transparent;
            link.ForeColor = Color.White;
            link.LinkColor = Color.LightSkyBlue;
            link.Location = new Point(x, y);
            link.Size = new Size(w, 20);
            link.Text = text;
            link.LinkClicked += click;
            parent.Controls.Add(link);
            return link;
        }

        private static int RowY(int row)
        {
            return 232 + row * 24;
        }

        private static Label AddCaption(Control parent, string text, int row)
        {
            Label caption = AddLabel(parent, text, 10, RowY(row), 110, 20);
            caption.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            return caption;
        }

        private static Label AddValue(Control parent, int row)
        {
            return AddLabel(parent, "", 125, RowY(row), 375, 20);
        }

        private static ComboBox AddCombo(Control parent, int row, System.EventHandler changed)
        {
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Location = new Point(125, RowY(row) - 3);
            combo.Size = new Size(200, 21);
            combo.SelectedIndexChanged += changed;
            parent.Controls.Add(combo);
            return combo;
        }

        private static PictureBox AddPicture(Control parent, Image image, int x, int y, int w, int h)
        {
            PictureBox picture = new PictureBox();
            picture.BackColor = PageColor;
            picture.Image = image;
            picture.Location = new Point(x, y);
            picture.Size = new Size(w, h);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.TabStop = false;
            if (parent != null) parent.Controls.Add(picture);
            return picture;
        }

        /// <summary>
        /// An action button of a listing; its image is set by MM_StoreManager.SetEnabledButtons.
        /// </summary>
        private static PictureBox AddAction(Control parent, int x, int y, System.EventHandler click, System.EventHandler enter, System.EventHandler leave)
        {
            PictureBox action = AddPicture(parent, null, x, y, 128, 32);
            action.Cursor = Cursors.Hand;
            action.Click += click;
            if (enter != null) action.MouseEnter += enter;
            if (leave != null) action.MouseLeave += leave;
            return action;
        }

        private static CheckBox AddCheck(Control parent, int x, int y, System.EventHandler changed)
        {
            CheckBox check = new CheckBox();
            check.BackColor = Color.Transparent;
            check.ForeColor = Color.White;
            check.Location = new Point(x, y);
            check.Size = new Size(130, 20);
            check.Text = "Complete";
            check.CheckedChanged += changed;
            parent.Controls.Add(check);
            return check;
        }

        private static ListView AddList(Control parent, int x, int y, int w, int h, params string[] columns)
        {
            ListView list = new ListView();
            list.BackColor = BoxColor;
            list.ForeColor = Color.White;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.Location = new Point(x, y);
            list.MultiSelect = false;
            list.Size = new Size(w, h);
            list.View = View.Details;
            foreach (string column in columns)
                list.Columns.Add(column, (w - 4) / columns.Length);
            parent.Controls.Add(list);
            return list;
        }

        private static TableLayoutPanel AddTable(Control parent, int x, int y, int w, int h, int columns, int rows)
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.BackColor = Color.Transparent;
            table.ColumnCount = columns;
            table.RowCount = rows;
            for (int i = 0; i < columns; i++)
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / columns));
            for (int i = 0; i < rows; i++)
                table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / rows));
            table.Location = new Point(x, y);
            table.Size = new Size(w, h);
            parent.Controls.Add(table);
            return table;
        }

        private static Button AddButton(string text, System.EventHandler click)
        {
            Button button = new Button();
            button.BackColor = Color.SteelBlue;
            button.ForeColor = Color.White;
            button.Size = new Size(170, 26);
            button.Text = text;
            button.Click += click;
            return button;
        }
    }
}
