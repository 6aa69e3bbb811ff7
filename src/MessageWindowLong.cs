using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// MessageWindow for a long message, such as the devices page's authorization help: the text
    /// scrolls, and the OK button or the exit button closes the window.
    /// </summary>
    public class MessageWindowLong : Form
    {
        private TextBox messageBox;
        private Button okButton;

        /// <summary>
        /// Every caller passes false for the flag, and nothing in the code says what true would do,
        /// so it is not used.
        /// </summary>
        public MessageWindowLong(string message, bool unusedFlag)
        {
            MessageWindow.AddTitleBar(this, "MESSAGE");
            messageBox = new TextBox();
            okButton = new Button();

            messageBox.BackColor = Color.SteelBlue;
            messageBox.BorderStyle = BorderStyle.None;
            messageBox.Font = new Font("Microsoft Sans Serif", 9.75F);
            messageBox.ForeColor = SystemColors.ControlLightLight;
            messageBox.Location = new Point(12, 36);
            messageBox.Multiline = true;
            messageBox.Name = "messageBox";
            messageBox.ReadOnly = true;
            messageBox.ScrollBars = ScrollBars.Vertical;
            messageBox.Size = new Size(396, 240);
            // A multi-line TextBox breaks lines only at "\r\n"; the callers write "\n".
            messageBox.Text = message.Replace("\r\n", "\n").Replace("\n", "\r\n");

            okButton.Location = new Point(172, 286);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 24);
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += (s, e) => Close();

            Controls.Add(messageBox);
            Controls.Add(okButton);
            // With the text box first in line it would open with all its text selected.
            ActiveControl = okButton;
            ClientSize = new Size(420, 320);
            Name = "MessageWindowLong";
        }
    }
}
