/*
 * Drives the account window opened from MainMenu's user name link, using the sample teacher and
 * student accounts. Open invokes the private link handler by reflection and returns the newest
 * UserPanel. The other helpers find controls by name, select list rows and click buttons as a user
 * would. Most changes are checked twice: on the panel's lists, and on the service through
 * ServerTeacher and ServerPlan, which build a fresh TeacherInfo and reload it so the panel's own
 * objects cannot make a check pass. Failed reads the LessonError label, and StoreColor reads how
 * the store list marks plan units.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SolraRix.Tests
{
    /// <summary>
    /// Issue 6: the account window behind the user name, run against the lessons stand-in with
    /// its sample data (teacher Tara Teach with students Sam Student and Alex Learner, plan 1
    /// "Life and Earth" with units Cells and Water Cycle and student Sam, who has Cells complete).
    /// </summary>
    public class UserPanelTests
    {
        /// <summary>Opens the panel through MainMenu's user name link.</summary>
        static UserPanel Open(MainMenu menu)
        {
            // The link field and its handler are both private instance members, so one set of
            // flags serves both lookups.
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            object link = typeof(MainMenu).GetField("Username", Private).GetValue(menu);
            // The handler is called directly with an empty click argument. The panel it opens is
            // then taken from Application.OpenForms, where Last picks the most recently opened
            // one.
            typeof(MainMenu).GetMethod("Username_LinkClicked", Private).Invoke(menu, new[] { link, new LinkLabelLinkClickedEventArgs(null) });
            return Application.OpenForms.OfType<UserPanel>().Last();
        }

        static T Get<T>(Form form, string name) where T : Control
        {
            // Find searches nested containers too, and Single makes a missing or repeated name
            // fail the test.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Each row's cells joined by "|".</summary>
        static string[] Rows(Form form, string list)
        {
            // SubItems includes the first column. A one-column row gives just its text, while a
            // student row with a progress column reads as name|1/2.
            return Get<ListView>(form, list).Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        static void Select(Form form, string list, string text)
        {
            // Single fails when the text is missing or appears in more than one row.
            Get<ListView>(form, list).Items.Cast<ListViewItem>().Single(i => i.Text == text).Selected = true;
        }

        static void Click(Form form, string button)
        {
            // PerformClick raises the button's Click, running the panel's handler as a press
            // would.
            Get<Button>(form, button).PerformClick();
        }

        static bool Failed(Form form)
        {
            // AFailedCallShowsTheError shows the label visible after a refused call and hidden
            // again after the next call that works.
            return Get<Label>(form, "LessonError").Visible;
        }

        static Color StoreColor(MainMenu menu, string unit)
        {
            // ForeColor of the unit's store row. In these tests yellow marks a unit in a plan,
            // light green a unit the student has complete, and white neither.
            return menu.storeManager.unitBox.Items.Cast<ListViewItem>().Single(i => i.Text == unit).ForeColor;
        }

        /// <summary>The teacher as the service holds it now, read through a fresh copy.</summary>
        static TeacherInfo ServerTeacher()
        {
            // The copy is built from the signed-in account and then reloaded from the service, so
            // its lists show the service's state.
            var teacher = new TeacherInfo(Account.accInfo);
            // The loaders return a success flag. Asserting it keeps a failed read from passing as
            // an empty list.
            Assert.True(teacher.GetStudentList());
            Assert.True(teacher.GetLessonList());
            return teacher;
        }

        static LessonPlan ServerPlan(MainMenu menu, TeacherInfo teacher, int id)
        {
            // Single requires the plan id to be present exactly once before its units and students
            // are loaded.
            LessonPlan plan = teacher.lessons.Single(l => l.ID == id);
            Assert.True(plan.GetLessonUnits(menu));
            Assert.True(plan.GetStudentsOnLesson(teacher));
            return plan;
        }

        [Fact]
        public void ShowsTheAccountAsItIsHeld()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            // The panel is opened, read and closed inside one App.Ui call, so only the label text
            // leaves it.
            string text = App.Ui(() => { UserPanel p = Open(menu); string t = Get<Label>(p, "AccountLabel").Text; p.Close(); return t; });
            Assert.Contains("Name: Tara Teach (teacher)", text);
            Assert.Contains("E-mail: teacher@school.example", text);
            Assert.Contains("Subscription: not subscribed", text);
            Assert.Contains("Machines: 3", text);

            // Resetting first makes the account write below start from the sample state. reset:
            // false on the following start keeps that write.
            App.Reset();
            // Subscribed, recurring, five machines and a later expiry. The panel echoes each of
            // these fields.
            App.Service("/__test/account", "username=teacher&IsSubbed=true&MaxMachines=5&ExpirationDate=2031-06-30&Recurring=true");
            menu = App.Start("teacher", "teacher", reset: false);
            text = App.Ui(() => { UserPanel p = Open(menu); string t = Get<Label>(p, "AccountLabel").Text; p.Close(); return t; });
            Assert.Contains("Subscription: subscribed, recurring", text);
            Assert.Contains("Expires: 2031-06-30", text);
            Assert.Contains("Machines: 5", text);
        }

        [Fact]
        public void TeacherCreatesAndDeletesAPlan()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            App.Ui(() =>
            {
                UserPanel panel = Open(menu);
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Life and Earth" }, Rows(panel, "LessonList"));

                // AddLesson takes its name from this box. The new plan appears after the existing
                // one and on the service.
                Get<TextBox>(panel, "LessonNameBox").Text = "Rocks";
                Click(panel, "AddLesson");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Life and Earth", "Rocks" }, Rows(panel, "LessonList"));
                Assert.Contains("Rocks", ServerTeacher().lessons.Select(l => l.Name));

                // RemoveLesson acts on the selected plan, so the new row is selected first.
                Select(panel, "LessonList", "Rocks");
                Click(panel, "RemoveLesson");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Life and Earth" }, Rows(panel, "LessonList"));
                Assert.Equal(new[] { "Life and Earth" }, ServerTeacher().lessons.Select(l => l.Name));
                panel.Close();
            });
        }

        [Fact]
        public void TeacherReordersAndRemovesAPlansUnits()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            App.Ui(() =>
            {
                UserPanel panel = Open(menu);
                // The plan's units are colored once the panel has loaded the plans.
                Assert.Equal(Color.Yellow, StoreColor(menu, "Cells"));
                Assert.Equal(Color.White, StoreColor(menu, "Solar System"));

                Select(panel, "LessonList", "Life and Earth");
                Assert.Equal(new[] { "Cells", "Water Cycle" }, Rows(panel, "UnitList"));

                // Moving Cells down swaps it with Water Cycle, both in the panel and in the unit
                // order the service holds for plan 1.
                Select(panel, "UnitList", "Cells");
                Click(panel, "UnitDown");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Water Cycle", "Cells" }, Rows(panel, "UnitList"));
                Assert.Equal(new[] { "Water Cycle", "Cells" }, ServerPlan(menu, ServerTeacher(), 1).units.Select(u => u.Name));
                // Sam's nodes move with the units, so his complete Cells node stays on Cells.
                LessonPlan plan = ((TeacherInfo)Account.accInfo).lessons.Single(l => l.ID == 1);
                // Nodes read UnitID:Complete in the new order: Water Cycle, id 2 and not done,
                // then Cells, id 0 and done.
                Assert.Equal(new[] { "2:False", "0:True" }, plan.students.Single().GetStudentLesson(plan).nodes.Select(n => n.UnitID + ":" + n.Complete));


                // Cells stays selected after the move, so Up puts it back.
                Click(panel, "UnitUp");
                Assert.Equal(new[] { "Cells", "Water Cycle" }, Rows(panel, "UnitList"));
                Assert.Equal(new[] { "Cells", "Water Cycle" }, ServerPlan(menu, ServerTeacher(), 1).units.Select(u => u.Name));

                // The row is selected again, so the removal does not depend on the selection kept
                // after the moves.
                Select(panel, "UnitList", "Cells");
                Click(panel, "RemoveUnit");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Water Cycle" }, Rows(panel, "UnitList"));
                Assert.Equal(new[] { "Water Cycle" }, ServerPlan(menu, ServerTeacher(), 1).units.Select(u => u.Name));
                // Once Cells leaves the plan its store row turns white, while Water Cycle, still
                // in the plan, stays yellow.
                Assert.Equal(Color.White, StoreColor(menu, "Cells"));
                Assert.Equal(Color.Yellow, StoreColor(menu, "Water Cycle"));
                // Sam's progress follows: his complete Cells node went with the unit.
                Assert.Equal(new[] { "Sam Student|0/1" }, Rows(panel, "LessonStudentList"));
                panel.Close();
            });
        }

        [Fact]
        public void TeacherAddsAndRemovesAPlansStudents()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            App.Ui(() =>
            {
                UserPanel panel = Open(menu);
                Select(panel, "LessonList", "Life and Earth");
                Assert.False(Failed(panel));
                // Progress is complete units over the plan's units: one of two.
                Assert.Equal(new[] { "Sam Student|1/2" }, Rows(panel, "LessonStudentList"));
                ComboBox available = Get<ComboBox>(panel, "AvailableStudents");
                // The combo offers only the teacher's students who are not yet on the plan.
                Assert.Equal(new[] { "Alex Learner" }, available.Items.Cast<string>());

                // After the only entry is added, the combo is empty, and the service lists both
                // user ids in the order they were added.
                available.SelectedIndex = 0;
                Click(panel, "AddLessonStudent");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Sam Student|1/2", "Alex Learner|0/2" }, Rows(panel, "LessonStudentList"));
                Assert.Empty(available.Items);
                Assert.Equal(new[] { "2001", "2002" }, ServerPlan(menu, ServerTeacher(), 1).students.Select(s => s.UserID));

                // Removing the first student puts him back in the combo and leaves only the second
                // id on the service.
                Select(panel, "LessonStudentList", "Sam Student");
                Click(panel, "RemoveLessonStudent");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Alex Learner|0/2" }, Rows(panel, "LessonStudentList"));
                Assert.Equal(new[] { "Sam Student" }, available.Items.Cast<string>());
                Assert.Equal(new[] { "2002" }, ServerPlan(menu, ServerTeacher(), 1).students.Select(s => s.UserID));
                panel.Close();
            });
        }

        [Fact]
        public void TeacherRemovesAStudent()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            App.Ui(() =>
            {
                UserPanel panel = Open(menu);
                // The rows are sorted before the comparison, so the list's own order is not part
                // of this check.
                Assert.Equal(new[] { "Alex Learner", "Sam Student" }, Rows(panel, "StudentList").OrderBy(x => x));
                Select(panel, "LessonList", "Life and Earth");
                // Selecting the plan fills the combo, so the later check can see the removed
                // student leave it.
                Assert.Equal(new[] { "Alex Learner" }, Get<ComboBox>(panel, "AvailableStudents").Items.Cast<string>());

                Select(panel, "StudentList", "Alex Learner");
                Click(panel, "RemoveStudent");
                Assert.False(Failed(panel));
                Assert.Equal(new[] { "Sam Student" }, Rows(panel, "StudentList"));
                // Once the student is gone from the teacher, the plan can no longer offer him.
                Assert.Empty(Get<ComboBox>(panel, "AvailableStudents").Items);
                Assert.Equal(new[] { "2001" }, ServerTeacher().students.Select(s => s.UserID));
                panel.Close();
            });
        }

        [Fact]
        public void AFailedCallShowsTheError()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            App.Ui(() =>
            {
                UserPanel panel = Open(menu);
                // The plan is deleted elsewhere, so this panel's delete is refused.
                Assert.True(ServerTeacher().RemoveLessonSql(1));
                Select(panel, "LessonList", "Life and Earth");
                Click(panel, "RemoveLesson");
                Assert.True(Failed(panel));
                // The refused delete leaves the plan's row in place.
                Assert.Equal(new[] { "Life and Earth" }, Rows(panel, "LessonList"));

                // The next call that works clears it.
                Get<TextBox>(panel, "LessonNameBox").Text = "Rocks";
                Click(panel, "AddLesson");
                Assert.False(Failed(panel));
                panel.Close();
            });
        }

        [Fact]
        public void StudentSeesTeachersAndLessonsWithProgress()
        {
            MainMenu menu = App.Start("student", "student");
            App.Ui(() =>
            {
                UserPanel panel = Open(menu);
                Assert.False(Failed(panel));
                Assert.Contains("Name: Sam Student (student)", Get<Label>(panel, "AccountLabel").Text);
                // A teacher row holds the name, the e-mail and the names of the plans that include
                // this student.
                Assert.Equal(new[] { "Tara Teach|teacher@school.example|Life and Earth" }, Rows(panel, "TeacherList"));
                // A lesson row holds the plan name, its teacher and this student's progress as
                // complete over total units.
                Assert.Equal(new[] { "Life and Earth|Tara Teach|1/2" }, Rows(panel, "StudentLessonList"));
                // The rows follow the loaded lessons: Cells complete, Water Cycle assigned.
                Assert.Equal(Color.LightGreen, StoreColor(menu, "Cells"));
                Assert.Equal(Color.Yellow, StoreColor(menu, "Water Cycle"));
                panel.Close();
            });
        }
    }
}
