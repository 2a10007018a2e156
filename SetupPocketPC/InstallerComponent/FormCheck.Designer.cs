namespace InstallerComponent
{
    partial class FormCheck
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCheck));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.buttonInstall = new System.Windows.Forms.Button();
            this.Result = new System.Windows.Forms.WebBrowser();
            this.checkRuntime = new InstallerComponent.CheckLine();
            this.checkConnection = new InstallerComponent.CheckLine();
            this.checkActiveSync = new InstallerComponent.CheckLine();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::InstallerComponent.Texte.SetupHeader;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(500, 70);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // buttonCheck
            // 
            this.buttonCheck.Location = new System.Drawing.Point(12, 356);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(75, 23);
            this.buttonCheck.TabIndex = 3;
            this.buttonCheck.Text = "Check";
            this.buttonCheck.UseVisualStyleBackColor = true;
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // buttonInstall
            // 
            this.buttonInstall.Location = new System.Drawing.Point(407, 356);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(75, 23);
            this.buttonInstall.TabIndex = 4;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // Result
            // 
            this.Result.Location = new System.Drawing.Point(152, 77);
            this.Result.MinimumSize = new System.Drawing.Size(20, 20);
            this.Result.Name = "Result";
            this.Result.Size = new System.Drawing.Size(330, 273);
            this.Result.TabIndex = 5;
            // 
            // checkRuntime
            // 
            this.checkRuntime.Location = new System.Drawing.Point(13, 207);
            this.checkRuntime.MaximumSize = new System.Drawing.Size(500, 59);
            this.checkRuntime.MinimumSize = new System.Drawing.Size(32, 59);
            this.checkRuntime.Name = "checkRuntime";
            this.checkRuntime.Size = new System.Drawing.Size(132, 59);
            this.checkRuntime.Status = InstallerComponent.CheckLine.Stati.Check;
            this.checkRuntime.TabIndex = 1;
            this.checkRuntime.Thema = ".Net Runtime ";
            this.checkRuntime.Repair += new System.EventHandler(this.checkRuntime_Repair);
            this.checkRuntime.Check += new System.EventHandler(this.checkRuntime_Check);
            // 
            // checkConnection
            // 
            this.checkConnection.Location = new System.Drawing.Point(13, 142);
            this.checkConnection.MaximumSize = new System.Drawing.Size(500, 59);
            this.checkConnection.MinimumSize = new System.Drawing.Size(32, 59);
            this.checkConnection.Name = "checkConnection";
            this.checkConnection.Size = new System.Drawing.Size(132, 59);
            this.checkConnection.Status = InstallerComponent.CheckLine.Stati.Check;
            this.checkConnection.TabIndex = 1;
            this.checkConnection.Thema = "Connection";
            this.checkConnection.Repair += new System.EventHandler(this.checkConnection_Repair);
            this.checkConnection.Check += new System.EventHandler(this.checkConnection_Check);
            // 
            // checkActiveSync
            // 
            this.checkActiveSync.Location = new System.Drawing.Point(13, 77);
            this.checkActiveSync.MaximumSize = new System.Drawing.Size(500, 59);
            this.checkActiveSync.MinimumSize = new System.Drawing.Size(32, 59);
            this.checkActiveSync.Name = "checkActiveSync";
            this.checkActiveSync.Size = new System.Drawing.Size(132, 59);
            this.checkActiveSync.Status = InstallerComponent.CheckLine.Stati.Check;
            this.checkActiveSync.TabIndex = 1;
            this.checkActiveSync.Thema = "ActiveSync";
            this.checkActiveSync.Repair += new System.EventHandler(this.checkActiveSync_Repair);
            this.checkActiveSync.Check += new System.EventHandler(this.checkActiveSync_Check);
            // 
            // FormCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 391);
            this.Controls.Add(this.Result);
            this.Controls.Add(this.buttonInstall);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.checkRuntime);
            this.Controls.Add(this.checkConnection);
            this.Controls.Add(this.checkActiveSync);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCheck";
            this.Text = "MultiSudoku II PocketPC Setup";
            this.Activated += new System.EventHandler(this.FormCheck_Activated);
            this.Load += new System.EventHandler(this.FormCheck_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private CheckLine checkActiveSync;
        private CheckLine checkConnection;
        private CheckLine checkRuntime;
        private System.Windows.Forms.Button buttonCheck;
        private System.Windows.Forms.Button buttonInstall;
        private System.Windows.Forms.WebBrowser Result;
    }
}
