/*
 * A borderless WinForms window that adds one unit to, or removes it from, a teacher's lesson
 * plans, shown ten lessons per page. The constructor loads embedded fonts into unmanaged memory,
 * builds the designer controls, gathers the ten on-screen rows into parallel lists and fills the
 * first page. Each Add or Remove click uses curLessonPage to turn its row into an index in
 * teacher.lessons and calls the lesson's add or remove method. On success it updates the row and
 * recolors the unit's items in the two list views through the main menu's managers. Dragging the
 * title bar or the form moves the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SolraRix
{
    public class AddUnitToLessonPlan : Form
    {
        /// <summary>
        /// SendMessage and ReleaseCapture are used together in UserPanel_MouseDown so the window
        /// can be dragged even though it has no border.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// AddFontMemResourceEx registers font bytes with GDI for this process;
        /// RemoveFontMemResourceEx unregisters them, using the handles kept in fontHandles.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, [In] ref uint pcFonts);
        [DllImport("gdi32.dll")]
        private static extern bool RemoveFontMemResourceEx(IntPtr fh);

        /// <summary>
        /// Sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the press as one on a
        /// caption bar, which starts a window move.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        private MainMenu mainMenu;
        private PrivateFontCollection pfc = new PrivateFontCollection();
        // The font blocks and GDI font handles of this window, released when it is disposed.
        private List<IntPtr> fontData = new List<IntPtr>(), fontHandles = new List<IntPtr>();
        private ListView StoreBox, LibBox;
        private TeacherInfo teacher;
        private UnitInfo unit;

        private List<TextBox> textBoxes = new List<TextBox>();
        /// <summary>
        /// One-based page number: page 1 covers lessons 0–9 and page 2 covers lessons 10–19.
        /// </summary>
        private int curLessonPage = 1;
        /// <summary>
        /// These three lists run in parallel: entry i of each is on-screen row i. The constructor
        /// fills them in order 0 to 9.
        /// </summary>
        private List<Label> lessonLabels = new List<Label>();
        private List<Button> lessonEditButtons = new List<Button>(),
                             lessonRemoveButtons = new List<Button>();

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel2;
        private Label AccountPanelLabel;
        private PictureBox ExitButton;
        private PictureBox pictureBox2;
        private Panel LessonPanel;
        private PictureBox LessonError;
        private TableLayoutPanel tableLayoutPanel8;
        private Label LessonHeader;
        private TableLayoutPanel tableLayoutPanel10;
        private Button LessonAdd9;
        private Button LessonAdd8;
        private Button LessonAdd7;
        private Button LessonAdd6;
        private Button LessonAdd5;
        private Button LessonAdd4;
        private Button LessonAdd3;
        private Button LessonAdd2;
        private Button LessonAdd1;
        private Button LessonAdd0;
        private Button LessonRemove9;
        private Button LessonRemove8;
        private Button LessonRemove7;
        private Button LessonRemove6;
        private Button LessonRemove5;
        private Button LessonRemove4;
        private Button LessonRemove3;
        private Button LessonRemove2;
        private Button LessonRemove1;
        private Button LessonRemove0;
        private Label LessonName5;
        private Label LessonName6;
        private Label LessonName4;
        private Label LessonName1;
        private Label LessonName2;
        private Label LessonName3;
        private Label LessonName7;
        private Label LessonName8;
        private Label LessonName9;
        private Label LessonPageLabel;
        private PictureBox LessonLeft;
        private PictureBox LessonRight;
        private Label LessonName0;

        public AddUnitToLessonPlan(UnitInfo unit_, TeacherInfo teacher_, MainMenu menu_, ListView StoreBox_, ListView LibBox_)
        {
            unit = unit_;
            teacher = teacher_;
            mainMenu = menu_;
            StoreBox = StoreBox_;
            LibBox = LibBox_;
            InitCustomLabelFont(Properties.Resources.JosefinSans_Regular);
            InitCustomLabelFont(Properties.Resources.JosefinSans_Light);
            InitCustomLabelFont(Properties.Resources.JosefinSans_SemiBold);
            InitCustomLabelFont(Properties.Resources.OpenSans_Bold);
            InitCustomLabelFont(Properties.Resources.JosefinSans_Bold);
            InitializeComponent();

            // This must run after InitializeComponent, which creates the label and gives it the
            // designer font; only the family is replaced and the size is kept.
            AccountPanelLabel.Font = new Font(pfc.Families[0], AccountPanelLabel.Font.Size);

            lessonLabels.Add(LessonName0);
            lessonLabels.Add(LessonName1);
            lessonLabels.Add(LessonName2);
            lessonLabels.Add(LessonName3);
            lessonLabels.Add(LessonName4);
            lessonLabels.Add(LessonName5);
            lessonLabels.Add(LessonName6);
            lessonLabels.Add(LessonName7);
            lessonLabels.Add(LessonName8);
            lessonLabels.Add(LessonName9);
            lessonEditButtons.Add(LessonAdd0);
            lessonEditButtons.Add(LessonAdd1);
            lessonEditButtons.Add(LessonAdd2);
            lessonEditButtons.Add(LessonAdd3);
            lessonEditButtons.Add(LessonAdd4);
            lessonEditButtons.Add(LessonAdd5);
            lessonEditButtons.Add(LessonAdd6);
            lessonEditButtons.Add(LessonAdd7);
            lessonEditButtons.Add(LessonAdd8);
            lessonEditButtons.Add(LessonAdd9);
            lessonRemoveButtons.Add(LessonRemove0);
            lessonRemoveButtons.Add(LessonRemove1);
            lessonRemoveButtons.Add(LessonRemove2);
            lessonRemoveButtons.Add(LessonRemove3);
            lessonRemoveButtons.Add(LessonRemove4);
            lessonRemoveButtons.Add(LessonRemove5);
            lessonRemoveButtons.Add(LessonRemove6);
            lessonRemoveButtons.Add(LessonRemove7);
            lessonRemoveButtons.Add(LessonRemove8);
            lessonRemoveButtons.Add(LessonRemove9);
            // The row lists must be complete first, because GenerateLessonList loops over
            // lessonLabels.Count and indexes both button lists with the same i.
            InitializeLessonPanel();
        }

        /// <summary>
        /// Lessons are fetched only when the teacher has none cached, followed by each lesson's
        /// units so that HasUnit has data to check. With a null teacher, the rows keep their
        /// designer text. With a null unit, the header stays at its default.
        /// </summary>
        public void InitializeLessonPanel()
        {
            if(teacher != null)
            {
                if (teacher.lessons.Count == 0)
                {
                    teacher.GetLessonList();
                    for (int i = 0; i < teacher.lessons.Count; i++)
                        teacher.lessons[i].GetLessonUnits(mainMenu);
                }
                GenerateLessonList(curLessonPage);
            }
            if(unit != null)
                LessonHeader.Text = "ADDING " + unit.Name;
        }

        /// <summary>
        /// The font bytes are copied to unmanaged memory and the same block is given to both the
        /// PrivateFontCollection and GDI, so it stays allocated until the window is disposed.
        /// </summary>
        public void InitCustomLabelFont(byte[] font)
        {
            var fontLength = font.Length;
            byte[] fontdata = font;
            // The block is owned by fontData and freed only in Dispose, because both the
            // PrivateFontCollection and GDI keep pointing at it.
            IntPtr data = Marshal.AllocCoTaskMem(fontLength);
            Marshal.Copy(fontdata, 0, data, fontLength);
            pfc.AddMemoryFont(data, fontLength);
            fontData.Add(data);
            uint cFonts = 0;
            // cFonts receives the number of fonts GDI added. The returned handle is stored so
            // Dispose can remove it.
            fontHandles.Add(AddFontMemResourceEx(data, (uint)fontdata.Length, IntPtr.Zero, ref cFonts));
        }
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This handler is wired to the form's MouseDown and to the title panel's MouseDown and
        /// MouseClick. Mouse capture is released first so that Windows can take over the drag
        /// started by the caption message.
        /// </summary>
        private void UserPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// Example: with 23 lessons on page 3, listCount is 23 - 20 = 3. Rows 0–2 show lessons
        /// 20–22 and rows 3–9 are hidden, and pageCount is (23 + 9) / 10 = 3. So the right arrow
        /// hides, the left arrow shows, and the label reads "Page 3 of 3". A row shows Add when the
        /// lesson lacks the unit and Remove when it has it, never both.
        /// </summary>
        public void GenerateLessonList(int page)
        {
            // On earlier pages this exceeds 10, but the loop stops at the row count. With zero
            // lessons it is 0, so every row is hidden.
            int listCount = teacher.lessons.Count - ((page - 1) * 10);
            for (int i = 0; i < lessonLabels.Count; i++)
            {
                if (i < listCount)
                {
                    bool inLesson = teacher.lessons[(page - 1) * 10 + i].HasUnit(unit);
                    lessonLabels[i].Visible = true;
                    lessonLabels[i].Text = teacher.lessons[(page - 1) * 10 + i].Name;
                    lessonEditButtons[i].Visible = !inLesson;
                    lessonRemoveButtons[i].Visible = inLesson;
                }
                else
                {
                    lessonLabels[i].Visible = false;
                    lessonEditButtons[i].Visible = false;
                    lessonRemoveButtons[i].Visible = false;
                }
            }
            // This is ceiling division with a floor of 1, so an empty list still reads "Page 1 of
            // 1".
            int pageCount = Math.Max(1, (teacher.lessons.Count + 9) / 10);
            LessonLeft.Visible = page > 1;
            LessonRight.Visible = page < pageCount;
            LessonPageLabel.Text = "Page " + page + " of " + pageCount;
        }

        /// <summary>
        /// This takes an absolute index into teacher.lessons, already computed by the caller,
        /// unlike AddUnitToLesson, which takes a row number. On success the whole page is redrawn;
        /// on failure the error image is shown.
        /// </summary>
        private void RemoveLesson(int i)
        {
            // Hidden first so that an error from an earlier click does not stay visible after this
            // one succeeds.
            LessonError.Visible = false;
            if (teacher.lessons[i].RemoveUnit(unit))
            {
                GenerateLessonList(curLessonPage);
                // The unit's item in the store box and in the library box is looked up and
                // recolored, so that both lists reflect the changed lesson membership.
                mainMenu.storeManager.SetLviColor(mainMenu.storeManager.FindLviByID(this.unit, this.StoreBox), this.unit);
                mainMenu.libManager.SetLviColor(mainMenu.libManager.FindLviByID(this.unit, this.LibBox), this.unit);
            }
            else
                LessonError.Visible = true;
        }

        /// <summary>
        /// Row r on page p maps to lesson (p - 1) * 10 + r; for example, row 4 on page 2 is lesson
        /// 14.
        /// </summary>
        private void LessonRemove0_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10);
        }

        private void LessonRemove1_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 1);
        }

        private void LessonRemove2_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 2);
        }

        private void LessonRemove3_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 3);
        }

        private void LessonRemove4_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 4);
        }

        private void LessonRemove5_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 5);
        }

        private void LessonRemove6_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 6);
        }
        private void LessonRemove7_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 7);
        }

        private void LessonRemove8_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 8);
        }

        private void LessonRemove9_Click(object sender, EventArgs e)
        {
            RemoveLesson((curLessonPage - 1) * 10 + 9);
        }

        /// <summary>
        /// The arrows are visible only when a further page exists in that direction, so clicking
        /// them keeps curLessonPage between 1 and the page count.
        /// </summary>
        private void LessonRight_Click(object sender, EventArgs e)
        {
            curLessonPage++;
            GenerateLessonList(curLessonPage);
        }

        private void LessonLeft_Click(object sender, EventArgs e)
        {
            curLessonPage--;
            GenerateLessonList(curLessonPage);
        }

        /// <summary>
        /// This takes a row number from 0 to 9 and computes the absolute lesson index itself. On
        /// success it shows a confirmation, flips only this row's buttons instead of rebuilding the
        /// page, and recolors the unit's list view items.
        /// </summary>
        private void AddUnitToLesson(int i)
        {
            LessonError.Visible = false;
            LessonPlan lesson = teacher.lessons[(curLessonPage - 1) * 10 + i];
            if (lesson.AddUnitToLesson(unit))
            {
                (new MessageWindow("Added unit '" + unit.Name + "' to lesson '" + lesson.Name + "'", false)).Show();
                lessonEditButtons[i].Visible = false;
                lessonRemoveButtons[i].Visible = true;
                mainMenu.storeManager.SetLviColor(mainMenu.storeManager.FindLviByID(this.unit, this.StoreBox), this.unit);
                mainMenu.libManager.SetLviColor(mainMenu.libManager.FindLviByID(this.unit, this.LibBox), this.unit);
            }
                
            else
                LessonError.Visible = true;
        }

        private void LessonAdd0_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(0);
        }

        private void LessonAdd1_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(1);
        }

        private void LessonAdd2_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(2);
        }

        private void LessonAdd3_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(3);
        }

        private void LessonAdd4_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(4);
        }

        private void LessonAdd5_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(5);
        }

        private void LessonAdd6_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(6);
        }

        private void LessonAdd7_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(7);
        }

        private void LessonAdd8_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(8);
        }

        private void LessonAdd9_Click(object sender, EventArgs e)
        {
            AddUnitToLesson(9);
        }

        /// <summary>
        /// Order matters here: controls and the font collection are disposed, then the GDI font
        /// handles are removed, and only then are the unmanaged blocks freed, because the
        /// collection and GDI both referenced those blocks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
            if (disposing)
            {
                pfc.Dispose();
                fontHandles.ForEach(handle => RemoveFontMemResourceEx(handle));
                fontData.ForEach(Marshal.FreeCoTaskMem);
            }
        }

        /// <summary>
        /// Builds a title bar table holding an icon, a caption label and an exit image, above a
        /// panel holding an error image and a grid of 11 rows. Rows 0–9 hold a name label in column
        /// 0, Add in column 1 and Remove in column 2. Row 10 holds the left arrow, the page label
        /// and the right arrow.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddUnitToLessonPlan));
            tableLayoutPanel2 = new TableLayoutPanel();
            ExitButton = new PictureBox();
            AccountPanelLabel = new Label();
            pictureBox2 = new PictureBox();
            LessonPanel = new Panel();
            LessonError = new PictureBox();
            tableLayoutPanel8 = new TableLayoutPanel();
            LessonHeader = new Label();
            tableLayoutPanel10 = new TableLayoutPanel();
            LessonAdd9 = new Button();
            LessonAdd8 = new Button();
            LessonAdd7 = new Button();
            LessonAdd6 = new Button();
            LessonAdd5 = new Button();
            LessonAdd4 = new Button();
            LessonAdd3 = new Button();
            LessonAdd2 = new Button();
            LessonAdd1 = new Button();
            LessonAdd0 = new Button();
            LessonRemove9 = new Button();
            LessonRemove8 = new Button();
            LessonRemove7 = new Button();
            LessonRemove6 = new Button();
            LessonRemove5 = new Button();
            LessonRemove4 = new Button();
            LessonRemove3 = new Button();
            LessonRemove2 = new Button();
            LessonRemove1 = new Button();
            LessonRemove0 = new Button();
            LessonName5 = new Label();
            LessonName6 = new Label();
            LessonName4 = new Label();
            LessonName1 = new Label();
            LessonName2 = new Label();
            LessonName3 = new Label();
            LessonName7 = new Label();
            LessonName8 = new Label();
            LessonName9 = new Label();
            LessonPageLabel = new Label();
            LessonLeft = new PictureBox();
            LessonRight = new PictureBox();
            LessonName0 = new Label();
            tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)ExitButton).BeginInit();
            ((ISupportInitialize)pictureBox2).BeginInit();
            LessonPanel.SuspendLayout();
            ((ISupportInitialize)LessonError).BeginInit();
            tableLayoutPanel8.SuspendLayout();
            tableLayoutPanel10.SuspendLayout();
            ((ISupportInitialize)LessonLeft).BeginInit();
            ((ISupportInitialize)LessonRight).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.BackColor = Color.Transparent;
            tableLayoutPanel2.BackgroundImageLayout = ImageLayout.None;
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 6.2953997F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 93.7046F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 44F));
            tableLayoutPanel2.Controls.Add(ExitButton, 2, 0);
            tableLayoutPanel2.Controls.Add(AccountPanelLabel, 1, 0);
            tableLayoutPanel2.Controls.Add(pictureBox2, 0, 0);
            tableLayoutPanel2.Cursor = Cursors.Hand;
            tableLayoutPanel2.Location = new Point(3, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            tableLayoutPanel2.Size = new Size(437, 24);
            tableLayoutPanel2.TabIndex = 0;
            tableLayoutPanel2.MouseClick += UserPanel_MouseDown;
            tableLayoutPanel2.MouseDown += UserPanel_MouseDown;
            // 
            // ExitButton
            // 
            ExitButton.Anchor = AnchorStyles.None;
            ExitButton.Image = Properties.Resources.Exit;
            ExitButton.Location = new Point(406, 3);
            ExitButton.Name = "ExitButton";
            ExitButton.Size = new Size(17, 18);
            ExitButton.TabIndex = 1;
            ExitButton.TabStop = false;
            ExitButton.Click += pictureBox1_Click;
            // 
            // AccountPanelLabel
            // 
            AccountPanelLabel.Anchor = AnchorStyles.Left;
            AccountPanelLabel.AutoSize = true;
            AccountPanelLabel.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, 0);
            AccountPanelLabel.ForeColor = SystemColors.ControlLightLight;
            AccountPanelLabel.Location = new Point(27, 5);
            AccountPanelLabel.Name = "AccountPanelLabel";
            AccountPanelLabel.Size = new Size(141, 13);
            AccountPanelLabel.TabIndex = 0;
            AccountPanelLabel.Text = "ADD UNIT TO LESSON";
            AccountPanelLabel.TextAlign = ContentAlignment.TopCenter;
            // 
            // pictureBox2
            // 
            pictureBox2.BackgroundImage = Properties.Resources.VALVIVELIcon;
            pictureBox2.BackgroundImageLayout = ImageLayout.None;
            pictureBox2.Location = new Point(3, 3);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(18, 16);
            pictureBox2.TabIndex = 2;
            pictureBox2.TabStop = false;
            // 
            // LessonPanel
            // 
            LessonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LessonPanel.AutoScroll = true;
            LessonPanel.BackgroundImage = Properties.Resources.UnitBackground;
            LessonPanel.Controls.Add(LessonError);
            LessonPanel.Controls.Add(tableLayoutPanel8);
            LessonPanel.Location = new Point(6, 30);
            LessonPanel.Name = "LessonPanel";
            LessonPanel.Size = new Size(434, 444);
            LessonPanel.TabIndex = 3;
            // 
            // LessonError
            // 
            LessonError.Anchor = AnchorStyles.Top;
            LessonError.BackColor = Color.Transparent;
            LessonError.Image = (Image)resources.GetObject("LessonError.Image");
            LessonError.Location = new Point(21, 7);
            LessonError.Name = "LessonError";
            LessonError.Size = new Size(394, 35);
            LessonError.TabIndex = 10;
            LessonError.TabStop = false;
            LessonError.Visible = false;
            // 
            // tableLayoutPanel8
            // 
            tableLayoutPanel8.BackgroundImage = Properties.Resources.UnitBackground;
            tableLayoutPanel8.ColumnCount = 1;
            tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel8.Controls.Add(LessonHeader, 0, 0);
            tableLayoutPanel8.Controls.Add(tableLayoutPanel10, 0, 1);
            tableLayoutPanel8.Location = new Point(3, 48);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 2;
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Absolute, 363F));
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel8.Size = new Size(431, 393);
            tableLayoutPanel8.TabIndex = 0;
            // 
            // LessonHeader
            // 
            LessonHeader.Anchor = AnchorStyles.None;
            LessonHeader.AutoSize = true;
            LessonHeader.BackColor = Color.Transparent;
            LessonHeader.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            LessonHeader.ForeColor = SystemColors.ControlLightLight;
            LessonHeader.Location = new Point(101, 5);
            LessonHeader.Name = "LessonHeader";
            LessonHeader.Size = new Size(229, 20);
            LessonHeader.TabIndex = 0;
            LessonHeader.Text = "ADDING UNIT TO LESSON";
            // 
            // tableLayoutPanel10
            // 
            tableLayoutPanel10.BackColor = Color.Transparent;
            tableLayoutPanel10.ColumnCount = 3;
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel10.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel10.Controls.Add(LessonAdd9, 1, 9);
            tableLayoutPanel10.Controls.Add(LessonAdd8, 1, 8);
            tableLayoutPanel10.Controls.Add(LessonAdd7, 1, 7);
            tableLayoutPanel10.Controls.Add(LessonAdd6, 1, 6);
            tableLayoutPanel10.Controls.Add(LessonAdd5, 1, 5);
            tableLayoutPanel10.Controls.Add(LessonAdd4, 1, 4);
            tableLayoutPanel10.Controls.Add(LessonAdd3, 1, 3);
            tableLayoutPanel10.Controls.Add(LessonAdd2, 1, 2);
            tableLayoutPanel10.Controls.Add(LessonAdd1, 1, 1);
            tableLayoutPanel10.Controls.Add(LessonAdd0, 1, 0);
            tableLayoutPanel10.Controls.Add(LessonRemove9, 2, 9);
            tableLayoutPanel10.Controls.Add(LessonRemove8, 2, 8);
            tableLayoutPanel10.Controls.Add(LessonRemove7, 2, 7);
            tableLayoutPanel10.Controls.Add(LessonRemove6, 2, 6);
            tableLayoutPanel10.Controls.Add(LessonRemove5, 2, 5);
            tableLayoutPanel10.Controls.Add(LessonRemove4, 2, 4);
            tableLayoutPanel10.Controls.Add(LessonRemove3, 2, 3);
            tableLayoutPanel10.Controls.Add(LessonRemove2, 2, 2);
            tableLayoutPanel10.Controls.Add(LessonRemove1, 2, 1);
            tableLayoutPanel10.Controls.Add(LessonRemove0, 2, 0);
            tableLayoutPanel10.Controls.Add(LessonName5, 0, 5);
            tableLayoutPanel10.Controls.Add(LessonName6, 0, 6);
            tableLayoutPanel10.Controls.Add(LessonName4, 0, 4);
            tableLayoutPanel10.Controls.Add(LessonName1, 0, 1);
            tableLayoutPanel10.Controls.Add(LessonName2, 0, 2);
            tableLayoutPanel10.Controls.Add(LessonName3, 0, 3);
            tableLayoutPanel10.Controls.Add(LessonName7, 0, 7);
            tableLayoutPanel10.Controls.Add(LessonName8, 0, 8);
            tableLayoutPanel10.Controls.Add(LessonName9, 0, 9);
            tableLayoutPanel10.Controls.Add(LessonPageLabel, 1, 10);
            tableLayoutPanel10.Controls.Add(LessonLeft, 0, 10);
            tableLayoutPanel10.Controls.Add(LessonRight, 2, 10);
            tableLayoutPanel10.Controls.Add(LessonName0, 0, 0);
            tableLayoutPanel10.Location = new Point(3, 33);
            tableLayoutPanel10.Name = "tableLayoutPanel10";
            tableLayoutPanel10.RowCount = 11;
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 8.732394F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.295774F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Percent, 9.090908F));
            tableLayoutPanel10.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel10.Size = new Size(425, 355);
            tableLayoutPanel10.TabIndex = 3;
            // 
            // LessonAdd9
            // 
            LessonAdd9.Anchor = AnchorStyles.None;
            LessonAdd9.Location = new Point(174, 293);
            LessonAdd9.Name = "LessonAdd9";
            LessonAdd9.Size = new Size(75, 22);
            LessonAdd9.TabIndex = 53;
            LessonAdd9.Text = "Add";
            LessonAdd9.UseVisualStyleBackColor = true;
            LessonAdd9.Click += LessonAdd9_Click;
            // 
            // LessonAdd8
            // 
            LessonAdd8.Anchor = AnchorStyles.None;
            LessonAdd8.Location = new Point(174, 261);
            LessonAdd8.Name = "LessonAdd8";
            LessonAdd8.Size = new Size(75, 22);
            LessonAdd8.TabIndex = 52;
            LessonAdd8.Text = "Add";
            LessonAdd8.UseVisualStyleBackColor = true;
            LessonAdd8.Click += LessonAdd8_Click;
            // 
            // LessonAdd7
            // 
            LessonAdd7.Anchor = AnchorStyles.None;
            LessonAdd7.Location = new Point(174, 229);
            LessonAdd7.Name = "LessonAdd7";
            LessonAdd7.Size = new Size(75, 22);
            LessonAdd7.TabIndex = 51;
            LessonAdd7.Text = "Add";
            LessonAdd7.UseVisualStyleBackColor = true;
            LessonAdd7.Click += LessonAdd7_Click;
            // 
            // LessonAdd6
            // 
            LessonAdd6.Anchor = AnchorStyles.None;
            LessonAdd6.Location = new Point(174, 197);
            LessonAdd6.Name = "LessonAdd6";
            LessonAdd6.Size = new Size(75, 22);
            LessonAdd6.TabIndex = 50;
            LessonAdd6.Text = "Add";
            LessonAdd6.UseVisualStyleBackColor = true;
            LessonAdd6.Click += LessonAdd6_Click;
            // 
            // LessonAdd5
            // 
            LessonAdd5.Anchor = AnchorStyles.None;
            LessonAdd5.Location = new Point(174, 165);
            LessonAdd5.Name = "LessonAdd5";
            LessonAdd5.Size = new Size(75, 22);
            LessonAdd5.TabIndex = 49;
            LessonAdd5.Text = "Add";
            LessonAdd5.UseVisualStyleBackColor = true;
            LessonAdd5.Click += LessonAdd5_Click;
            // 
            // LessonAdd4
            // 
            LessonAdd4.Anchor = AnchorStyles.None;
            LessonAdd4.Location = new Point(174, 133);
            LessonAdd4.Name = "LessonAdd4";
            LessonAdd4.Size = new Size(75, 22);
            LessonAdd4.TabIndex = 48;
            LessonAdd4.Text = "Add";
            LessonAdd4.UseVisualStyleBackColor = true;
            LessonAdd4.Click += LessonAdd4_Click;
            // 
            // LessonAdd3
            // 
            LessonAdd3.Anchor = AnchorStyles.None;
            LessonAdd3.Location = new Point(174, 101);
            LessonAdd3.Name = "LessonAdd3";
            LessonAdd3.Size = new Size(75, 22);
            LessonAdd3.TabIndex = 47;
            LessonAdd3.Text = "Add";
            LessonAdd3.UseVisualStyleBackColor = true;
            LessonAdd3.Click += LessonAdd3_Click;
            // 
            // LessonAdd2
            // 
            LessonAdd2.Anchor = AnchorStyles.None;
            LessonAdd2.Location = new Point(174, 68);
            LessonAdd2.Name = "LessonAdd2";
            LessonAdd2.Size = new Size(75, 22);
            LessonAdd2.TabIndex = 46;
            LessonAdd2.Text = "Add";
            LessonAdd2.UseVisualStyleBackColor = true;
            LessonAdd2.Click += LessonAdd2_Click;
            // 
            // LessonAdd1
            // 
            LessonAdd1.Anchor = AnchorStyles.None;
            LessonAdd1.Location = new Point(174, 36);
            LessonAdd1.Name = "LessonAdd1";
            LessonAdd1.Size = new Size(75, 22);
            LessonAdd1.TabIndex = 45;
            LessonAdd1.Text = "Add";
            LessonAdd1.UseVisualStyleBackColor = true;
            LessonAdd1.Click += LessonAdd1_Click;
            // 
            // LessonAdd0
            // 
            LessonAdd0.Anchor = AnchorStyles.None;
            LessonAdd0.Location = new Point(174, 5);
            LessonAdd0.Name = "LessonAdd0";
            LessonAdd0.Size = new Size(75, 22);
            LessonAdd0.TabIndex = 44;
            LessonAdd0.Text = "Add";
            LessonAdd0.UseVisualStyleBackColor = true;
            LessonAdd0.Click += LessonAdd0_Click;
            // 
            // LessonRemove9
            // 
            LessonRemove9.Anchor = AnchorStyles.None;
            LessonRemove9.Location = new Point(316, 293);
            LessonRemove9.Name = "LessonRemove9";
            LessonRemove9.Size = new Size(75, 22);
            LessonRemove9.TabIndex = 42;
            LessonRemove9.Text = "Remove";
            LessonRemove9.UseVisualStyleBackColor = true;
            LessonRemove9.Click += LessonRemove9_Click;
            // 
            // LessonRemove8
            // 
            LessonRemove8.Anchor = AnchorStyles.None;
            LessonRemove8.Location = new Point(316, 261);
            LessonRemove8.Name = "LessonRemove8";
            LessonRemove8.Size = new Size(75, 22);
            LessonRemove8.TabIndex = 41;
            LessonRemove8.Text = "Remove";
            LessonRemove8.UseVisualStyleBackColor = true;
            LessonRemove8.Click += LessonRemove8_Click;
            // 
            // LessonRemove7
            // 
            LessonRemove7.Anchor = AnchorStyles.None;
            LessonRemove7.Location = new Point(316, 229);
            LessonRemove7.Name = "LessonRemove7";
            LessonRemove7.Size = new Size(75, 22);
            LessonRemove7.TabIndex = 40;
            LessonRemove7.Text = "Remove";
            LessonRemove7.UseVisualStyleBackColor = true;
            LessonRemove7.Click += LessonRemove7_Click;
            // 
            // LessonRemove6
            // 
            LessonRemove6.Anchor = AnchorStyles.None;
            LessonRemove6.Location = new Point(316, 197);
            LessonRemove6.Name = "LessonRemove6";
            LessonRemove6.Size = new Size(75, 22);
            LessonRemove6.TabIndex = 39;
            LessonRemove6.Text = "Remove";
            LessonRemove6.UseVisualStyleBackColor = true;
            LessonRemove6.Click += LessonRemove6_Click;
            // 
            // LessonRemove5
            // 
            LessonRemove5.Anchor = AnchorStyles.None;
            LessonRemove5.Location = new Point(316, 165);
            LessonRemove5.Name = "LessonRemove5";
            LessonRemove5.Size = new Size(75, 22);
            LessonRemove5.TabIndex = 38;
            LessonRemove5.Text = "Remove";
            LessonRemove5.UseVisualStyleBackColor = true;
            LessonRemove5.Click += LessonRemove5_Click;
            // 
            // LessonRemove4
            // 
            LessonRemove4.Anchor = AnchorStyles.None;
            LessonRemove4.Location = new Point(316, 133);
            LessonRemove4.Name = "LessonRemove4";
            LessonRemove4.Size = new Size(75, 22);
            LessonRemove4.TabIndex = 37;
            LessonRemove4.Text = "Remove";
            LessonRemove4.UseVisualStyleBackColor = true;
            LessonRemove4.Click += LessonRemove4_Click;
            // 
            // LessonRemove3
            // 
            LessonRemove3.Anchor = AnchorStyles.None;
            LessonRemove3.Location = new Point(316, 101);
            LessonRemove3.Name = "LessonRemove3";
            LessonRemove3.Size = new Size(75, 22);
            LessonRemove3.TabIndex = 36;
            LessonRemove3.Text = "Remove";
            LessonRemove3.UseVisualStyleBackColor = true;
            LessonRemove3.Click += LessonRemove3_Click;
            // 
            // LessonRemove2
            // 
            LessonRemove2.Anchor = AnchorStyles.None;
            LessonRemove2.Location = new Point(316, 68);
            LessonRemove2.Name = "LessonRemove2";
            LessonRemove2.Size = new Size(75, 22);
            LessonRemove2.TabIndex = 35;
            LessonRemove2.Text = "Remove";
            LessonRemove2.UseVisualStyleBackColor = true;
            LessonRemove2.Click += LessonRemove2_Click;
            // 
            // LessonRemove1
            // 
            LessonRemove1.Anchor = AnchorStyles.None;
            LessonRemove1.Location = new Point(316, 36);
            LessonRemove1.Name = "LessonRemove1";
            LessonRemove1.Size = new Size(75, 22);
            LessonRemove1.TabIndex = 34;
            LessonRemove1.Text = "Remove";
            LessonRemove1.UseVisualStyleBackColor = true;
            LessonRemove1.Click += LessonRemove1_Click;
            // 
            // LessonRemove0
            // 
            LessonRemove0.Anchor = AnchorStyles.None;
            LessonRemove0.Location = new Point(316, 5);
            LessonRemove0.Name = "LessonRemove0";
            LessonRemove0.Size = new Size(75, 22);
            LessonRemove0.TabIndex = 33;
            LessonRemove0.Text = "Remove";
            LessonRemove0.UseVisualStyleBackColor = true;
            LessonRemove0.Click += LessonRemove0_Click;
            // 
            // LessonName5
            // 
            LessonName5.Anchor = AnchorStyles.Left;
            LessonName5.AutoSize = true;
            LessonName5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName5.ForeColor = SystemColors.ControlLightLight;
            LessonName5.Location = new Point(3, 168);
            LessonName5.Name = "LessonName5";
            LessonName5.Size = new Size(45, 16);
            LessonName5.TabIndex = 14;
            LessonName5.Text = "Name";
            // 
            // LessonName6
            // 
            LessonName6.Anchor = AnchorStyles.Left;
            LessonName6.AutoSize = true;
            LessonName6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName6.ForeColor = SystemColors.ControlLightLight;
            LessonName6.Location = new Point(3, 200);
            LessonName6.Name = "LessonName6";
            LessonName6.Size = new Size(45, 16);
            LessonName6.TabIndex = 15;
            LessonName6.Text = "Name";
            // 
            // LessonName4
            // 
            LessonName4.Anchor = AnchorStyles.Left;
            LessonName4.AutoSize = true;
            LessonName4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName4.ForeColor = SystemColors.ControlLightLight;
            LessonName4.Location = new Point(3, 136);
            LessonName4.Name = "LessonName4";
            LessonName4.Size = new Size(45, 16);
            LessonName4.TabIndex = 13;
            LessonName4.Text = "Name";
            // 
            // LessonName1
            // 
            LessonName1.Anchor = AnchorStyles.Left;
            LessonName1.AutoSize = true;
            LessonName1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName1.ForeColor = SystemColors.ControlLightLight;
            LessonName1.Location = new Point(3, 39);
            LessonName1.Name = "LessonName1";
            LessonName1.Size = new Size(45, 16);
            LessonName1.TabIndex = 10;
            LessonName1.Text = "Name";
            // 
            // LessonName2
            // 
            LessonName2.Anchor = AnchorStyles.Left;
            LessonName2.AutoSize = true;
            LessonName2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName2.ForeColor = SystemColors.ControlLightLight;
            LessonName2.Location = new Point(3, 71);
            LessonName2.Name = "LessonName2";
            LessonName2.Size = new Size(45, 16);
            LessonName2.TabIndex = 11;
            LessonName2.Text = "Name";
            // 
            // LessonName3
            // 
            LessonName3.Anchor = AnchorStyles.Left;
            LessonName3.AutoSize = true;
            LessonName3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName3.ForeColor = SystemColors.ControlLightLight;
            LessonName3.Location = new Point(3, 104);
            LessonName3.Name = "LessonName3";
            LessonName3.Size = new Size(45, 16);
            LessonName3.TabIndex = 12;
            LessonName3.Text = "Name";
            // 
            // LessonName7
            // 
            LessonName7.Anchor = AnchorStyles.Left;
            LessonName7.AutoSize = true;
            LessonName7.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName7.ForeColor = SystemColors.ControlLightLight;
            LessonName7.Location = new Point(3, 232);
            LessonName7.Name = "LessonName7";
            LessonName7.Size = new Size(45, 16);
            LessonName7.TabIndex = 17;
            LessonName7.Text = "Name";
            // 
            // LessonName8
            // 
            LessonName8.Anchor = AnchorStyles.Left;
            LessonName8.AutoSize = true;
            LessonName8.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName8.ForeColor = SystemColors.ControlLightLight;
            LessonName8.Location = new Point(3, 264);
            LessonName8.Name = "LessonName8";
            LessonName8.Size = new Size(45, 16);
            LessonName8.TabIndex = 18;
            LessonName8.Text = "Name";
            // 
            // LessonName9
            // 
            LessonName9.Anchor = AnchorStyles.Left;
            LessonName9.AutoSize = true;
            LessonName9.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonName9.ForeColor = SystemColors.ControlLightLight;
            LessonName9.Location = new Point(3, 296);
            LessonName9.Name = "LessonName9";
            LessonName9.Size = new Size(45, 16);
            LessonName9.TabIndex = 19;
            LessonName9.Text = "Name";
            // 
            // LessonPageLabel
            // 
            LessonPageLabel.Anchor = AnchorStyles.None;
            LessonPageLabel.AutoSize = true;
            LessonPageLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LessonPageLabel.ForeColor = SystemColors.ControlLightLight;
            LessonPageLabel.Location = new Point(174, 329);
            LessonPageLabel.Name = "LessonPageLabel";
            LessonPageLabel.Size = new Size(75, 16);
            LessonPageLabel.TabIndex = 20;
            LessonPageLabel.Text = "Page 1 of 1";
            // 
            // LessonLeft
            // 
            LessonLeft.Anchor = AnchorStyles.Right;
            LessonLeft.Cursor = Cursors.Hand;
            LessonLeft.Image = Properties.Resources.LeftArrow;
            LessonLeft.ImageLocation = "";
            LessonLeft.Location = new Point(116, 326);
            LessonLeft.Name = "LessonLeft";
            LessonLeft.Size = new Size(22, 22);
            LessonLeft.TabIndex = 21;
            LessonLeft.TabStop = false;
            LessonLeft.Click += LessonLeft_Click;
            // 
            // LessonRight
            // 
            LessonRight.Anchor = AnchorStyles.Left;
            LessonRight.Cursor = Cursors.Hand;
            LessonRight.Image = Properties.Resources.RightArrow;
            LessonRight.ImageLocation = "";
            LessonRight.Location = new Point(285, 326);
            LessonRight.Name = "LessonRight";
            LessonRight.Size = new Size(19, 22);
            LessonRight.TabIndex = 22;
            LessonRight.TabStop = false;
            LessonRight.Click += LessonRight_Click;
            // 
            // LessonName0
            // 
            LessonName0.Anchor = AnchorStyles.Left;
            LessonName0.AutoSize = true;
            LessonName0.Font = new Font("Microsoft Sans Serif", 9.75F);
            LessonName0.ForeColor = SystemColors.ControlLightLight;
            LessonName0.Location = new Point(3, 8);
            LessonName0.Name = "LessonName0";
            LessonName0.Size = new Size(45, 16);
            LessonName0.TabIndex = 43;
            LessonName0.Text = "Name";
            // 
            // AddUnitToLessonPlan
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.SteelBlue;
            BackgroundImage = Properties.Resources.Asset_18_2x_Fixed;
            ClientSize = new Size(445, 480);
            Controls.Add(LessonPanel);
            Controls.Add(tableLayoutPanel2);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "AddUnitToLessonPlan";
            Text = "MachineList";
            MouseDown += UserPanel_MouseDown;
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ((ISupportInitialize)ExitButton).EndInit();
            ((ISupportInitialize)pictureBox2).EndInit();
            LessonPanel.ResumeLayout(false);
            ((ISupportInitialize)LessonError).EndInit();
            tableLayoutPanel8.ResumeLayout(false);
            tableLayoutPanel8.PerformLayout();
            tableLayoutPanel10.ResumeLayout(false);
            tableLayoutPanel10.PerformLayout();
            ((ISupportInitialize)LessonLeft).EndInit();
            ((ISupportInitialize)LessonRight).EndInit();
            ResumeLayout(false);
        }
    }
}
