namespace WinNotifications
{
    partial class GUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.NotifyIcon _ico;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.DataGridView _grid;
        private System.Windows.Forms.ContextMenuStrip _menu;
        private System.Windows.Forms.NotifyIcon mainIco;
        private System.Windows.Forms.ContextMenuStrip _mainMenu;
        private System.Windows.Forms.ToolStripMenuItem iShowMore;
        private System.Windows.Forms.ToolStripMenuItem iClose;
        private System.Windows.Forms.Timer _timer;
        private System.Windows.Forms.ToolStripMenuItem iDisable;
        private System.Windows.Forms.Button _settings_btn;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUI));
            this._ico = new System.Windows.Forms.NotifyIcon(this.components);
            this.OK = new System.Windows.Forms.Button();
            this._grid = new System.Windows.Forms.DataGridView();
            this._menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mainIco = new System.Windows.Forms.NotifyIcon(this.components);
            this._mainMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.iShowMore = new System.Windows.Forms.ToolStripMenuItem();
            this.iDisable = new System.Windows.Forms.ToolStripMenuItem();
            this.iClose = new System.Windows.Forms.ToolStripMenuItem();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this._settings_btn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this._mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ico
            // 
            this._ico.Icon = ((System.Drawing.Icon)(resources.GetObject("_ico.Icon")));
            this._ico.Tag = "";
            this._ico.BalloonTipClicked += new System.EventHandler(this.onBaloonTipClicked);
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.Location = new System.Drawing.Point(536, 198);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 0;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // _grid
            // 
            this._grid.AllowUserToAddRows = false;
            this._grid.AllowUserToDeleteRows = false;
            this._grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._grid.BackgroundColor = System.Drawing.SystemColors.Control;
            this._grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._grid.ColumnHeadersVisible = false;
            this._grid.GridColor = System.Drawing.SystemColors.Control;
            this._grid.Location = new System.Drawing.Point(12, 12);
            this._grid.Name = "_grid";
            this._grid.RowHeadersVisible = false;
            this._grid.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._grid.Size = new System.Drawing.Size(599, 180);
            this._grid.TabIndex = 1;
            this._grid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.onCellContentClick);
            this._grid.Resize += new System.EventHandler(this.onGridResize);
            // 
            // _menu
            // 
            this._menu.Name = "_menu";
            this._menu.Size = new System.Drawing.Size(61, 4);
            // 
            // mainIco
            // 
            this.mainIco.ContextMenuStrip = this._mainMenu;
            this.mainIco.Icon = ((System.Drawing.Icon)(resources.GetObject("mainIco.Icon")));
            this.mainIco.Text = "Szansa";
            this.mainIco.Visible = true;
            // 
            // _mainMenu
            // 
            this._mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iShowMore,
            this.iDisable,
            this.iClose});
            this._mainMenu.Name = "_menu";
            this._mainMenu.Size = new System.Drawing.Size(154, 70);
            // 
            // iShowMore
            // 
            this.iShowMore.Name = "iShowMore";
            this.iShowMore.Size = new System.Drawing.Size(153, 22);
            this.iShowMore.Text = "IDS_ShowMore";
            this.iShowMore.Click += new System.EventHandler(this.MainMenuOnClickShow);
            // 
            // iDisable
            // 
            this.iDisable.Name = "iDisable";
            this.iDisable.Size = new System.Drawing.Size(153, 22);
            this.iDisable.Text = "IDS_Disable";
            this.iDisable.Click += new System.EventHandler(this.MainMenuOnClickDisable);
            // 
            // iClose
            // 
            this.iClose.Name = "iClose";
            this.iClose.Size = new System.Drawing.Size(153, 22);
            this.iClose.Text = "IDS_Close";
            this.iClose.Click += new System.EventHandler(this.MainMenuOnClickClose);
            // 
            // _timer
            // 
            this._timer.Enabled = true;
            this._timer.Interval = 3000;
            this._timer.Tick += new System.EventHandler(this.timerOnTick);
            // 
            // _settings_btn
            // 
            this._settings_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._settings_btn.Location = new System.Drawing.Point(12, 198);
            this._settings_btn.Name = "_settings_btn";
            this._settings_btn.Size = new System.Drawing.Size(75, 23);
            this._settings_btn.TabIndex = 2;
            this._settings_btn.Text = "IDS_Settings";
            this._settings_btn.UseVisualStyleBackColor = true;
            this._settings_btn.Click += new System.EventHandler(this._settings_btn_Click);
            // 
            // GUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(623, 224);
            this.Controls.Add(this._settings_btn);
            this.Controls.Add(this._grid);
            this.Controls.Add(this.OK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GUI";
            this.ShowInTaskbar = false;
            this.Text = "Szansa Notifications";
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this._mainMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
