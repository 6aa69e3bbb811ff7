/*
 * Builds its controls in code from the account's type: the constructor casts Account.accInfo to a
 * teacher or a student, and InitializeComponent creates only that role's lists. SetMainMenu must
 * run before any handler, because the handlers use mainMenu and the data it loads. Each edit
 * handler hides LessonError and asks the plan or teacher object to make the change. On success it
 * refills the affected lists and recolors changed units in both unit lists; on failure it shows
 * LessonError. List rows are kept in model order, so a selected row index is used directly as an
 * index into the matching model list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// Borderless account window behind the user name link: the account's own fields, then for a
    /// teacher the lesson plans, the opened plan's units and students, and the teacher's students;
    /// for a student the teachers and the lessons with their progress. Same title bar as
    /// AddUnitToLessonPlan, which was made from this form; it also gets both unit lists so it can
    /// recolor their rows.
    /// </summary>
    public class UserPanel : Form
    {
        /// <summary>
        /// Null until SetMainMenu runs.
        /// </summary>
        private MainMenu mainMenu;
        /// <summary>
        /// The main menu's own unit lists, passed in so Recolor can find each unit's row in both.
        /// </summary>
        private ListView StoreBox, LibBox;
        /// <summary>
        /// Both come from casting the account. When it is neither type, both stay null and only the
        /// account text and error label are built.
        /// </summary>
        private TeacherInfo teacher;
        private StudentInfo student;
        // The plan opened in the teacher's view, null when none.
        private LessonPlan lesson;
        // The students offered in AvailableStudents, in its order.
        private List<StudentInfo> available = new List<StudentInfo>();

        /// <summary>
        /// The role lists of the other role are never created and stay null.
        /// </summary>
        private Label AccountPanelLabel, AccountLabel, LessonError;
        private TextBox LessonNameBox;
        private ComboBox AvailableStudents;
        private ListView LessonList, UnitList, LessonStudentList, StudentList, TeacherList, StudentLessonList;

        public UserPanel(ListView StoreBox_, ListView LibBox_)
        {
            StoreBox = StoreBox_;
            LibBox = LibBox_;
            teacher = Account.accInfo as TeacherInfo;
            student = Account.accInfo as StudentInfo;
            // Must follow the casts above, because InitializeComponent reads teacher and student
            // to choose which lists to build.
            InitializeComponent();

            AccountInfo acc = Account.accInfo;
            // Built once here and not refreshed while the window is open.
            AccountLabel.Text = "Name: " + acc.FirstName + " " + acc.LastName + " (" + acc.Name + ")"
                + "\nE-mail: " + acc.Email
                + "\nSubscription: " + (acc.IsSubbed ? "subscribed" : "not subscribed") + (acc.Trial ? ", trial" : "") + (acc.Recurring ? ", recurring" : "")
                + "\nExpires: " + acc.ExpirationDate
                + "\nMachines: " + acc.MaxMachines;
        }

        /// <summary>
        /// Loads what was not loaded yet and fills the lists. Plans need mainMenu for their units,
        /// so this runs after Show.
        /// </summary>
        public void SetMainMenu(MainMenu mainMenu_)
        {
            mainMenu = mainMenu_;
            // The title in the menu's first font, as AddUnitToLessonPlan shows it.
            if (mainMenu.pfc.Families.Length >= 1)
                AccountPanelLabel.Font = new Font(mainMenu.pfc.Families[0], AccountPanelLabel.Font.Size);
            // Each load's result is folded in with &=, which still evaluates every call. So one
            // failure shows LessonError at the end while the remaining loads still run.
            bool ok = true;
            if (teacher != null)
            {
                // The students come first, so GetStudentsOnLesson pairs each plan with these same
                // StudentInfo objects.
                if (teacher.students.Count == 0)
                    ok &= teacher.GetStudentList();
                // As in AddUnitToLessonPlan: plans and their units are fetched together, only when
                // the list is empty, so HasUnit has unit data to check.
                if (teacher.lessons.Count == 0)
                {
                    ok &= teacher.GetLessonList();
                    for (int i = 0; i < teacher.lessons.Count; i++)
                        ok &= teacher.lessons[i].GetLessonUnits(mainMenu);
                }
                // The lists are filled even after a failed load and show whatever was loaded.
                Fill(LessonList, teacher.lessons, l => new[] { l.Name });
                Fill(StudentList, teacher.students, s => new[] { FullName(s) });
            }
            else if (student != null)
            {
                if (student.teachers.Count == 0)
                    ok &= student.GetTeacherList();
                if (student.lessons.Count == 0)
                    ok &= student.GetLessonList(mainMenu);
                // One row per teacher, with the names of the lessons shared with that teacher
                // joined by commas.
                Fill(TeacherList, student.teachers, t => new[] { FullName(t), t.Email, String.Join(", ", student.SharedLessons(t).ConvertAll(l => l.Name)) });
                Fill(StudentLessonList, student.lessons, sl => new[] { sl.lesson.Name, FullName(student.FindTeacher(sl.lesson.TeacherID)), student.LessonComplete(sl.lesson) });
            }
            // The rows were colored before the plans were loaded.
            foreach (UnitInfo unit in mainMenu.units)
                Recolor(unit);
            LessonError.Visible = !ok;
        }

        /// <summary>
        /// Concatenating turns a null part into an empty string, and Trim removes the stray space.
        /// Example: "Ann" and "" gives "Ann", and two empty parts fall back to the account name.
        /// </summary>
        private static string FullName(AccountInfo acc)
        {
            string name = (acc.FirstName + " " + acc.LastName).Trim();
            return name != "" ? name : acc.Name;
        }

        /// <summary>
        /// Clears the box, then adds one row per item in list order, so row i always shows
        /// items[i].
        /// </summary>
        private static void Fill<T>(ListView box, List<T> items, Func<T, string[]> row)
        {
            box.Items.Clear();
            foreach (T item in items)
                box.Items.Add(new ListViewItem(row(item)));
        }

        /// <summary>
        /// Gives the first selected index or -1. With MultiSelect off in AddList, at most one row
        /// is selected.
        /// </summary>
        private static int Selected(ListView box)
        {
            return box.SelectedIndices.Count > 0 ? box.SelectedIndices[0] : -1;
        }

        /// <summary>
        /// The unit's store and library rows, colored by its plan membership as AddUnitToLessonPlan
        /// does.
        /// </summary>
        private void Recolor(UnitInfo unit)
        {
            mainMenu.storeManager.SetLviColor(mainMenu.storeManager.FindLviByID(unit, StoreBox), unit);
            mainMenu.libManager.SetLviColor(mainMenu.libManager.FindLviByID(unit, LibBox), unit);
        }

        /// <summary>
        /// The opened plan's units, its students with their progress and the students that can
        /// still be added; all empty with no plan open.
        /// </summary>
        private void ShowLesson()
        {
            // Recomputed on every call, so the combo's indices always match this list.
            available = lesson != null ? teacher.GetAvailableStudents(lesson) : new List<StudentInfo>();
            Fill(UnitList, lesson != null ? lesson.units : new List<UnitInfo>(), u => new[] { u.Name });
            Fill(LessonStudentList, lesson != null ? lesson.students : new List<StudentInfo>(), s => new[] { FullName(s), s.LessonComplete(lesson) });
            AvailableStudents.Items.Clear();
            foreach (StudentInfo s in available)
                AvailableStudents.Items.Add(FullName(s));
        }

        private void LessonList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = Selected(LessonList);
            // Selecting the plan that is already open does nothing, which avoids refilling the
            // lists.
            if (i < 0 || teacher.lessons[i] == lesson)
                return;
            LessonError.Visible = false;
            lesson = teacher.lessons[i];
            // The plan's students are fetched once; their nodes follow the units loaded above.
            if (lesson.students.Count == 0 && !lesson.GetStudentsOnLesson(teacher))
                LessonError.Visible = true;
            ShowLesson();
        }

        private void AddLesson_Click(object sender, EventArgs e)
        {
            LessonError.Visible = false;
            string name = LessonNameBox.Text.Trim();
            if (name == "")
                return;
            // On success the row is appended here rather than refilled through Fill, so the new
            // plan appears at the end of LessonList.
            if (teacher.AddLesson(name))
            {
                LessonList.Items.Add(name);
                LessonNameBox.Clear();
            }
            else
                LessonError.Visible = true;
        }

        private void RemoveLesson_Click(object sender, EventArgs e)
        {
            LessonError.Visible = false;
            int i = Selected(LessonList);
            if (i < 0)
                return;
            // Kept so its units can be recolored once the plan is gone.
            LessonPlan removed = teacher.lessons[i];
            if (teacher.RemoveLesson(i))
            {
                LessonList.Items.RemoveAt(i);
                // Any removal closes the opened plan and empties the three plan lists, even when
                // the removed plan was not the open one.
                lesson = null;
                ShowLesson();
                // Its units may be in no plan now.
                foreach (UnitInfo unit in removed.units)
                    Recolor(unit);
            }
            else
                LessonError.Visible = true;
        }

        /// <summary>
        /// Swaps the selected unit with its neighbour, step -1 up or 1 down.
        /// </summary>
        private void MoveUnit(int step)
        {
            LessonError.Visible = false;
            int i = Selected(UnitList);
            // With no plan open, UnitList is empty and i is -1, so lesson is never dereferenced.
            // Example: with three units, the last one (i = 2) moved down gives 3, which is not
            // below 3, so nothing happens.
            if (i < 0 || i + step < 0 || i + step >= lesson.units.Count)
                return;
            if (lesson.SwapUnitPlacement(lesson.units[i], i, i + step))
            {
                ShowLesson();
                // Fill cleared the selection, so the moved unit is selected again at its new row
                // and repeated clicks keep moving it.
                UnitList.Items[i + step].Selected = true;
            }
            else
                LessonError.Visible = true;
        }

        private void RemoveUnit_Click(object sender, EventArgs e)
        {
            LessonError.Visible = false;
            int i = Selected(UnitList);
            if (i < 0)
                return;
            // Taken before the removal so its rows can be recolored afterwards.
            UnitInfo unit = lesson.units[i];
            if (lesson.RemoveUnit(unit))
            {
                ShowLesson();
                Recolor(unit);
            }
            else
                LessonError.Visible = true;
        }

        private void AddLessonStudent_Click(object sender, EventArgs e)
        {
            LessonError.Visible = false;
            // With no plan open, ShowLesson leaves the combo empty, so nothing is selected here.
            if (AvailableStudents.SelectedIndex < 0)
                return;
            // The combo's index is valid for available because ShowLesson fills both together.
            if (lesson.AddStudentToLesson(available[AvailableStudents.SelectedIndex]))
                ShowLesson();
            else
                LessonError.Visible = true;
        }

        private void RemoveLessonStudent_Click(object sender, EventArgs e)
        {
            LessonError.Visible = false;
            int i = Selected(LessonStudentList);
            if (i < 0)
                return;
            if (lesson.RemoveStudentToLesson(lesson.students[i]))
                ShowLesson();
            else
                LessonError.Visible = true;
        }

        private void RemoveStudent_Click(object sender, EventArgs e)
        {
            LessonError.Visible = false;
            int i = Selected(StudentList);
            if (i < 0)
                return;
            // RemoveStudent drops the local entry even when the service refuses.
            LessonError.Visible = !teacher.RemoveStudent(i);
            // The row goes whatever the result, matching the local entry that is always dropped.
            StudentList.Items.RemoveAt(i);
            // Refreshes the opened plan's lists and the students that can still be added.
            ShowLesson();
        }

        private void UserPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // As in AddUnitToLessonPlan: a caption hit lets Windows drag the borderless form.
            if (e.Button == MouseButtons.Left)
            {
                AddUnitToLessonPlan.ReleaseCapture();
                AddUnitToLessonPlan.SendMessage(Handle, AddUnitToLessonPlan.WM_NCLBUTTONDOWN, AddUnitToLessonPlan.HT_CAPTION, 0);
            }
        }

        /// <summary>
        /// Sets the name and bounds in one step and adds the control to the form, so every control
        /// built through it is on the form at once.
        /// </summary>
        private T Place<T>(T control, string name, int x, int y, int width, int height) where T : Control
        {
            control.Name = name;
            control.Bounds = new Rectangle(x, y, width, height);
            Controls.Add(control);
            return control;
        }

        private Label Header(string text, int x, int y)
        {
            Label label = Place(new Label(), "", x, y, 185, 18);
            label.BackColor = Color.Transparent;
            label.ForeColor = SystemColors.ControlLightLight;
            label.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            label.Text = text;
            return label;
        }

        private Button AddButton(string name, string text, int x, int y, int width, EventHandler click)
        {
            Button button = Place(new Button(), name, x, y, width, 24);
            button.Text = text;
            button.UseVisualStyleBackColor = true;
            button.Click += click;
            return button;
        }

        private ListView AddList(string name, int x, int width, params string[] columns)
        {
            // Every list sits at y 165 and is 290 high, with the width split evenly among the
            // columns. Example: width 385 with three columns gives (385 - 4) / 3 = 127 each.
            ListView box = Place(new ListView(), name, x, 165, width, 290);
            box.View = View.Details;
            box.FullRowSelect = true;
            box.HideSelection = false;
            box.MultiSelect = false;
            foreach (string column in columns)
                box.Columns.Add(column, (width - 4) / columns.Length);
            return box;
        }

        /// <summary>
        /// ClientSize is set before the title bar, whose width of 800 - 6 = 794 is taken from it.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.SteelBlue;
            BackgroundImage = Properties.Resources.Asset_18_2x_Fixed;
            ClientSize = new Size(800, 525);
            FormBorderStyle = FormBorderStyle.None;
            Name = "UserPanel";
            Text = "Account";
            MouseDown += UserPanel_MouseDown;

            // Title bar, as in AddUnitToLessonPlan.
            TableLayoutPanel titleBar = new TableLayoutPanel();
            titleBar.BackColor = Color.Transparent;
            titleBar.ColumnCount = 3;
            titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 27F));
            titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            titleBar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 44F));
            titleBar.RowCount = 1;
            titleBar.Cursor = Cursors.Hand;
            titleBar.Bounds = new Rectangle(3, 0, ClientSize.Width - 6, 24);
            titleBar.MouseDown += UserPanel_MouseDown;
            PictureBox icon = new PictureBox();
            icon.BackgroundImage = Properties.Resources.VALVIVELIcon;
            icon.BackgroundImageLayout = ImageLayout.None;
            icon.Size = new Size(18, 16);
            AccountPanelLabel = new Label();
            AccountPanelLabel.Name = "AccountPanelLabel";
            AccountPanelLabel.Anchor = AnchorStyles.Left;
            AccountPanelLabel.AutoSize = true;
            AccountPanelLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            AccountPanelLabel.ForeColor = SystemColors.ControlLightLight;
            AccountPanelLabel.Text = "ACCOUNT";
            PictureBox ExitButton = new PictureBox();
            ExitButton.Name = "ExitButton";
            ExitButton.Anchor = AnchorStyles.None;
            ExitButton.Image = Properties.Resources.Exit;
            ExitButton.Size = new Size(17, 18);
            ExitButton.Click += (s, e) => Close();
            titleBar.Controls.Add(icon, 0, 0);
            titleBar.Controls.Add(AccountPanelLabel, 1, 0);
            titleBar.Controls.Add(ExitButton, 2, 0);
            Controls.Add(titleBar);

            AccountLabel = Place(new Label(), "AccountLabel", 10, 30, 780, 88);
            AccountLabel.BackColor = Color.Transparent;
            AccountLabel.ForeColor = SystemColors.ControlLightLight;
            AccountLabel.Font = new Font("Microsoft Sans Serif", 9.75F);
            LessonError = Place(new Label(), "LessonError", 10, 120, 780, 20);
            LessonError.BackColor = Color.Transparent;
            LessonError.ForeColor = Color.Yellow;
            LessonError.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
            LessonError.Text = "Something went wrong, please try again.";
            LessonError.Visible = false;

            if (teacher != null)
            {
                Header("LESSON PLANS", 10, 145);
                LessonList = AddList("LessonList", 10, 185, "Plan");
                LessonList.SelectedIndexChanged += LessonList_SelectedIndexChanged;
                LessonNameBox = Place(new TextBox(), "LessonNameBox", 10, 461, 115, 22);
                AddButton("AddLesson", "Add", 130, 460, 65, AddLesson_Click);
                AddButton("RemoveLesson", "Remove", 10, 490, 185, RemoveLesson_Click);

                Header("UNITS", 205, 145);
                UnitList = AddList("UnitList", 205, 185, "Unit");
                AddButton("UnitUp", "Up", 205, 460, 60, (s, e) => MoveUnit(-1));
                AddButton("UnitDown", "Down", 267, 460, 60, (s, e) => MoveUnit(1));
                AddButton("RemoveUnit", "Remove", 330, 460, 60, RemoveUnit_Click);

                Header("STUDENTS ON PLAN", 400, 145);
                LessonStudentList = AddList("LessonStudentList", 400, 185, "Student", "Progress");
                AvailableStudents = Place(new ComboBox(), "AvailableStudents", 400, 461, 115, 22);
                AvailableStudents.DropDownStyle = ComboBoxStyle.DropDownList;
                AddButton("AddLessonStudent", "Add", 520, 460, 65, AddLessonStudent_Click);
                AddButton("RemoveLessonStudent", "Remove", 400, 490, 185, RemoveLessonStudent_Click);

                Header("MY STUDENTS", 595, 145);
                StudentList = AddList("StudentList", 595, 195, "Student");
                AddButton("RemoveStudent", "Remove", 595, 460, 195, RemoveStudent_Click);
            }
            else if (student != null)
            {
                Header("TEACHERS", 10, 145);
                TeacherList = AddList("TeacherList", 10, 385, "Teacher", "E-mail", "Shared lessons");
                Header("LESSONS", 405, 145);
                StudentLessonList = AddList("StudentLessonList", 405, 385, "Lesson", "Teacher", "Progress");
            }
            ResumeLayout(false);
        }
    }
}
