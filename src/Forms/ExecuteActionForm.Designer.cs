namespace galvato.MicrosoftOfficeAddin.Forms
{
    partial class ExecuteActionForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelFilter = new System.Windows.Forms.Label();
            textBoxFilter = new System.Windows.Forms.TextBox();
            listBoxActions = new System.Windows.Forms.ListBox();
            checkBoxPressed = new System.Windows.Forms.CheckBox();
            checkBoxShowResult = new System.Windows.Forms.CheckBox();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // labelFilter
            // 
            labelFilter.AutoSize = true;
            labelFilter.Location = new System.Drawing.Point(12, 15);
            labelFilter.Name = "labelFilter";
            labelFilter.Size = new System.Drawing.Size(32, 13);
            labelFilter.TabIndex = 0;
            labelFilter.Text = "Filter:";
            // 
            // textBoxFilter
            // 
            textBoxFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            textBoxFilter.Location = new System.Drawing.Point(60, 12);
            textBoxFilter.Name = "textBoxFilter";
            textBoxFilter.Size = new System.Drawing.Size(352, 20);
            textBoxFilter.TabIndex = 1;
            textBoxFilter.TextChanged += new System.EventHandler(textBoxFilter_TextChanged);
            // 
            // listBoxActions
            // 
            listBoxActions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            listBoxActions.IntegralHeight = false;
            listBoxActions.Location = new System.Drawing.Point(12, 40);
            listBoxActions.Name = "listBoxActions";
            listBoxActions.Size = new System.Drawing.Size(400, 300);
            listBoxActions.TabIndex = 2;
            listBoxActions.SelectedIndexChanged += new System.EventHandler(listBoxActions_SelectedIndexChanged);
            listBoxActions.DoubleClick += new System.EventHandler(listBoxActions_DoubleClick);
            // 
            // checkBoxPressed
            // 
            checkBoxPressed.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            checkBoxPressed.AutoSize = true;
            checkBoxPressed.Location = new System.Drawing.Point(12, 350);
            checkBoxPressed.Name = "checkBoxPressed";
            checkBoxPressed.Size = new System.Drawing.Size(64, 17);
            checkBoxPressed.TabIndex = 3;
            checkBoxPressed.Text = "Pressed";
            // 
            // checkBoxShowResult
            // 
            checkBoxShowResult.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            checkBoxShowResult.AutoSize = true;
            checkBoxShowResult.Location = new System.Drawing.Point(12, 373);
            checkBoxShowResult.Name = "checkBoxShowResult";
            checkBoxShowResult.Size = new System.Drawing.Size(82, 17);
            checkBoxShowResult.TabIndex = 4;
            checkBoxShowResult.Text = "Show result";
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(256, 368);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 5;
            buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(337, 368);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 6;
            buttonCancel.Text = "Cancel";
            // 
            // ExecuteActionForm
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(424, 403);
            Controls.Add(labelFilter);
            Controls.Add(textBoxFilter);
            Controls.Add(listBoxActions);
            Controls.Add(checkBoxPressed);
            Controls.Add(checkBoxShowResult);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(300, 250);
            Name = "ExecuteActionForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Execute Action";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.TextBox textBoxFilter;
        private System.Windows.Forms.ListBox listBoxActions;
        private System.Windows.Forms.CheckBox checkBoxPressed;
        private System.Windows.Forms.CheckBox checkBoxShowResult;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
