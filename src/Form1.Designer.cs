namespace sb_manager
{
    partial class Form1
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addDownloadsButton = new System.Windows.Forms.ToolStripButton();
            this.addUploadsButton = new System.Windows.Forms.ToolStripButton();
            this.downloadsButton = new System.Windows.Forms.ToolStripButton();
            this.uploadsButton = new System.Windows.Forms.ToolStripButton();
            this.finishedButton = new System.Windows.Forms.ToolStripButton();
            this.startButton = new System.Windows.Forms.ToolStripButton();
            this.stopButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.optionsButton = new System.Windows.Forms.ToolStripButton();
            this.loginButton = new System.Windows.Forms.ToolStripButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ColumnFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnProgress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDownLink = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDelLink = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addDownloadsButton,
            this.addUploadsButton,
            this.downloadsButton,
            this.uploadsButton,
            this.finishedButton,
            this.startButton,
            this.stopButton,
            this.deleteButton,
            this.optionsButton,
            this.loginButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1100, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // addDownloadsButton
            // 
            this.addDownloadsButton.Image = global::sb_manager.Properties.Resources.download;
            this.addDownloadsButton.Name = "addDownloadsButton";
            this.addDownloadsButton.Text = "Add downloads";
            this.addDownloadsButton.Click += new System.EventHandler(this.addDownloadsButton_Click);
            // 
            // addUploadsButton
            // 
            this.addUploadsButton.Image = global::sb_manager.Properties.Resources.upload;
            this.addUploadsButton.Name = "addUploadsButton";
            this.addUploadsButton.Text = "Add uploads";
            this.addUploadsButton.Click += new System.EventHandler(this.addUploadsButton_Click);
            // 
            // downloadsButton
            // 
            this.downloadsButton.Image = global::sb_manager.Properties.Resources.down3;
            this.downloadsButton.Name = "downloadsButton";
            this.downloadsButton.Text = "Downloads";
            this.downloadsButton.Click += new System.EventHandler(this.downloadsButton_Click);
            // 
            // uploadsButton
            // 
            this.uploadsButton.Image = global::sb_manager.Properties.Resources.up4;
            this.uploadsButton.Name = "uploadsButton";
            this.uploadsButton.Text = "Uploads";
            this.uploadsButton.Click += new System.EventHandler(this.uploadsButton_Click);
            // 
            // finishedButton
            // 
            this.finishedButton.Image = global::sb_manager.Properties.Resources.dmanager;
            this.finishedButton.Name = "finishedButton";
            this.finishedButton.Text = "Finished";
            this.finishedButton.Click += new System.EventHandler(this.finishedButton_Click);
            // 
            // startButton
            // 
            this.startButton.Image = global::sb_manager.Properties.Resources.Play;
            this.startButton.Name = "startButton";
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Image = global::sb_manager.Properties.Resources.Stop;
            this.stopButton.Name = "stopButton";
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Image = global::sb_manager.Properties.Resources.delete;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Text = "Delete from server";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // optionsButton
            // 
            this.optionsButton.Image = global::sb_manager.Properties.Resources.config;
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.Text = "Options";
            this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
            // 
            // loginButton
            // 
            this.loginButton.Image = global::sb_manager.Properties.Resources.Contacts;
            this.loginButton.Name = "loginButton";
            this.loginButton.Text = "Log in";
            this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnFile,
            this.ColumnStatus,
            this.ColumnProgress,
            this.ColumnSpeed,
            this.ColumnDownLink,
            this.ColumnDelLink,
            this.ColumnIndex});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 25);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(1100, 475);
            this.dataGridView1.TabIndex = 1;
            // 
            // ColumnFile
            // 
            this.ColumnFile.HeaderText = "File / URL";
            this.ColumnFile.Name = "ColumnFile";
            this.ColumnFile.ReadOnly = true;
            this.ColumnFile.Width = 260;
            // 
            // ColumnStatus
            // 
            this.ColumnStatus.HeaderText = "Status";
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.ReadOnly = true;
            this.ColumnStatus.Width = 150;
            // 
            // ColumnProgress
            // 
            this.ColumnProgress.HeaderText = "Progress";
            this.ColumnProgress.Name = "ColumnProgress";
            this.ColumnProgress.ReadOnly = true;
            this.ColumnProgress.Width = 70;
            // 
            // ColumnSpeed
            // 
            this.ColumnSpeed.HeaderText = "Speed";
            this.ColumnSpeed.Name = "ColumnSpeed";
            this.ColumnSpeed.ReadOnly = true;
            this.ColumnSpeed.Width = 160;
            // 
            // ColumnDownLink
            // 
            this.ColumnDownLink.HeaderText = "Download link";
            this.ColumnDownLink.Name = "ColumnDownLink";
            this.ColumnDownLink.ReadOnly = true;
            this.ColumnDownLink.Width = 200;
            // 
            // ColumnDelLink
            // 
            this.ColumnDelLink.HeaderText = "Delete link";
            this.ColumnDelLink.Name = "ColumnDelLink";
            this.ColumnDelLink.ReadOnly = true;
            this.ColumnDelLink.Width = 200;
            // 
            // ColumnIndex
            // 
            this.ColumnIndex.HeaderText = "Index";
            this.ColumnIndex.Name = "ColumnIndex";
            this.ColumnIndex.ReadOnly = true;
            this.ColumnIndex.Width = 50;
            this.ColumnIndex.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.Title = "Files to upload";
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(1100, 500);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "Form1";
            this.Text = "Download / Upload manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addDownloadsButton;
        private System.Windows.Forms.ToolStripButton addUploadsButton;
        private System.Windows.Forms.ToolStripButton downloadsButton;
        private System.Windows.Forms.ToolStripButton uploadsButton;
        private System.Windows.Forms.ToolStripButton finishedButton;
        private System.Windows.Forms.ToolStripButton startButton;
        private System.Windows.Forms.ToolStripButton stopButton;
        private System.Windows.Forms.ToolStripButton deleteButton;
        private System.Windows.Forms.ToolStripButton optionsButton;
        private System.Windows.Forms.ToolStripButton loginButton;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnProgress;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSpeed;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDownLink;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDelLink;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnIndex;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
