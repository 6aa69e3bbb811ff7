using System.Drawing;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// Lists where one build is: each of its installations, by machine name or headset serial, with
    /// its status. Callers show the window first and then fill it with GetMachineList.
    /// </summary>
    public class MachineList : Form
    {
        private Label titleLabel;
        private ListView machineBox;

        public MachineList()
        {
            titleLabel = MessageWindow.AddTitleBar(this, "MACHINES");
            machineBox = new ListView();

            machineBox.Columns.Add("Machine", 260);
            machineBox.Columns.Add("Status", 120);
            machineBox.FullRowSelect = true;
            machineBox.Location = new Point(12, 36);
            machineBox.Name = "machineBox";
            machineBox.Size = new Size(396, 272);
            machineBox.View = View.Details;

            Controls.Add(machineBox);
            ClientSize = new Size(420, 320);
            Name = "MachineList";
        }

        /// <summary>
        /// Replaces the list with the build's installations and puts the unit's name in the title.
        /// A null build lists nothing.
        /// </summary>
        public void GetMachineList(UnitInfo unit, Build build)
        {
            titleLabel.Text = unit.Name;
            Text = unit.Name;
            machineBox.Items.Clear();
            if (build == null)
                return;
            foreach (Installation installation in build.installations)
                machineBox.Items.Add(new ListViewItem(new[] { installation.Machine, installation.Status }));
        }
    }
}
