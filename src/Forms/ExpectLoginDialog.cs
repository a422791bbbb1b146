/*
 * Confirms an auto-login with the saved account. It shows the saved login ID and offers login,
 * change-account and cancel. Change and cancel close through their preset DialogResult values,
 * Retry and Cancel. The login button calls LoginForm.Login with the saved ID and password and
 * auto-login on. It closes with OK on success, or shows the failure message and closes with Abort,
 * so the caller picks the next step from the result alone.
 */
using System;
using System.Windows.Forms;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;
using Pelvitia.MyCloudBoard.Device.Desktop.Properties;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Forms
{
    /// <summary>
    /// 自動ログイン時に、保存されているアカウントでのログインを確認するダイアログ。
    /// OK：ログイン成功、Retry：ログイン変更、Abort：ログイン失敗、Cancel：キャンセル。
    /// </summary>
    public class ExpectLoginDialog : Form
    {
        #region フィールド

        /// <summary>
        /// 共通設定の保存設定。
        /// </summary>
        private CommonSettingEntity _CommonSetting;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// ExpectLoginDialogのコンストラクタ。
        /// </summary>
        /// <param name="setting">登録されている共通設定の保存先エンティティ。</param>
        public ExpectLoginDialog(CommonSettingEntity setting)
        {
            InitializeComponent();

            // タイトル設定
            this.Text = Resources.Window_Title;
            // Making the label a child of the picture box lets its Transparent background show the
            // title image. With the form as parent, the label would show the form's white
            // background instead.
            lblTitle.Parent = picTitle;
            lblTitle.Text = Resources.Login_Header;
            lblFooter.Text = Resources.Window_Footer;

            // ラベル設定
            lblAccount.Text = Resources.ExpectLogin_Account;
            lblLoginId.Text = setting.LoginId;
            btnLogin.Text = Resources.Login_Login;
            btnChangeLogin.Text = Resources.ExpectLogin_ChangeLogin;
            btnCancel.Text = Resources.Setting_Cancel;

            // Kept so that Login_Click can use the saved ID and decrypted password.
            _CommonSetting = setting;
        }

        #endregion


        #region イベント

        /// <summary>
        /// ログインボタンクリックイベントを行う。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト。</param>
        /// <param name="e">イベントがハンドルされていることを示す値。</param>
        private void Login_Click(object sender, EventArgs e)
        {
            string messageId;
            try
            {
                Cursor = Cursors.WaitCursor;
                // The form is disabled while the synchronous login runs, so repeated clicks cannot
                // start a second login. The finally block restores the form even if Login throws.
                Enabled = false;
                // Passing true keeps auto-login set for the account that was confirmed.
                messageId = LoginForm.Login(_CommonSetting.LoginId, _CommonSetting.Password, true);
            }
            finally
            {
                Cursor = Cursors.Arrow;
                Enabled = true;
            }

            // Login returns null on success, or a message ID on failure.
            if (null == messageId)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            MessageBoxUtility.Show(messageId);
            // Assigning DialogResult closes the modal dialog. This runs only after the message box
            // has been dismissed.
            DialogResult = DialogResult.Abort;
        }

        #endregion


        #region デザイナ

        private Label lblFooter;
        private Label lblTitle;
        private PictureBox picTitle;
        private Label lblAccount;
        private Label lblLoginId;
        private Button btnLogin;
        private Button btnChangeLogin;
        private Button btnCancel;

        /// <summary>
        /// 画面のコントロールを初期化する。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog.SettingDialog));
            lblFooter = new Label();
            lblTitle = new Label();
            picTitle = new PictureBox();
            lblAccount = new Label();
            lblLoginId = new Label();
            btnLogin = new Button();
            btnChangeLogin = new Button();
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)picTitle).BeginInit();
            SuspendLayout();

            // lblFooter
            lblFooter.BackColor = System.Drawing.Color.FromArgb(30, 69, 114);
            lblFooter.Dock = DockStyle.Bottom;
            lblFooter.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblFooter.ForeColor = System.Drawing.Color.White;
            lblFooter.Name = "lblFooter";
            lblFooter.Size = new System.Drawing.Size(568, 24);
            lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lblTitle
            lblTitle.BackColor = System.Drawing.Color.Transparent;
            lblTitle.Font = new System.Drawing.Font("Meiryo UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblTitle.ForeColor = System.Drawing.Color.White;
            lblTitle.Location = new System.Drawing.Point(10, 4);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(554, 36);
            lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // picTitle
            picTitle.BackgroundImage = Resources.bg_title_001;
            picTitle.Dock = DockStyle.Top;
            picTitle.Name = "picTitle";
            picTitle.Size = new System.Drawing.Size(568, 44);
            picTitle.TabStop = false;

            // lblAccount
            lblAccount.AutoSize = true;
            lblAccount.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblAccount.Location = new System.Drawing.Point(72, 80);
            lblAccount.Name = "lblAccount";

            // lblLoginId
            lblLoginId.AutoSize = true;
            lblLoginId.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblLoginId.Location = new System.Drawing.Point(96, 112);
            lblLoginId.Name = "lblLoginId";

            // btnLogin
            btnLogin.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnLogin.Location = new System.Drawing.Point(72, 172);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new System.Drawing.Size(140, 28);
            btnLogin.TabIndex = 0;
            btnLogin.UseVisualStyleBackColor = true;
            btnLogin.Click += new EventHandler(Login_Click);

            // btnChangeLogin
            btnChangeLogin.DialogResult = DialogResult.Retry;
            btnChangeLogin.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnChangeLogin.Location = new System.Drawing.Point(240, 172);
            btnChangeLogin.Name = "btnChangeLogin";
            btnChangeLogin.Size = new System.Drawing.Size(140, 28);
            btnChangeLogin.TabIndex = 1;
            btnChangeLogin.UseVisualStyleBackColor = true;

            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnCancel.Location = new System.Drawing.Point(408, 172);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(140, 28);
            btnCancel.TabIndex = 2;
            btnCancel.UseVisualStyleBackColor = true;

            // ExpectLoginDialog
            AcceptButton = btnLogin;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(568, 240);
            Controls.Add(lblTitle);
            Controls.Add(lblAccount);
            Controls.Add(lblLoginId);
            Controls.Add(btnLogin);
            Controls.Add(btnChangeLogin);
            Controls.Add(btnCancel);
            Controls.Add(lblFooter);
            Controls.Add(picTitle);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "ExpectLoginDialog";
            StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)picTitle).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
