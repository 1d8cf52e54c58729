namespace galvato.MicrosoftOfficeAddin.Forms
{
    partial class FirstRunForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelHeading = new System.Windows.Forms.Label();
            labelText = new System.Windows.Forms.Label();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // labelHeading
            // 
            labelHeading.AutoSize = true;
            labelHeading.Font = new System.Drawing.Font(System.Drawing.SystemFonts.MessageBoxFont.FontFamily, 14F, System.Drawing.FontStyle.Bold);
            labelHeading.Location = new System.Drawing.Point(12, 12);
            labelHeading.Name = "labelHeading";
            labelHeading.Size = new System.Drawing.Size(120, 24);
            labelHeading.TabIndex = 0;
            labelHeading.Text = "labelHeading";
            // 
            // labelText
            // 
            labelText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelText.Location = new System.Drawing.Point(12, 48);
            labelText.Name = "labelText";
            labelText.Size = new System.Drawing.Size(420, 130);
            labelText.TabIndex = 1;
            labelText.Text = "labelText";
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(266, 188);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(80, 26);
            buttonOK.TabIndex = 2;
            buttonOK.Text = "buttonOK";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(352, 188);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 26);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "buttonCancel";
            // 
            // FirstRunForm
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(444, 226);
            Controls.Add(labelHeading);
            Controls.Add(labelText);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FirstRunForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "FirstRunForm";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
