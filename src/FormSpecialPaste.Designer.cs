namespace AgentMultitool
{
    partial class FormSpecialPaste
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSpecialPaste));
            this.notifyIconMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStripNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listBoxMenu = new AgentMultitool.ListBoxSpecialPaste();
            this.listBoxPastes = new AgentMultitool.ListBoxSpecialPaste();
            this.clearClipboardHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripNotifyIcon.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIconMain
            // 
            this.notifyIconMain.ContextMenuStrip = this.contextMenuStripNotifyIcon;
            this.notifyIconMain.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconMain.Icon")));
            this.notifyIconMain.Text = "Agent Multitool";
            this.notifyIconMain.Visible = true;
            // 
            // contextMenuStripNotifyIcon
            // 
            this.contextMenuStripNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearClipboardHistoryToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStripNotifyIcon.Name = "contextMenuStripNotifyIcon";
            this.contextMenuStripNotifyIcon.Size = new System.Drawing.Size(198, 92);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // listBoxMenu
            // 
            this.listBoxMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxMenu.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBoxMenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.listBoxMenu.FormattingEnabled = true;
            this.listBoxMenu.Items.AddRange(new object[] {
            "Menu Item 1",
            "Menu Item 2",
            "Menu Item 3",
            "Menu Item 4"});
            this.listBoxMenu.Location = new System.Drawing.Point(463, 0);
            this.listBoxMenu.Name = "listBoxMenu";
            this.listBoxMenu.Size = new System.Drawing.Size(340, 641);
            this.listBoxMenu.TabIndex = 1;
            this.listBoxMenu.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxMenu_KeyDown);
            // 
            // listBoxPastes
            // 
            this.listBoxPastes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxPastes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBoxPastes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxPastes.FormattingEnabled = true;
            this.listBoxPastes.ItemHeight = 25;
            this.listBoxPastes.Items.AddRange(new object[] {
            "Test Data Row 1",
            "Test Data Row 2",
            "More stuff here",
            "and more and more"});
            this.listBoxPastes.Location = new System.Drawing.Point(0, 0);
            this.listBoxPastes.Name = "listBoxPastes";
            this.listBoxPastes.Size = new System.Drawing.Size(463, 641);
            this.listBoxPastes.TabIndex = 0;
            this.listBoxPastes.SelectedIndexChanged += new System.EventHandler(this.listBoxPastes_SelectedIndexChanged);
            this.listBoxPastes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxPastes_KeyDown);
            this.listBoxPastes.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxPastes_MouseDoubleClick);
            // 
            // clearClipboardHistoryToolStripMenuItem
            // 
            this.clearClipboardHistoryToolStripMenuItem.Name = "clearClipboardHistoryToolStripMenuItem";
            this.clearClipboardHistoryToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.clearClipboardHistoryToolStripMenuItem.Text = "Clear Clipboard History";
            this.clearClipboardHistoryToolStripMenuItem.Click += new System.EventHandler(this.clearClipboardHistoryToolStripMenuItem_Click);
            // 
            // FormSpecialPaste
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(803, 637);
            this.ControlBox = false;
            this.Controls.Add(this.listBoxMenu);
            this.Controls.Add(this.listBoxPastes);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "FormSpecialPaste";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.FormSpecialPaste_Deactivate);
            this.Load += new System.EventHandler(this.FormSpecialPaste_Load);
            this.VisibleChanged += new System.EventHandler(this.FormSpecialPaste_VisibleChanged);
            this.contextMenuStripNotifyIcon.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ListBoxSpecialPaste listBoxPastes;
        private ListBoxSpecialPaste listBoxMenu;
        private System.Windows.Forms.NotifyIcon notifyIconMain;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNotifyIcon;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearClipboardHistoryToolStripMenuItem;
    }
}
