namespace galvato.Utils.Core.Drawing
{
    partial class ImageSelectionForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            pictureBox = new System.Windows.Forms.PictureBox();
            trackBarSize = new System.Windows.Forms.TrackBar();
            buttonSave = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)trackBarSize).BeginInit();
            SuspendLayout();
            // 
            // pictureBox
            // 
            pictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pictureBox.BackColor = System.Drawing.SystemColors.ControlDark;
            pictureBox.Cursor = System.Windows.Forms.Cursors.SizeAll;
            pictureBox.Location = new System.Drawing.Point(12, 12);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new System.Drawing.Size(560, 380);
            pictureBox.TabIndex = 0;
            pictureBox.TabStop = false;
            pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(pictureBox_Paint);
            pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(pictureBox_MouseDown);
            pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(pictureBox_MouseMove);
            pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(pictureBox_MouseUp);
            pictureBox.Resize += new System.EventHandler(pictureBox_Resize);
            // 
            // trackBarSize
            // 
            trackBarSize.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            trackBarSize.Location = new System.Drawing.Point(12, 402);
            trackBarSize.Maximum = 100;
            trackBarSize.Minimum = 10;
            trackBarSize.Name = "trackBarSize";
            trackBarSize.Size = new System.Drawing.Size(240, 45);
            trackBarSize.TabIndex = 1;
            trackBarSize.TickFrequency = 10;
            trackBarSize.Value = 100;
            trackBarSize.Scroll += new System.EventHandler(trackBarSize_Scroll);
            // 
            // buttonSave
            // 
            buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonSave.Location = new System.Drawing.Point(282, 408);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new System.Drawing.Size(110, 26);
            buttonSave.TabIndex = 2;
            buttonSave.Text = "buttonSave";
            buttonSave.Click += new System.EventHandler(buttonSave_Click);
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(398, 408);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(84, 26);
            buttonOK.TabIndex = 3;
            buttonOK.Text = "buttonOK";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(488, 408);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(84, 26);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "buttonCancel";
            // 
            // ImageSelectionForm
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(584, 446);
            Controls.Add(pictureBox);
            Controls.Add(trackBarSize);
            Controls.Add(buttonSave);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(420, 300);
            Name = "ImageSelectionForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ImageSelectionForm";
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)trackBarSize).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.TrackBar trackBarSize;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
