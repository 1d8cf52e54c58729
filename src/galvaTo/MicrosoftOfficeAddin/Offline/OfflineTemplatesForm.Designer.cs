using galvato.MicrosoftOfficeAddin.themed_listview;

namespace galvato.MicrosoftOfficeAddin.Offline
{
    partial class OfflineTemplatesForm
    {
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            statusStrip = new System.Windows.Forms.StatusStrip();
            toolStripStatusLabelSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            toolStripStatusLabelOffline = new System.Windows.Forms.ToolStripStatusLabel();
            toolStrip = new System.Windows.Forms.ToolStrip();
            toolStripButtonExecute = new System.Windows.Forms.ToolStripButton();
            labelNoItems = new System.Windows.Forms.Label();
            listViewTemplates = new ThemedListView();
            statusStrip.SuspendLayout();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // statusStrip
            // 
            statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripStatusLabelSpacer, toolStripStatusLabelOffline });
            statusStrip.Location = new System.Drawing.Point(0, 231);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new System.Drawing.Size(484, 22);
            statusStrip.TabIndex = 3;
            statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabelSpacer
            // 
            toolStripStatusLabelSpacer.Name = "toolStripStatusLabelSpacer";
            toolStripStatusLabelSpacer.Size = new System.Drawing.Size(305, 17);
            toolStripStatusLabelSpacer.Spring = true;
            // 
            // toolStripStatusLabelOffline
            // 
            toolStripStatusLabelOffline.Image = Properties.Resources.StatusOffline_16;
            toolStripStatusLabelOffline.Name = "toolStripStatusLabelOffline";
            toolStripStatusLabelOffline.Size = new System.Drawing.Size(164, 17);
            toolStripStatusLabelOffline.Text = "toolStripStatusLabelOffline";
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButtonExecute });
            toolStrip.Location = new System.Drawing.Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Padding = new System.Windows.Forms.Padding(6, 0, 1, 0);
            toolStrip.Size = new System.Drawing.Size(484, 39);
            toolStrip.TabIndex = 8;
            // 
            // toolStripButtonExecute
            // 
            toolStripButtonExecute.Image = Properties.Resources.CreateDocument_32;
            toolStripButtonExecute.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonExecute.Name = "toolStripButtonExecute";
            toolStripButtonExecute.Size = new System.Drawing.Size(164, 36);
            toolStripButtonExecute.Text = "toolStripButtonExecute";
            // 
            // labelNoItems
            // 
            labelNoItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelNoItems.AutoEllipsis = true;
            labelNoItems.BackColor = System.Drawing.SystemColors.Window;
            labelNoItems.Location = new System.Drawing.Point(24, 54);
            labelNoItems.Name = "labelNoItems";
            labelNoItems.Size = new System.Drawing.Size(436, 150);
            labelNoItems.TabIndex = 9;
            labelNoItems.Text = "labelNoItems";
            labelNoItems.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            labelNoItems.Visible = false;
            // 
            // listViewTemplates
            // 
            listViewTemplates.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            listViewTemplates.HideSelection = false;
            listViewTemplates.Location = new System.Drawing.Point(12, 42);
            listViewTemplates.MultiSelect = false;
            listViewTemplates.Name = "listViewTemplates";
            listViewTemplates.Size = new System.Drawing.Size(460, 174);
            listViewTemplates.TabIndex = 0;
            listViewTemplates.TileSize = new System.Drawing.Size(250, 37);
            listViewTemplates.UseCompatibleStateImageBehavior = false;
            listViewTemplates.View = System.Windows.Forms.View.Tile;
            // 
            // OfflineTemplatesForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(484, 253);
            Controls.Add(labelNoItems);
            Controls.Add(toolStrip);
            Controls.Add(statusStrip);
            Controls.Add(listViewTemplates);
            KeyPreview = true;
            Name = "OfflineTemplatesForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "OfflineMainForm";
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ThemedListView listViewTemplates;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelOffline;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelSpacer;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonExecute;
        private System.Windows.Forms.Label labelNoItems;
    }
}
