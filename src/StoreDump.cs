/*
 * Lays out a window with a four-column details list on the left and, on the right, a preview
 * picture, a read-only description, category and status rows and four image buttons. The status
 * captions, description and buttons start hidden and the value labels start empty, so other code
 * must fill and show them.
 */
namespace SolraRix
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using SharpAdbClient;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using Microsoft.Extensions.Logging;

    public class StoreDump : Form
    {
        private IContainer components;
        private TableLayoutPanel StorePanel;
        private TableLayoutPanel tableLayoutPanel2;
        private PictureBox pictureBox1;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel5;
        private Label StoreHeader;
        private TableLayoutPanel tableLayoutPanel6;
        private Label StoreSub;
        private Label StoreCategory;
        private Label StoreCategoryLabel;
        private TableLayoutPanel tableLayoutPanel7;
        private Label StoreMachineCount;
        private Label StoreMachineStatus;
        private Label StoreStatusLabel;
        private Label StoreMachineLabel;
        private TextBox StoreDescription;
        private TableLayoutPanel tableLayoutPanel26;
        private PictureBox StoreAction3;
        private PictureBox StoreAction4;
        private PictureBox StoreAction1;
        private PictureBox StoreAction2;
        private ListView StoreBox;
        private ColumnHeader UnitID;
        private ColumnHeader Title;
        private ColumnHeader Platform;
        private ColumnHeader Status;

        //  Constructor
        public StoreDump() => this.InitializeComponent();

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            // Runs in both cases so the base form always releases its own resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on each panel and the form before properties are set and resumed at
        /// the end, so it is computed once rather than after every change.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StoreDump));
            this.StorePanel = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.pictureBox1 = new PictureBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.StoreHeader = new Label();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.StoreSub = new Label();
            this.StoreCategory = new Label();
            this.StoreCategoryLabel = new Label();
            this.tableLayoutPanel7 = new TableLayoutPanel();
            this.StoreMachineCount = new Label();
            this.StoreMachineStatus = new Label();
            this.StoreStatusLabel = new Label();
            this.StoreMachineLabel = new Label();
            this.StoreDescription = new TextBox();
            this.tableLayoutPanel26 = new TableLayoutPanel();
            this.StoreAction3 = new PictureBox();
            this.StoreAction4 = new PictureBox();
            this.StoreAction1 = new PictureBox();
            this.StoreAction2 = new PictureBox();
            this.StoreBox = new ListView();
            this.UnitID = new ColumnHeader();
            this.Title = new ColumnHeader();
            this.Platform = new ColumnHeader();
            this.Status = new ColumnHeader();
            this.StorePanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel26.SuspendLayout();
            ((ISupportInitialize)(this.StoreAction3)).BeginInit();
            ((ISupportInitialize)(this.StoreAction4)).BeginInit();
            ((ISupportInitialize)(this.StoreAction1)).BeginInit();
            ((ISupportInitialize)(this.StoreAction2)).BeginInit();
            this.SuspendLayout();
            // 
            // StorePanel
            // 
            this.StorePanel.Anchor = AnchorStyles.None;
            this.StorePanel.ColumnCount = 2;
            this.StorePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 43.12697F));
            this.StorePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 56.87303F));
            this.StorePanel.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.StorePanel.Controls.Add(this.StoreBox, 0, 0);
            this.StorePanel.Location = new Point(12, 10);
            this.StorePanel.Name = "StorePanel";
            this.StorePanel.RowCount = 1;
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 440F));
            this.StorePanel.Size = new Size(953, 440);
            this.StorePanel.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = AnchorStyles.None;
            this.tableLayoutPanel2.BackgroundImage = Properties.Resources.UnitBackground;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Location = new Point(416, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 57.83133F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 42.16867F));
            this.tableLayoutPanel2.Size = new Size(531, 433);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.None;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Location = new Point(56, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(418, 234);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.Anchor = AnchorStyles.Top;
            this.tableLayoutPanel3.BackColor = Color.Transparent;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70.69672F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 29.30328F));
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel5, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel26, 1, 0);
            this.tableLayoutPanel3.Location = new Point(11, 253);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new Size(509, 170);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel5.Controls.Add(this.StoreHeader, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel6, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel7, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.StoreDescription, 0, 1);
            this.tableLayoutPanel5.Location = new Point(3, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 4;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 25.22523F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 74.77477F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this.tableLayoutPanel5.Size = new Size(353, 157);
            this.tableLayoutPanel5.TabIndex = 2;
            // 
            // StoreHeader
            // 
            this.StoreHeader.AutoSize = true;
            this.StoreHeader.Font = new Font("Josefin Sans SemiBold", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)), true);
            this.StoreHeader.ForeColor = SystemColors.ControlLightLight;
            this.StoreHeader.Location = new Point(3, 0);
            this.StoreHeader.Name = "StoreHeader";
            this.StoreHeader.Size = new Size(0, 25);
            this.StoreHeader.TabIndex = 0;
            this.StoreHeader.UseMnemonic = false;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 3;
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40.84507F));
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 59.15493F));
            this.tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 188F));
            this.tableLayoutPanel6.Controls.Add(this.StoreSub, 2, 0);
            this.tableLayoutPanel6.Controls.Add(this.StoreCategory, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.StoreCategoryLabel, 0, 0);
            this.tableLayoutPanel6.Location = new Point(3, 137);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel6.Size = new Size(347, 16);
            this.tableLayoutPanel6.TabIndex = 3;
            // 
            // StoreSub
            // 
            this.StoreSub.AutoSize = true;
            this.StoreSub.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.StoreSub.ForeColor = SystemColors.ControlLightLight;
            this.StoreSub.Location = new Point(161, 0);
            this.StoreSub.Name = "StoreSub";
            this.StoreSub.Size = new Size(0, 15);
            this.StoreSub.TabIndex = 1;
            // 
            // StoreCategory
            // 
            this.StoreCategory.Anchor = AnchorStyles.Left;
            this.StoreCategory.AutoSize = true;
            this.StoreCategory.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.StoreCategory.ForeColor = SystemColors.ControlLightLight;
            this.StoreCategory.Location = new Point(67, 0);
            this.StoreCategory.Name = "StoreCategory";
            this.StoreCategory.Size = new Size(0, 15);
            this.StoreCategory.TabIndex = 0;
            // 
            // StoreCategoryLabel
            // 
            this.StoreCategoryLabel.AutoSize = true;
            this.StoreCategoryLabel.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.StoreCategoryLabel.ForeColor = SystemColors.ControlLightLight;
            this.StoreCategoryLabel.Location = new Point(3, 0);
            this.StoreCategoryLabel.Name = "StoreCategoryLabel";
            this.StoreCategoryLabel.Size = new Size(52, 15);
            this.StoreCategoryLabel.TabIndex = 2;
            this.StoreCategoryLabel.Text = "Category:";
            this.StoreCategoryLabel.Visible = false;
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 4;
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40.84507F));
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 59.15493F));
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 74F));
            this.tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 114F));
            this.tableLayoutPanel7.Controls.Add(this.StoreMachineCount, 3, 0);
            this.tableLayoutPanel7.Controls.Add(this.StoreMachineStatus, 1, 0);
            this.tableLayoutPanel7.Controls.Add(this.StoreStatusLabel, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.StoreMachineLabel, 2, 0);
            this.tableLayoutPanel7.Font = new Font("Josefin Sans SemiBold", 6F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel7.ForeColor = SystemColors.ControlLightLight;
            this.tableLayoutPanel7.Location = new Point(3, 114);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel7.Size = new Size(347, 17);
            this.tableLayoutPanel7.TabIndex = 5;
            // 
            // StoreMachineCount
            // 
            this.StoreMachineCount.AutoSize = true;
            this.StoreMachineCount.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.StoreMachineCount.Location = new Point(235, 0);
            this.StoreMachineCount.Name = "StoreMachineCount";
            this.StoreMachineCount.Size = new Size(0, 15);
            this.StoreMachineCount.TabIndex = 1;
            // 
            // StoreMachineStatus
            // 
            this.StoreMachineStatus.Anchor = AnchorStyles.Left;
            this.StoreMachineStatus.AutoSize = true;
            this.StoreMachineStatus.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.StoreMachineStatus.ForeColor = SystemColors.ControlLightLight;
            this.StoreMachineStatus.Location = new Point(67, 1);
            this.StoreMachineStatus.Name = "StoreMachineStatus";
            this.StoreMachineStatus.Size = new Size(0, 15);
            this.StoreMachineStatus.TabIndex = 0;
            // 
            // StoreStatusLabel
            // 
            this.StoreStatusLabel.Anchor = AnchorStyles.Left;
            this.StoreStatusLabel.AutoSize = true;
            this.StoreStatusLabel.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.StoreStatusLabel.Location = new Point(3, 1);
            this.StoreStatusLabel.Name = "StoreStatusLabel";
            this.StoreStatusLabel.Size = new Size(39, 15);
            this.StoreStatusLabel.TabIndex = 2;
            this.StoreStatusLabel.Text = "Status:";
            this.StoreStatusLabel.Visible = false;
            // 
            // StoreMachineLabel
            // 
            this.StoreMachineLabel.Anchor = AnchorStyles.Left;
            this.StoreMachineLabel.AutoSize = true;
            this.StoreMachineLabel.Font = new Font("Josefin Sans SemiBold", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.StoreMachineLabel.Location = new Point(161, 1);
            this.StoreMachineLabel.Name = "StoreMachineLabel";
            this.StoreMachineLabel.Size = new Size(67, 15);
            this.StoreMachineLabel.TabIndex = 3;
            this.StoreMachineLabel.Text = "Installed On:";
            this.StoreMachineLabel.Visible = false;
            // 
            // StoreDescription
            // 
            this.StoreDescription.BackColor = Color.SteelBlue;
            this.StoreDescription.BorderStyle = BorderStyle.None;
            this.StoreDescription.Cursor = Cursors.Default;
            this.StoreDescription.Font = new Font("Josefin Sans SemiBold", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.StoreDescription.ForeColor = SystemColors.ControlLightLight;
            this.StoreDescription.Location = new Point(3, 31);
            this.StoreDescription.Multiline = true;
            this.StoreDescription.Name = "StoreDescription";
            this.StoreDescription.ReadOnly = true;
            this.StoreDescription.ScrollBars = ScrollBars.Vertical;
            this.StoreDescription.Size = new Size(347, 77);
            this.StoreDescription.TabIndex = 6;
            this.StoreDescription.Visible = false;
            // 
            // tableLayoutPanel26
            // 
            this.tableLayoutPanel26.Anchor = AnchorStyles.None;
            this.tableLayoutPanel26.ColumnCount = 1;
            this.tableLayoutPanel26.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel26.Controls.Add(this.StoreAction3, 0, 2);
            this.tableLayoutPanel26.Controls.Add(this.StoreAction4, 0, 3);
            this.tableLayoutPanel26.Controls.Add(this.StoreAction1, 0, 1);
            this.tableLayoutPanel26.Controls.Add(this.StoreAction2, 0, 0);
            this.tableLayoutPanel26.Location = new Point(365, 3);
            this.tableLayoutPanel26.Name = "tableLayoutPanel26";
            this.tableLayoutPanel26.RowCount = 4;
            this.tableLayoutPanel26.RowStyles.Add(new RowStyle(SizeType.Percent, 50.60241F));
            this.tableLayoutPanel26.RowStyles.Add(new RowStyle(SizeType.Percent, 49.39759F));
            this.tableLayoutPanel26.RowStyles.Add(new RowStyle(SizeType.Absolute, 41F));
            this.tableLayoutPanel26.RowStyles.Add(new RowStyle(SizeType.Absolute, 39F));
            this.tableLayoutPanel26.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel26.Size = new Size(137, 164);
            this.tableLayoutPanel26.TabIndex = 3;
            // 
            // StoreAction3
            // 
            this.StoreAction3.Anchor = AnchorStyles.None;
            this.StoreAction3.Cursor = Cursors.Hand;
            this.StoreAction3.Image = ((Image)(resources.GetObject("StoreAction3.Image")));
            this.StoreAction3.Location = new Point(5, 87);
            this.StoreAction3.Name = "StoreAction3";
            this.StoreAction3.Size = new Size(127, 32);
            this.StoreAction3.TabIndex = 6;
            this.StoreAction3.TabStop = false;
            this.StoreAction3.Visible = false;
            // 
            // StoreAction4
            // 
            this.StoreAction4.Anchor = AnchorStyles.None;
            this.StoreAction4.Cursor = Cursors.Hand;
            this.StoreAction4.Image = Properties.Resources.DeleteFromPC;
            this.StoreAction4.Location = new Point(6, 128);
            this.StoreAction4.Name = "StoreAction4";
            this.StoreAction4.Size = new Size(125, 32);
            this.StoreAction4.TabIndex = 7;
            this.StoreAction4.TabStop = false;
            this.StoreAction4.Visible = false;
            // 
            // StoreAction1
            // 
            this.StoreAction1.Anchor = AnchorStyles.None;
            this.StoreAction1.Cursor = Cursors.Hand;
            this.StoreAction1.Image = Properties.Resources.Install;
            this.StoreAction1.Location = new Point(5, 45);
            this.StoreAction1.Name = "StoreAction1";
            this.StoreAction1.Size = new Size(126, 35);
            this.StoreAction1.TabIndex = 4;
            this.StoreAction1.TabStop = false;
            this.StoreAction1.Visible = false;
            // 
            // StoreAction2
            // 
            this.StoreAction2.Anchor = AnchorStyles.None;
            this.StoreAction2.Cursor = Cursors.Hand;
            this.StoreAction2.Image = ((Image)(resources.GetObject("StoreAction2.Image")));
            this.StoreAction2.Location = new Point(3, 4);
            this.StoreAction2.Name = "StoreAction2";
            this.StoreAction2.Size = new Size(131, 33);
            this.StoreAction2.TabIndex = 5;
            this.StoreAction2.TabStop = false;
            this.StoreAction2.Visible = false;
            // 
            // StoreBox
            // 
            this.StoreBox.Anchor = AnchorStyles.None;
            this.StoreBox.BackColor = Color.White;
            this.StoreBox.BackgroundImage = Properties.Resources.UnitBackground;
            this.StoreBox.Columns.AddRange(new ColumnHeader[] {
            this.UnitID,
            this.Title,
            this.Platform,
            this.Status});
            this.StoreBox.Cursor = Cursors.Default;
            this.StoreBox.Font = new Font("Josefin Sans SemiBold", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.StoreBox.ForeColor = SystemColors.ControlLight;
            this.StoreBox.FullRowSelect = true;
            this.StoreBox.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.StoreBox.Location = new Point(3, 3);
            this.StoreBox.Name = "StoreBox";
            this.StoreBox.Size = new Size(405, 434);
            this.StoreBox.TabIndex = 0;
            this.StoreBox.UseCompatibleStateImageBehavior = false;
            this.StoreBox.View = View.Details;
            // 
            // UnitID
            // 
            this.UnitID.Text = "ID";
            this.UnitID.Width = 26;
            // 
            // Title
            // 
            this.Title.Text = "Title";
            this.Title.Width = 123;
            // 
            // Platform
            // 
            this.Platform.Text = "Platform";
            this.Platform.Width = 133;
            // 
            // Status
            // 
            this.Status.Text = "Status";
            this.Status.Width = 118;
            // 
            // StoreDump
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1000, 500);
            this.Controls.Add(this.StorePanel);
            this.Name = "StoreDump";
            this.Text = "PanelDump";
            this.StorePanel.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.tableLayoutPanel26.ResumeLayout(false);
            ((ISupportInitialize)(this.StoreAction3)).EndInit();
            ((ISupportInitialize)(this.StoreAction4)).EndInit();
            ((ISupportInitialize)(this.StoreAction1)).EndInit();
            ((ISupportInitialize)(this.StoreAction2)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
