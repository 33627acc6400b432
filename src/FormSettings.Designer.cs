namespace AgentMultitool
{
    partial class FormSettings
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
            this.checkBoxRemoveProfileAndUnauthedReminder = new System.Windows.Forms.CheckBox();
            this.checkBoxTrimClipboardItem = new System.Windows.Forms.CheckBox();
            this.checkBoxRememberLastMenuAction = new System.Windows.Forms.CheckBox();
            this.labelMaxItemsInMemory = new System.Windows.Forms.Label();
            this.numericUpDownMaxItemsInMemory = new System.Windows.Forms.NumericUpDown();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxItemsInMemory)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxRemoveProfileAndUnauthedReminder
            // 
            this.checkBoxRemoveProfileAndUnauthedReminder.AutoSize = true;
            this.checkBoxRemoveProfileAndUnauthedReminder.Location = new System.Drawing.Point(12, 12);
            this.checkBoxRemoveProfileAndUnauthedReminder.Name = "checkBoxRemoveProfileAndUnauthedReminder";
            this.checkBoxRemoveProfileAndUnauthedReminder.TabIndex = 0;
            this.checkBoxRemoveProfileAndUnauthedReminder.Text = "Remove profile and UNAUTHED reminders";
            // 
            // checkBoxTrimClipboardItem
            // 
            this.checkBoxTrimClipboardItem.AutoSize = true;
            this.checkBoxTrimClipboardItem.Location = new System.Drawing.Point(12, 38);
            this.checkBoxTrimClipboardItem.Name = "checkBoxTrimClipboardItem";
            this.checkBoxTrimClipboardItem.TabIndex = 1;
            this.checkBoxTrimClipboardItem.Text = "Trim clipboard items";
            // 
            // checkBoxRememberLastMenuAction
            // 
            this.checkBoxRememberLastMenuAction.AutoSize = true;
            this.checkBoxRememberLastMenuAction.Location = new System.Drawing.Point(12, 64);
            this.checkBoxRememberLastMenuAction.Name = "checkBoxRememberLastMenuAction";
            this.checkBoxRememberLastMenuAction.TabIndex = 2;
            this.checkBoxRememberLastMenuAction.Text = "Remember last menu action";
            // 
            // labelMaxItemsInMemory
            // 
            this.labelMaxItemsInMemory.AutoSize = true;
            this.labelMaxItemsInMemory.Location = new System.Drawing.Point(12, 94);
            this.labelMaxItemsInMemory.Name = "labelMaxItemsInMemory";
            this.labelMaxItemsInMemory.Text = "Max items in memory:";
            // 
            // numericUpDownMaxItemsInMemory
            // 
            this.numericUpDownMaxItemsInMemory.Location = new System.Drawing.Point(160, 92);
            this.numericUpDownMaxItemsInMemory.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numericUpDownMaxItemsInMemory.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDownMaxItemsInMemory.Name = "numericUpDownMaxItemsInMemory";
            this.numericUpDownMaxItemsInMemory.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownMaxItemsInMemory.TabIndex = 3;
            this.numericUpDownMaxItemsInMemory.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(116, 128);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(197, 128);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormSettings
            // 
            this.AcceptButton = this.buttonSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 163);
            this.Controls.Add(this.checkBoxRemoveProfileAndUnauthedReminder);
            this.Controls.Add(this.checkBoxTrimClipboardItem);
            this.Controls.Add(this.checkBoxRememberLastMenuAction);
            this.Controls.Add(this.labelMaxItemsInMemory);
            this.Controls.Add(this.numericUpDownMaxItemsInMemory);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.Text = "Agent Multitool Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxItemsInMemory)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxRemoveProfileAndUnauthedReminder;
        private System.Windows.Forms.CheckBox checkBoxTrimClipboardItem;
        private System.Windows.Forms.CheckBox checkBoxRememberLastMenuAction;
        private System.Windows.Forms.Label labelMaxItemsInMemory;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxItemsInMemory;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
    }
}
