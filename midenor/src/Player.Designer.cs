namespace midenor
{
	partial class Player
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Player));
			this.cmbStation = new System.Windows.Forms.ComboBox();
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.btnTool = new System.Windows.Forms.Button();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.btnPause = new System.Windows.Forms.Button();
			this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbStation
			// 
			this.cmbStation.FormattingEnabled = true;
			this.cmbStation.Location = new System.Drawing.Point(0, 0);
			this.cmbStation.MaxDropDownItems = 24;
			this.cmbStation.Name = "cmbStation";
			this.cmbStation.Size = new System.Drawing.Size(173, 20);
			this.cmbStation.TabIndex = 0;
			this.cmbStation.DropDown += new System.EventHandler(this.cmbStation_DropDown);
			this.cmbStation.SelectedValueChanged += new System.EventHandler(this.cmbStation_SelectedValueChanged);
			this.cmbStation.TextChanged += new System.EventHandler(this.cmbStation_TextChanged);
			// 
			// webBrowser1
			// 
			this.webBrowser1.Location = new System.Drawing.Point(0, 26);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.ScriptErrorsSuppressed = true;
			this.webBrowser1.ScrollBarsEnabled = false;
			this.webBrowser1.Size = new System.Drawing.Size(250, 236);
			this.webBrowser1.TabIndex = 3;
			this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
			// 
			// btnTool
			// 
			this.btnTool.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnTool.Location = new System.Drawing.Point(260, -1);
			this.btnTool.Margin = new System.Windows.Forms.Padding(0);
			this.btnTool.Name = "btnTool";
			this.btnTool.Size = new System.Drawing.Size(52, 22);
			this.btnTool.TabIndex = 2;
			this.btnTool.Text = "設定";
			this.btnTool.UseVisualStyleBackColor = true;
			this.btnTool.Click += new System.EventHandler(this.btnTool_Click);
			this.btnTool.MouseEnter += new System.EventHandler(this.btnTool_MouseEnter);
			this.btnTool.Enter += new System.EventHandler(this.btnTool_Enter);
			this.btnTool.Leave += new System.EventHandler(this.btnTool_Leave);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenuStrip = this.contextMenu;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "MideNor";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseMove);
			this.notifyIcon1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseUp);
			// 
			// contextMenu
			// 
			this.contextMenu.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Size = new System.Drawing.Size(61, 4);
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			// 
			// btnPause
			// 
			this.btnPause.Location = new System.Drawing.Point(205, -1);
			this.btnPause.Name = "btnPause";
			this.btnPause.Size = new System.Drawing.Size(52, 22);
			this.btnPause.TabIndex = 5;
			this.btnPause.TabStop = false;
			this.btnPause.Text = "停止";
			this.btnPause.UseVisualStyleBackColor = true;
			this.btnPause.Visible = false;
			this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
			// 
			// axWindowsMediaPlayer1
			// 
			this.axWindowsMediaPlayer1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.axWindowsMediaPlayer1.Enabled = true;
			this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(12, -85);
			this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
			this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
			this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(218, 67);
			this.axWindowsMediaPlayer1.TabIndex = 6;
			this.axWindowsMediaPlayer1.Visible = false;
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(-2, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(315, 1);
			this.label1.TabIndex = 4;
			// 
			// Player
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.ClientSize = new System.Drawing.Size(249, 56);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnTool);
			this.Controls.Add(this.axWindowsMediaPlayer1);
			this.Controls.Add(this.btnPause);
			this.Controls.Add(this.webBrowser1);
			this.Controls.Add(this.cmbStation);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Player";
			this.Text = "MideNor";
			this.Activated += new System.EventHandler(this.Player_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Player_FormClosing);
			this.Load += new System.EventHandler(this.Player_Load);
			this.Shown += new System.EventHandler(this.Player_Shown);
			this.Resize += new System.EventHandler(this.Player_Resize);
			((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
			this.ResumeLayout(false);

		}

		public System.Windows.Forms.ComboBox cmbStation;
		private System.Windows.Forms.WebBrowser webBrowser1;
		private System.Windows.Forms.Button btnTool;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.Button btnPause;
		private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
		private System.Windows.Forms.Label label1;
	}
}
