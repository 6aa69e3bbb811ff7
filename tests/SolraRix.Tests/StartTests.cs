/*
 * Checks sign-in at start. App.Start returns a signed-in MainMenu whose store list and user name
 * link are read back through App.Ui. Program.Start returns the refusal text.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SolraRix.Tests
{
    /// <summary>Issue 2: the program starts signed in, with the store's units listed.</summary>
    public class StartTests
    {
        [Fact]
        public void StartsSignedInWithTheStoreListed()
        {
            MainMenu menu = App.Start("teacher", "teacher");
            Assert.IsType<TeacherInfo>(Account.accInfo);
            Assert.Equal(new[] { "Cells", "Solar System", "Water Cycle", "Volcanoes" },
                App.Ui(() => menu.storeManager.unitBox.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
            Assert.Equal("teacher", App.Ui(() => App.Field<Control>(menu, "Username").Text));
        }

        [Fact]
        public void RefusedSignInSaysWhy()
        {
            // A wrong password and an unknown user name give the same message, so the text does
            // not say which of the two failed.
            Assert.Equal("Invalid user name or password", Program.Start("teacher", "wrong"));
            Assert.Equal("Invalid user name or password", Program.Start("nobody", "teacher"));
        }
    }
}
