namespace Pelvitia.MyCloudBoard.Device.Desktop.Dialog
{
    partial class ProgressDialog
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picTitle;
        private System.Windows.Forms.PictureBox picLocal;
        private System.Windows.Forms.PictureBox picServer;
        private System.Windows.Forms.PictureBox picTrans;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer timerTrans;
        private System.Windows.Forms.Label lblSendByte;
        private System.Windows.Forms.Timer timerConnect;
        private System.Windows.Forms.Label lblFooter;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
            this.lblTitle = new System.Windows.Forms.Label();
            this.picTitle = new System.Windows.Forms.PictureBox();
            this.picLocal = new System.Windows.Forms.PictureBox();
            this.picServer = new System.Windows.Forms.PictureBox();
            this.picTrans = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timerTrans = new System.Windows.Forms.Timer(this.components);
            this.lblSendByte = new System.Windows.Forms.Label();
            this.timerConnect = new System.Windows.Forms.Timer(this.components);
            this.lblFooter = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLocal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTrans)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Meiryo UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(10, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(550, 36);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picTitle
            // 
            this.picTitle.BackgroundImage = global::Pelvitia.MyCloudBoard.Device.Desktop.Properties.Resources.bg_title_001;
            this.picTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.picTitle.Location = new System.Drawing.Point(0, 0);
            this.picTitle.Name = "picTitle";
            this.picTitle.Size = new System.Drawing.Size(568, 44);
            this.picTitle.TabIndex = 2;
            this.picTitle.TabStop = false;
            // 
            // picLocal
            // 
            this.picLocal.Image = global::Pelvitia.MyCloudBoard.Device.Desktop.Properties.Resources.ico_img_pc_l;
            this.picLocal.Location = new System.Drawing.Point(128, 104);
            this.picLocal.Name = "picLocal";
            this.picLocal.Size = new System.Drawing.Size(72, 72);
            this.picLocal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLocal.TabIndex = 3;
            this.picLocal.TabStop = false;
            // 
            // picServer
            // 
            this.picServer.Location = new System.Drawing.Point(408, 104);
            this.picServer.Name = "picServer";
            this.picServer.Size = new System.Drawing.Size(72, 72);
            this.picServer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picServer.TabIndex = 3;
            this.picServer.TabStop = false;
            // 
            // picTrans
            // 
            this.picTrans.Image = global::Pelvitia.MyCloudBoard.Device.Desktop.Properties.Resources.ico_img_transmission_0001;
            this.picTrans.Location = new System.Drawing.Point(216, 128);
            this.picTrans.Name = "picTrans";
            this.picTrans.Size = new System.Drawing.Size(176, 17);
            this.picTrans.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picTrans.TabIndex = 4;
            this.picTrans.TabStop = false;
            this.picTrans.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblStatus.Location = new System.Drawing.Point(149, 277);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(300, 89);
            this.lblStatus.TabIndex = 5;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progress
            // 
            this.progress.Location = new System.Drawing.Point(124, 343);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(350, 18);
            this.progress.TabIndex = 6;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblMessage.Location = new System.Drawing.Point(124, 377);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(350, 50);
            this.lblMessage.TabIndex = 5;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(222, 410);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(140, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // timerTrans
            // 
            this.timerTrans.Interval = 20;
            this.timerTrans.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // lblSendByte
            // 
            this.lblSendByte.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblSendByte.Location = new System.Drawing.Point(208, 152);
            this.lblSendByte.Name = "lblSendByte";
            this.lblSendByte.Size = new System.Drawing.Size(192, 16);
            this.lblSendByte.TabIndex = 5;
            this.lblSendByte.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSendByte.Visible = false;
            // 
            // timerConnect
            // 
            this.timerConnect.Enabled = true;
            this.timerConnect.Interval = 80;
            this.timerConnect.Tick += new System.EventHandler(this.timerConnect_Tick);
            // 
            // lblFooter
            // 
            this.lblFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(69)))), ((int)(((byte)(114)))));
            this.lblFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblFooter.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblFooter.ForeColor = System.Drawing.Color.White;
            this.lblFooter.Location = new System.Drawing.Point(0, 434);
            this.lblFooter.Name = "lblFooter";
            this.lblFooter.Size = new System.Drawing.Size(568, 24);
            this.lblFooter.TabIndex = 12;
            this.lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressDialog
            // 
            this.AcceptButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(568, 458);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblSendByte);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.picTrans);
            this.Controls.Add(this.picServer);
            this.Controls.Add(this.picLocal);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picTitle);
            this.Controls.Add(this.lblFooter);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "ProgressDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressDialog_FormClosing);
            this.Shown += new System.EventHandler(this.ProgressDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.picTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLocal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTrans)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }
}
