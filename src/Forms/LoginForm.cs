/*
 * Login window that takes an e-mail address and a password. It checks that both are entered, then
 * logs in through the static Login. Login maps the certification result, or any exception, to a
 * message ID, with null meaning success. On success the form closes with OK. On failure it stays
 * open, shows the message and puts focus on the password. The saved settings only prefill the
 * address and the auto-login box. Login is also called by ExpectLoginDialog with the saved
 * credentials.
 */
using System;
using System.Windows.Forms;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;
using Pelvitia.MyCloudBoard.Device.Desktop.Properties;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Forms
{
    /// <summary>
    /// クラウドへのログイン画面を表示するクラス。
    /// </summary>
    public class LoginForm : Form
    {
        #region コンストラクタ

        /// <summary>
        /// LoginFormのコンストラクタ。
        /// </summary>
        /// <param name="setting">登録されている共通設定の保存先エンティティ。</param>
        public LoginForm(CommonSettingEntity setting)
        {
            InitializeComponent();

            // タイトル設定
            this.Text = Resources.Window_Title;
            lblTitle.Parent = picTitle;
            lblTitle.Text = Resources.Login_Header;
            lblFooter.Text = Resources.Window_Footer;

            // ラベル設定
            lblMailAddress.Text = Resources.Setting_MailAddress;
            lblPassword.Text = Resources.Setting_Password;
            chkAutoLogin.Text = Resources.Login_AutoLogin;
            btnLogin.Text = Resources.Login_Login;
            btnCancel.Text = Resources.Setting_Cancel;

            txtMailAddress.Text = setting.LoginId;
            chkAutoLogin.Checked = setting.IsAutoLogin;
            // With a saved ID, the user only needs to type the password, so focus starts there.
            // Otherwise focus starts on the address.
            ActiveControl = string.IsNullOrEmpty(setting.LoginId) ? txtMailAddress : txtPassword;
        }

        #endregion


        #region パブリック メソッド

        /// <summary>
        /// ログインを行い、失敗した場合はそのメッセージIDを返す。
        /// </summary>
        /// <param name="loginId">ログインID（メールアドレス）。</param>
        /// <param name="password">パスワード。</param>
        /// <param name="isAutoLogin">自動ログインを設定するか。</param>
        /// <returns>成功時はnull、失敗時はメッセージID。</returns>
        public static string Login(string loginId, string password, bool isAutoLogin)
        {
            // Every exception from the login call becomes "WDCE1036", so callers only ever get
            // null or a message ID and need no exception handling.
            try
            {
                // Normal, AuthError and Offline each get their own message. Every other result
                // falls through to the default.
                switch (CertificationControl.LoginAsync(loginId, password, isAutoLogin))
                {
                    case DDCCode.DataControlResultType.Normal:
                        return null;
                    case DDCCode.DataControlResultType.AuthError:
                        // メールアドレスまたはパスワードの誤り
                        return "WDVW1004";
                    case DDCCode.DataControlResultType.Offline:
                        // オフライン
                        return "WDVE1016";
                    default:
                        // その他のログイン失敗
                        return "WDCE1035";
                }
            }
            catch
            {
                // クラウドに接続できない
                return "WDCE1036";
            }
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
            // Only the address is trimmed, so "  user  " becomes "user". The password is used
            // exactly as typed, so a password of one space counts as entered.
            string loginId = txtMailAddress.Text.Trim();
            string password = txtPassword.Text;
            bool exstingLoginId = loginId.Length > 0;
            bool exstingPassword = password.Length > 0;

            // The both-empty check must come first. Otherwise an empty form would show only the
            // missing-address message.
            if (!exstingLoginId && !exstingPassword)
            {
                lblErrorMessage.Text = ResourceManager.GetMessage("WDVW1001");
                ActiveControl = txtMailAddress;
                return;
            }
            if (!exstingLoginId)
            {
                lblErrorMessage.Text = ResourceManager.GetMessage("WDVW1002");
                ActiveControl = txtMailAddress;
                return;
            }
            if (!exstingPassword)
            {
                lblErrorMessage.Text = ResourceManager.GetMessage("WDVW1003");
                ActiveControl = txtPassword;
                return;
            }
            // Clears the previous error before the new attempt.
            lblErrorMessage.Text = string.Empty;

            string messageId;
            try
            {
                Cursor = Cursors.WaitCursor;
                // The form is disabled during the blocking login to stop repeated submits. The
                // finally block restores the cursor and the form whatever Login does.
                Enabled = false;
                // The checkbox value decides whether auto-login is set by this login.
                messageId = Login(loginId, password, chkAutoLogin.Checked);
            }
            finally
            {
                Cursor = Cursors.Arrow;
                Enabled = true;
            }

            if (null == messageId)
            {
                // Closing with OK lets the caller continue as logged in.
                DialogResult = DialogResult.OK;
                return;
            }
            // 失敗時は画面を閉じずに再入力を待つ
            lblErrorMessage.Text = ResourceManager.GetMessage(messageId);
            // Focus returns to the password, the field most likely to need retyping.
            ActiveControl = txtPassword;
        }

        #endregion


        #region デザイナ

        private Label lblFooter;
        private Label lblTitle;
        private PictureBox picTitle;
        private Label lblMailAddress;
        private Label lblPassword;
        private TextBox txtMailAddress;
        private TextBox txtPassword;
        private CheckBox chkAutoLogin;
        private Button btnLogin;
        private Button btnCancel;
        private Label lblErrorMessage;

        /// <summary>
        /// 画面のコントロールを初期化する。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dialog.SettingDialog));
            lblFooter = new Label();
            lblTitle = new Label();
            picTitle = new PictureBox();
            lblMailAddress = new Label();
            lblPassword = new Label();
            txtMailAddress = new TextBox();
            txtPassword = new TextBox();
            chkAutoLogin = new CheckBox();
            btnLogin = new Button();
            btnCancel = new Button();
            lblErrorMessage = new Label();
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

            // lblMailAddress
            lblMailAddress.AutoSize = true;
            lblMailAddress.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblMailAddress.Location = new System.Drawing.Point(72, 82);
            lblMailAddress.Name = "lblMailAddress";

            // txtMailAddress
            txtMailAddress.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            txtMailAddress.ImeMode = ImeMode.Disable;
            txtMailAddress.Location = new System.Drawing.Point(196, 80);
            txtMailAddress.MaxLength = DDCCode.MAX_LOGINID_LEN;
            txtMailAddress.Name = "txtMailAddress";
            txtMailAddress.Size = new System.Drawing.Size(300, 24);
            txtMailAddress.TabIndex = 0;

            // lblPassword
            lblPassword.AutoSize = true;
            lblPassword.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblPassword.Location = new System.Drawing.Point(72, 124);
            lblPassword.Name = "lblPassword";

            // txtPassword
            txtPassword.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            txtPassword.ImeMode = ImeMode.Disable;
            txtPassword.Location = new System.Drawing.Point(196, 122);
            txtPassword.MaxLength = DDCCode.MAX_PASSWORD_LEN;
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '●';
            txtPassword.Size = new System.Drawing.Size(300, 24);
            txtPassword.TabIndex = 1;

            // chkAutoLogin
            chkAutoLogin.AutoSize = true;
            chkAutoLogin.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            chkAutoLogin.Location = new System.Drawing.Point(196, 164);
            chkAutoLogin.Name = "chkAutoLogin";
            chkAutoLogin.TabIndex = 2;
            chkAutoLogin.UseVisualStyleBackColor = true;

            // lblErrorMessage
            lblErrorMessage.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            lblErrorMessage.Location = new System.Drawing.Point(72, 204);
            lblErrorMessage.Name = "lblErrorMessage";
            lblErrorMessage.Size = new System.Drawing.Size(424, 36);

            // btnLogin
            btnLogin.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnLogin.Location = new System.Drawing.Point(240, 256);
            btnLogin.Name = "btnLogin";
            btnLogin.Size = new System.Drawing.Size(140, 28);
            btnLogin.TabIndex = 3;
            btnLogin.UseVisualStyleBackColor = true;
            btnLogin.Click += new EventHandler(Login_Click);

            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnCancel.Location = new System.Drawing.Point(408, 256);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(140, 28);
            btnCancel.TabIndex = 4;
            btnCancel.UseVisualStyleBackColor = true;

            // LoginForm
            AcceptButton = btnLogin;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(568, 320);
            Controls.Add(lblTitle);
            Controls.Add(lblMailAddress);
            Controls.Add(txtMailAddress);
            Controls.Add(lblPassword);
            Controls.Add(txtPassword);
            Controls.Add(chkAutoLogin);
            Controls.Add(lblErrorMessage);
            Controls.Add(btnLogin);
            Controls.Add(btnCancel);
            Controls.Add(lblFooter);
            Controls.Add(picTitle);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "LoginForm";
            StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)picTitle).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
