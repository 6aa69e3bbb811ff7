using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// Borderless message box in the style of AddUnitToLessonPlan. A click on the message, the OK
    /// button or the exit button closes it. AddTitleBar gives the other small windows the same
    /// title bar.
    /// </summary>
    public class MessageWindow : Form
    {
        private Label messageLabel;
        private Button okButton;

        /// <summary>
        /// Every caller passes false for the flag, and nothing in the code says what true would do,
        /// so it is not used.
        /// </summary>
        public MessageWindow(string message, bool unusedFlag)
        {
            AddTitleBar(this, "MESSAGE");
            messageLabel = new Label();
            okButton = new Button();

            messageLabel.BackColor = Color.Transparent;
            messageLabel.Font = new Font("Microsoft Sans Serif", 9.75F);
            messageLabel.ForeColor = SystemColors.ControlLightLight;
            messageLabel.Name = "messageLabel";
            messageLabel.Text = message;
            messageLabel.TextAlign = ContentAlignment.TopCenter;
            messageLabel.Click += CloseWindow;

            okButton.Name = "okButton";
            okButton.Size = new Size(75, 24);
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += CloseWindow;

            Controls.Add(messageLabel);
            Controls.Add(okButton);
            // The window grows with the message, which wraps at 336 pixels.
            int textHeight = Math.Max(40, TextRenderer.MeasureText(message, messageLabel.Font, new Size(336, 0), TextFormatFlags.WordBreak).Height);
            messageLabel.Location = new Point(12, 36);
            messageLabel.Size = new Size(336, textHeight);
            okButton.Location = new Point(142, 48 + textHeight);
            ClientSize = new Size(360, 84 + textHeight);
            Name = "MessageWindow";
            Click += CloseWindow;
        }

        private void CloseWindow(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Makes the form borderless with AddUnitToLessonPlan's background and adds its title bar:
        /// the icon, the title and an exit button that closes the form. Dragging the bar moves the
        /// form. Returns the title label.
        /// </summary>
        internal static Label AddTitleBar(Form form, string title)
        {
            TableLayoutPanel bar = new TableLayoutPanel();
            PictureBox icon = new PictureBox();
            Label label = new Label();
            PictureBox exit = new PictureBox();

            icon.BackgroundImage = Properties.Resources.VALVIVELIcon;
            icon.BackgroundImageLayout = ImageLayout.None;
            icon.Size = new Size(18, 16);
            icon.Margin = new Padding(3);

            label.Anchor = AnchorStyles.Left;
            label.AutoSize = true;
            label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label.ForeColor = SystemColors.ControlLightLight;
            label.Name = "TitleLabel";
            label.Text = title;
            label.MouseDown += (s, e) => TitleBar_MouseDown(form, e);

            exit.Anchor = AnchorStyles.None;
            exit.Cursor = Cursors.Hand;
            exit.Image = Properties.Resources.Exit;
            exit.Name = "ExitButton";
            exit.Size = new Size(17, 18);
            exit.Click += (s, e) => form.Close();

            bar.BackColor = Color.Transparent;
            bar.ColumnCount = 3;
            bar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 24F));
            bar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            bar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 44F));
            bar.Controls.Add(icon, 0, 0);
            bar.Controls.Add(label, 1, 0);
            bar.Controls.Add(exit, 2, 0);
            bar.Cursor = Cursors.Hand;
            bar.Dock = DockStyle.Top;
            bar.Height = 24;
            bar.RowCount = 1;
            bar.MouseDown += (s, e) => TitleBar_MouseDown(form, e);

            form.BackColor = Color.SteelBlue;
            form.BackgroundImage = Properties.Resources.Asset_18_2x_Fixed;
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Text = title;
            form.Controls.Add(bar);
            return label;
        }

        /// <summary>
        /// The same drag as AddUnitToLessonPlan.UserPanel_MouseDown: a caption hit sent to the
        /// borderless form lets Windows move it.
        /// </summary>
        private static void TitleBar_MouseDown(Form form, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                AddUnitToLessonPlan.ReleaseCapture();
                AddUnitToLessonPlan.SendMessage(form.Handle, AddUnitToLessonPlan.WM_NCLBUTTONDOWN, AddUnitToLessonPlan.HT_CAPTION, 0);
            }
        }
    }
}
