namespace VisionKit
{
    partial class CamView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamView));
            this.cogDisplay0 = new Cognex.VisionPro.Display.CogDisplay();
            this.pnlSetMarkPosition = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbXpos = new System.Windows.Forms.NumericUpDown();
            this.tbYpos = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSet = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.cogDisplay0)).BeginInit();
            this.pnlSetMarkPosition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbXpos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbYpos)).BeginInit();
            this.SuspendLayout();
            // 
            // cogDisplay0
            // 
            this.cogDisplay0.ColorMapLowerClipColor = System.Drawing.Color.Black;
            this.cogDisplay0.ColorMapLowerRoiLimit = 0D;
            this.cogDisplay0.ColorMapPredefined = Cognex.VisionPro.Display.CogDisplayColorMapPredefinedConstants.None;
            this.cogDisplay0.ColorMapUpperClipColor = System.Drawing.Color.Black;
            this.cogDisplay0.ColorMapUpperRoiLimit = 1D;
            this.cogDisplay0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cogDisplay0.Location = new System.Drawing.Point(0, 0);
            this.cogDisplay0.MouseWheelMode = Cognex.VisionPro.Display.CogDisplayMouseWheelModeConstants.Zoom1;
            this.cogDisplay0.MouseWheelSensitivity = 1D;
            this.cogDisplay0.Name = "cogDisplay0";
            this.cogDisplay0.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cogDisplay0.OcxState")));
            this.cogDisplay0.Size = new System.Drawing.Size(458, 390);
            this.cogDisplay0.TabIndex = 4;
            this.cogDisplay0.DoubleClick += new System.EventHandler(this.cogDisplay0_DoubleClick);
            this.cogDisplay0.Resize += new System.EventHandler(this.cogDisplay0_Resize);
            // 
            // pnlSetMarkPosition
            // 
            this.pnlSetMarkPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSetMarkPosition.Controls.Add(this.btnSet);
            this.pnlSetMarkPosition.Controls.Add(this.tbYpos);
            this.pnlSetMarkPosition.Controls.Add(this.label2);
            this.pnlSetMarkPosition.Controls.Add(this.tbXpos);
            this.pnlSetMarkPosition.Controls.Add(this.label1);
            this.pnlSetMarkPosition.Location = new System.Drawing.Point(203, 0);
            this.pnlSetMarkPosition.Name = "pnlSetMarkPosition";
            this.pnlSetMarkPosition.Size = new System.Drawing.Size(238, 30);
            this.pnlSetMarkPosition.TabIndex = 6;
            this.pnlSetMarkPosition.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "X";
            // 
            // tbXpos
            // 
            this.tbXpos.DecimalPlaces = 3;
            this.tbXpos.Location = new System.Drawing.Point(30, 3);
            this.tbXpos.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.tbXpos.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            -2147483648});
            this.tbXpos.Name = "tbXpos";
            this.tbXpos.Size = new System.Drawing.Size(67, 21);
            this.tbXpos.TabIndex = 55;
            // 
            // tbYpos
            // 
            this.tbYpos.DecimalPlaces = 3;
            this.tbYpos.Location = new System.Drawing.Point(121, 3);
            this.tbYpos.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.tbYpos.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            -2147483648});
            this.tbYpos.Name = "tbYpos";
            this.tbYpos.Size = new System.Drawing.Size(67, 21);
            this.tbYpos.TabIndex = 57;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(104, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 56;
            this.label2.Text = "Y";
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(194, 2);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(39, 23);
            this.btnSet.TabIndex = 58;
            this.btnSet.Text = "Set";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // CamView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlSetMarkPosition);
            this.Controls.Add(this.cogDisplay0);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CamView";
            this.Size = new System.Drawing.Size(458, 390);
            ((System.ComponentModel.ISupportInitialize)(this.cogDisplay0)).EndInit();
            this.pnlSetMarkPosition.ResumeLayout(false);
            this.pnlSetMarkPosition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbXpos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbYpos)).EndInit();
            this.ResumeLayout(false);
        }

        private Cognex.VisionPro.Display.CogDisplay cogDisplay0;
        private System.Windows.Forms.Panel pnlSetMarkPosition;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown tbYpos;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown tbXpos;
        private System.Windows.Forms.Button btnSet;
    }
}
