/*
 * Builds one check box per entry of AccountInfo.allPlatforms and stacks them 28 pixels apart, then
 * places the Save button under the last box and sizes the window to fit. Save replaces the
 * account's platform list with the texts of the ticked boxes. So a platform that is saved on the
 * account but not in allPlatforms gets no box and is dropped on the next save.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// A check box per platform, ticked for the platforms the account shows. Save keeps the ticked
    /// ones in Account.accInfo.platforms and on this machine, then reloads both unit lists.
    /// </summary>
    public class PlatformWindow : Form
    {
        private MainMenu mainMenu;
        private List<CheckBox> platformBoxes = new List<CheckBox>();
        private Button saveButton;

        public PlatformWindow(MainMenu mainMenu_)
        {
            mainMenu = mainMenu_;
            MessageWindow.AddTitleBar(this, "PLATFORMS");

            // Each box's text is the platform name itself, which SaveButton_Click reads back.
            // Example: with three platforms the boxes sit at y 36, 64 and 92.
            for (int i = 0; i < AccountInfo.allPlatforms.Length; i++)
            {
                CheckBox box = new CheckBox();
                box.AutoSize = true;
                box.BackColor = Color.Transparent;
                box.Checked = Account.accInfo.platforms.Contains(AccountInfo.allPlatforms[i]);
                box.Font = new Font("Microsoft Sans Serif", 9.75F);
                box.ForeColor = SystemColors.ControlLightLight;
                box.Location = new Point(24, 36 + i * 28);
                box.Name = "PlatformBox" + i;
                box.Text = AccountInfo.allPlatforms[i];
                platformBoxes.Add(box);
                Controls.Add(box);
            }

            // With three platforms, bottom is 36 + 3 * 28 = 120. The button then sits at y 128 and
            // the client height is 164.
            int bottom = 36 + AccountInfo.allPlatforms.Length * 28;
            saveButton = new Button();
            saveButton.Location = new Point(72, bottom + 8);
            saveButton.Name = "saveButton";
            saveButton.Size = new Size(75, 24);
            saveButton.Text = "Save";
            saveButton.UseVisualStyleBackColor = true;
            saveButton.Click += SaveButton_Click;

            Controls.Add(saveButton);
            ClientSize = new Size(220, bottom + 44);
            Name = "PlatformWindow";
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // The new list follows the order of allPlatforms, not the order of the earlier list.
            List<string> platforms = new List<string>();
            foreach (CheckBox box in platformBoxes)
                if (box.Checked)
                    platforms.Add(box.Text);
            Account.accInfo.platforms = platforms;
            Account.accInfo.SavePlatforms();
            // Runs after the list is saved, so the refreshed display uses the new platforms.
            mainMenu.UpdatePlatformDisplay();
            Close();
        }
    }
}
