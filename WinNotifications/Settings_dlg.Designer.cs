namespace WinNotifications
{
    partial class Settings_dlg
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings_dlg));
            this._close_btn = new System.Windows.Forms.Button();
            this._IsEnabled_check = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _close_btn
            // 
            this._close_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._close_btn.Location = new System.Drawing.Point(138, 87);
            this._close_btn.Name = "_close_btn";
            this._close_btn.Size = new System.Drawing.Size(75, 24);
            this._close_btn.TabIndex = 1;
            this._close_btn.Text = "IDS_Close";
            this._close_btn.UseVisualStyleBackColor = true;
            this._close_btn.Click += new System.EventHandler(this._close_btn_Click);
            // 
            // _IsEnabled_check
            // 
            this._IsEnabled_check.AutoSize = true;
            this._IsEnabled_check.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
            this._IsEnabled_check.Location = new System.Drawing.Point(12, 12);
            this._IsEnabled_check.Name = "_IsEnabled_check";
            this._IsEnabled_check.Size = new System.Drawing.Size(99, 17);
            this._IsEnabled_check.TabIndex = 0;
            this._IsEnabled_check.Text = "IDS_IsDisabled";
            this._IsEnabled_check.UseVisualStyleBackColor = true;
            this._IsEnabled_check.CheckedChanged += new System.EventHandler(this.onDisabledChange);
            // 
            // Settings_dlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(225, 123);
            this.Controls.Add(this._IsEnabled_check);
            this.Controls.Add(this._close_btn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Settings_dlg";
            this.Text = "IDS_Settings";
            this.Load += new System.EventHandler(this.onLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _close_btn;
        private System.Windows.Forms.CheckBox _IsEnabled_check;
    }
}
