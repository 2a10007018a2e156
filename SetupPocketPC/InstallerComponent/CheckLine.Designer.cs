namespace InstallerComponent
{
    partial class CheckLine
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckLine));
            this.MainText = new System.Windows.Forms.Label();
            this.StatusImage = new System.Windows.Forms.PictureBox();
            this.StatusImages = new System.Windows.Forms.ImageList(this.components);
            this.linkThema = new System.Windows.Forms.LinkLabel();
            this.linkStatus = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.StatusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // MainText
            // 
            this.MainText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.MainText.Location = new System.Drawing.Point(27, 6);
            this.MainText.Name = "MainText";
            this.MainText.Size = new System.Drawing.Size(102, 23);
            this.MainText.TabIndex = 1;
            // 
            // StatusImage
            // 
            this.StatusImage.Location = new System.Drawing.Point(4, 4);
            this.StatusImage.Name = "StatusImage";
            this.StatusImage.Size = new System.Drawing.Size(16, 16);
            this.StatusImage.TabIndex = 0;
            this.StatusImage.TabStop = false;
            // 
            // StatusImages
            // 
            this.StatusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("StatusImages.ImageStream")));
            this.StatusImages.TransparentColor = System.Drawing.Color.Transparent;
            this.StatusImages.Images.SetKeyName(0, "Stoplight_Single1.gif");
            this.StatusImages.Images.SetKeyName(1, "Stoplight_Single2.gif");
            this.StatusImages.Images.SetKeyName(2, "Stoplight_Single0.gif");
            // 
            // linkThema
            // 
            this.linkThema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.linkThema.Location = new System.Drawing.Point(27, 6);
            this.linkThema.Name = "linkThema";
            this.linkThema.Size = new System.Drawing.Size(102, 23);
            this.linkThema.TabIndex = 2;
            this.linkThema.TabStop = true;
            this.linkThema.Text = "Thema";
            this.linkThema.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkThema_LinkClicked);
            // 
            // linkStatus
            // 
            this.linkStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.linkStatus.Location = new System.Drawing.Point(30, 33);
            this.linkStatus.Name = "linkStatus";
            this.linkStatus.Size = new System.Drawing.Size(99, 23);
            this.linkStatus.TabIndex = 3;
            this.linkStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStatus_LinkClicked);
            // 
            // CheckLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkStatus);
            this.Controls.Add(this.linkThema);
            this.Controls.Add(this.MainText);
            this.Controls.Add(this.StatusImage);
            this.MaximumSize = new System.Drawing.Size(500, 59);
            this.MinimumSize = new System.Drawing.Size(32, 59);
            this.Name = "CheckLine";
            this.Size = new System.Drawing.Size(132, 59);
            this.Load += new System.EventHandler(this.CheckLine_Load);
            ((System.ComponentModel.ISupportInitialize)(this.StatusImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox StatusImage;
        private System.Windows.Forms.Label MainText;
        private System.Windows.Forms.ImageList StatusImages;
        private System.Windows.Forms.LinkLabel linkThema;
        private System.Windows.Forms.LinkLabel linkStatus;
    }
}
