/*
 * Shows a modal settings form that edits the login ID, password and auto-login flag of a
 * CommonSettingEntity supplied by the caller. The parameterless ShowDialog copies the entity's
 * values into the text boxes and radio buttons before showing the form, and the other show
 * overloads throw. The save button checks the input, writes it back into that same entity and
 * passes it to CommonSettingManager.SaveAsync. The form closes only when that call does not throw.
 * While the save runs, _IsProcessing makes SettingDialog_FormClosing cancel any close request.
 */
using System;
using System.Windows.Forms;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;
using Pelvitia.MyCloudBoard.Device.Desktop.Properties;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Dialog
{
    /// <summary>
    /// クラウド上の看板の設定画面を表示するクラス。
    /// </summary>
    public class SettingDialog : Form
    {
        #region フィールド

        /// <summary>
        /// ユーザ登録時で入力されたメールアドレス。
        /// </summary>
        private string _MailAddress;

        /// <summary>
        /// ユーザ登録時で入力されたパスワード。
        /// </summary>
        private string _Password;

        /// <summary>
        /// 自動ログインの状態。
        /// </summary>
        private bool _AutoLogin;

        /// <summary>
        /// 処理中フラグ。
        /// </summary>
        private bool _IsProcessing;

        /// <summary>
        /// 共通設定の保存設定。
        /// </summary>
        private CommonSettingEntity _CommonSetting;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// SettingDialogのコンストラクタ。
        /// </summary>
        /// <param name="commonSetting">登録されている共通設定の保存先エンティティ。</param>
        public SettingDialog(CommonSettingEntity commonSetting)
        {
            // テーマの毎の見た目の文字サイズの違いを補正
            InitializeComponent();
            // Runs after InitializeComponent, so it replaces the 568 x 456 client size set there
            // with 584 x 496.
            ClientSize = new System.Drawing.Size(584, 496);

            // タイトル設定
            this.Text = Resources.Window_Title;
            // lblTitle has a transparent background, so making picTitle its parent lets it draw
            // over the title image. Its Location of (10, 4) then counts from picTitle's corner.
            lblTitle.Parent = picTitle;
            lblTitle.Text = Resources.Setting_Header;
            lblMailAddress.Text = Resources.Setting_MailAddress;
            lblPassword.Text = Resources.Setting_Password;
            lblFooter.Text = Resources.Window_Footer;

            // ラベル設定
            LoginSettingGroupBox.Text = Resources.Setting_Login_GroupBox;
            rbtOnAutoLogin.Text = Resources.Setting_OnAutoLogin;
            rbtOffAutoLogin.Text = Resources.Setting_OffAutoLogin;
            btnSetting.Text = Resources.Setting_Save;
            btnCancel.Text = Resources.Setting_Cancel;
            // These repeat the limits of 128 and 255 characters that InitializeComponent already
            // sets.
            txtMailAddress.MaxLength = 128;
            txtPassword.MaxLength = 255;

            // Only the reference is kept, and SaveSetting assigns to this object, so the caller's
            // entity reflects any edits after a save.
            _CommonSetting = commonSetting;
        }
        #endregion コンストラクタ


        #region パブリック メソッド

        /// <summary>
        /// ダイアログを表示する。
        /// ※ 本クラスではオーバーロードすることができないため、オーバーロード版でErrorとなる。
        /// </summary>
        /// <exception cref="System.NotSupportedException">オーバーロード版が実行された場合。</exception>
        public new void Show()
        {
            // Only the parameterless ShowDialog below loads the stored values into the controls,
            // so each other way of showing the form is refused.
            throw new NotSupportedException();
        }

        /// <summary>
        /// ダイアログを表示する。
        /// ※ 本クラスではオーバーロードすることができないため、オーバーロード版でErrorとなる。
        /// </summary>
        /// <param name="owner">親フォーム。</param>
        /// <exception cref="System.NotSupportedException">オーバーロード版が実行された場合。</exception>
        public new void Show(IWin32Window owner)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// モーダルダイアログを表示する。
        /// </summary>
        /// <param name="owner">親フォーム。</param>
        /// <returns>モーダルのダイアログ結果。</returns>
        /// <exception cref="System.NotSupportedException">オーバーロード版が実行された場合。</exception>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// モーダルダイアログを表示する。
        /// </summary>
        /// <returns>モーダルのダイアログ結果。</returns>
        public new DialogResult ShowDialog()
        {
            // Read again on every call, so reopening the dialog shows whatever the entity holds at
            // that moment.
            _MailAddress = _CommonSetting.LoginId;
            _Password = _CommonSetting.Password;
            _AutoLogin = _CommonSetting.IsAutoLogin;

            txtMailAddress.Text = _MailAddress;
            txtPassword.Text = _Password;

            // 自動ログイン設定
            if (_AutoLogin)
            {
                // Checking a radio button raises AutoLogin_CheckedChanged, which enables or
                // disables the credential fields to match the stored flag before the form appears.
                // Both buttons sit in LoginSettingGroupBox, so checking one clears the other.
                rbtOnAutoLogin.Checked = true;
                ActiveControl = rbtOnAutoLogin;
            }
            else
            {
                rbtOffAutoLogin.Checked = true;
                ActiveControl = rbtOffAutoLogin;
            }

            // Blocks until the form is closed by SaveSetting, Cancel_Click or the cancel button.
            return base.ShowDialog();
        }
        #endregion


        #region プライベート メソッド

        /// <summary>
        /// コントロールを無効化する。
        /// </summary>
        /// <param name="enabled">有効・無効を示すフラグ。</param>
        private void ControlEnabled(bool enabled)
        {
            // Disabling the form disables every child control with it, which blocks input while
            // the save runs.
            Enabled = enabled;
        }

        /// <summary>
        /// 自動ログイン設定欄を無効化する。
        /// </summary>
        /// <param name="enabled">有効・無効を示すフラグ。</param>
        private void AutoLoginEnabled(bool enabled)
        {
            // The radio buttons are left enabled, so the user can always switch auto-login back
            // on.
            lblMailAddress.Enabled = enabled;
            lblPassword.Enabled = enabled;

            txtMailAddress.Enabled = enabled;
            txtPassword.Enabled = enabled;
        }

        /// <summary>
        /// 共通設定を保存する。
        /// </summary>
        private void SaveSetting()
        {
            // Stays false unless SaveAsync returns without throwing. The finally block reads it to
            // decide whether to close.
            bool isSuccess = false;

            // Only the login ID is trimmed. A login ID of "  " counts as empty, but a password of
            // " " counts as entered.
            string loginId = txtMailAddress.Text.Trim();
            string password = txtPassword.Text;
            bool exstingLoginId = loginId != null && loginId.Length > 0;
            bool exstingPassword = password != null && password.Length > 0;

            // Input is checked only when auto-login is on. When it is off, the text boxes are
            // ignored.
            if (rbtOnAutoLogin.Checked)
            {
                // This combined case must come first. Otherwise, blank values for both fields
                // would show only WDVW1002.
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
                // Clears any message left from an earlier failed attempt.
                lblErrorMessage.Text = string.Empty;

                _CommonSetting.LoginId = loginId;
                _CommonSetting.Password = password;
            }
            else
            {
                // Turning auto-login off erases the stored credentials, whatever is still typed in
                // the boxes.
                _CommonSetting.LoginId = null;
                _CommonSetting.Password = null;
            }
            // 入力チェックを通った後で設定に反映する
            _CommonSetting.IsAutoLogin = rbtOnAutoLogin.Checked;

            try
            {
                Cursor = Cursors.WaitCursor;
                ControlEnabled(false);

                // While this is true, SettingDialog_FormClosing cancels closes from the title bar,
                // the Esc key or the cancel button.
                _IsProcessing = true;
                // Only an exception thrown by this call itself reaches the catch block below.
                CommonSettingManager.SaveAsync(_CommonSetting);
                isSuccess = true;
            }
            catch
            {
                // The form stays open after a failure, but the entity has already been changed by
                // the assignments above.
                MessageBoxUtility.Show("WDCE1033");
            }
            finally
            {
                // Must run before Close. If _IsProcessing were still true,
                // SettingDialog_FormClosing would cancel that Close.
                Cursor = Cursors.Arrow;
                _IsProcessing = false;
                ControlEnabled(true);

                if (isSuccess)
                {
                    Close();
                }
            }
        }
        #endregion


        #region イベント

        /// <summary>
        /// 自動ログインラジオボタンのアクティブイベントを行う。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト。</param>
        /// <param name="e">イベントがハンドルされていることを示す値。</param>
        private void AutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            //「: ON」の場合は都度ログイン欄を使用可能とする。
            if (rbtOnAutoLogin.Checked)
            {
                // Switching buttons raises CheckedChanged on both of them. This handler reads the
                // current state rather than the sender, so both events lead to the same result.
                AutoLoginEnabled(true);
                return;
            }

            //「: OFF」の場合は都度ログイン欄を使用不可とする。
            if (rbtOffAutoLogin.Checked)
            {
                AutoLoginEnabled(false);
            }
        }

        /// <summary>
        /// 保存ボタンクリックイベントを行う。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト。</param>
        /// <param name="e">イベントがハンドルされていることを示す値。</param>
        private void Setting_Click(object sender, EventArgs e)
        {
            SaveSetting();
        }

        /// <summary>
        /// キャンセルボタンクリックイベントを行う。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト。</param>
        /// <param name="e">イベントがハンドルされていることを示す値。</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            // btnCancel also has DialogResult.Cancel, which closes the modal form by itself. This
            // Close call covers the same path.
            Close();
        }

        /// <summary>
        /// ダイアログが閉じる時のイベントを行う。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト。</param>
        /// <param name="e">イベントがハンドルされていることを示す値。</param>
        private void SettingDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // True only between the start of the save attempt and the finally block of
            // SaveSetting.
            if (_IsProcessing)
            {
                e.Cancel = true;
            }
        }
        #endregion


        #region デザイナ

        private System.ComponentModel.IContainer components;
        private Label lblFooter;
        private Label lblTitle;
        private PictureBox picTitle;
        private GroupBox LoginSettingGroupBox;
        private Label lblPassword;
        private Label lblMailAddress;
        private RadioButton rbtOffAutoLogin;
        private RadioButton rbtOnAutoLogin;
        private TextBox txtPassword;
        private TextBox txtMailAddress;
        private Button btnCancel;
        private Button btnSetting;
        /// <summary>
        /// Holds the red validation text that SaveSetting sets or clears.
        /// </summary>
        private Label lblErrorMessage;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップする。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when called from Dispose(), not from a finalizer. The
            // base call then disposes the form and its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 画面のコントロールを初期化する。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingDialog));
            lblFooter = new Label();
            lblTitle = new Label();
            picTitle = new PictureBox();
            LoginSettingGroupBox = new GroupBox();
            txtPassword = new TextBox();
            lblPassword = new Label();
            txtMailAddress = new TextBox();
            lblMailAddress = new Label();
            rbtOffAutoLogin = new RadioButton();
            rbtOnAutoLogin = new RadioButton();
            btnCancel = new Button();
            btnSetting = new Button();
            lblErrorMessage = new Label();
            ((System.ComponentModel.ISupportInitialize)picTitle).BeginInit();
            LoginSettingGroupBox.SuspendLayout();
            SuspendLayout();

            // lblFooter
            lblFooter.BackColor = System.Drawing.Color.FromArgb(30, 69, 114);
            lblFooter.Dock = DockStyle.Bottom;
            lblFooter.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblFooter.ForeColor = System.Drawing.Color.White;
            lblFooter.Location = new System.Drawing.Point(0, 434);
            lblFooter.Name = "lblFooter";
            lblFooter.Size = new System.Drawing.Size(568, 24);
            lblFooter.TabIndex = 11;
            lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lblTitle
            lblTitle.BackColor = System.Drawing.Color.Transparent;
            lblTitle.Font = new System.Drawing.Font("Meiryo UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblTitle.ForeColor = System.Drawing.Color.White;
            lblTitle.Location = new System.Drawing.Point(10, 4);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(554, 36);
            lblTitle.TabIndex = 0;
            lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // picTitle
            picTitle.BackgroundImage = Resources.bg_title_001;
            picTitle.Dock = DockStyle.Top;
            picTitle.Location = new System.Drawing.Point(0, 0);
            picTitle.Name = "picTitle";
            picTitle.Size = new System.Drawing.Size(568, 44);
            picTitle.TabIndex = 12;
            picTitle.TabStop = false;

            // LoginSettingGroupBox
            LoginSettingGroupBox.Controls.Add(txtPassword);
            LoginSettingGroupBox.Controls.Add(lblPassword);
            LoginSettingGroupBox.Controls.Add(txtMailAddress);
            LoginSettingGroupBox.Controls.Add(lblMailAddress);
            LoginSettingGroupBox.Controls.Add(rbtOffAutoLogin);
            LoginSettingGroupBox.Controls.Add(rbtOnAutoLogin);
            LoginSettingGroupBox.Font = new System.Drawing.Font("Meiryo UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            LoginSettingGroupBox.Location = new System.Drawing.Point(28, 83);
            LoginSettingGroupBox.Name = "LoginSettingGroupBox";
            LoginSettingGroupBox.Size = new System.Drawing.Size(494, 212);
            LoginSettingGroupBox.TabIndex = 13;
            LoginSettingGroupBox.TabStop = false;

            // txtPassword
            txtPassword.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            txtPassword.ImeMode = ImeMode.Disable;
            txtPassword.Location = new System.Drawing.Point(141, 122);
            txtPassword.MaxLength = 255;
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '●';
            txtPassword.Size = new System.Drawing.Size(326, 24);
            txtPassword.TabIndex = 15;
            txtPassword.WordWrap = false;

            // lblPassword
            lblPassword.AutoSize = true;
            lblPassword.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblPassword.Location = new System.Drawing.Point(48, 124);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new System.Drawing.Size(0, 17);
            lblPassword.TabIndex = 3;

            // txtMailAddress
            txtMailAddress.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            txtMailAddress.ImeMode = ImeMode.Disable;
            txtMailAddress.Location = new System.Drawing.Point(141, 82);
            txtMailAddress.MaxLength = 128;
            txtMailAddress.Name = "txtMailAddress";
            txtMailAddress.Size = new System.Drawing.Size(326, 24);
            txtMailAddress.TabIndex = 14;
            txtMailAddress.WordWrap = false;

            // lblMailAddress
            lblMailAddress.AutoSize = true;
            lblMailAddress.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblMailAddress.Location = new System.Drawing.Point(45, 82);
            lblMailAddress.Name = "lblMailAddress";
            lblMailAddress.Size = new System.Drawing.Size(0, 17);
            lblMailAddress.TabIndex = 2;

            // rbtOffAutoLogin
            rbtOffAutoLogin.AutoSize = true;
            rbtOffAutoLogin.Font = new System.Drawing.Font("Meiryo UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            rbtOffAutoLogin.Location = new System.Drawing.Point(30, 168);
            rbtOffAutoLogin.Name = "rbtOffAutoLogin";
            rbtOffAutoLogin.Size = new System.Drawing.Size(14, 13);
            rbtOffAutoLogin.TabIndex = 1;
            rbtOffAutoLogin.TabStop = true;
            rbtOffAutoLogin.UseVisualStyleBackColor = true;
            rbtOffAutoLogin.CheckedChanged += new EventHandler(AutoLogin_CheckedChanged);

            // rbtOnAutoLogin
            rbtOnAutoLogin.AutoSize = true;
            rbtOnAutoLogin.Font = new System.Drawing.Font("Meiryo UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            rbtOnAutoLogin.Location = new System.Drawing.Point(30, 41);
            rbtOnAutoLogin.Name = "rbtOnAutoLogin";
            rbtOnAutoLogin.Size = new System.Drawing.Size(14, 13);
            rbtOnAutoLogin.TabIndex = 0;
            rbtOnAutoLogin.TabStop = true;
            rbtOnAutoLogin.UseVisualStyleBackColor = true;
            rbtOnAutoLogin.CheckedChanged += new EventHandler(AutoLogin_CheckedChanged);

            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnCancel.Location = new System.Drawing.Point(408, 410);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(140, 28);
            btnCancel.TabIndex = 15;
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(Cancel_Click);

            // btnSetting
            btnSetting.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnSetting.Location = new System.Drawing.Point(240, 410);
            btnSetting.Name = "btnSetting";
            btnSetting.Size = new System.Drawing.Size(140, 28);
            btnSetting.TabIndex = 14;
            btnSetting.UseVisualStyleBackColor = true;
            btnSetting.Click += new EventHandler(Setting_Click);

            // lblErrorMessage
            lblErrorMessage.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            lblErrorMessage.Location = new System.Drawing.Point(72, 320);
            lblErrorMessage.Name = "lblErrorMessage";
            lblErrorMessage.Size = new System.Drawing.Size(400, 16);
            lblErrorMessage.TabIndex = 16;

            // SettingDialog
            AcceptButton = btnSetting;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(568, 458);
            Controls.Add(lblErrorMessage);
            Controls.Add(lblTitle);
            Controls.Add(btnCancel);
            Controls.Add(btnSetting);
            Controls.Add(LoginSettingGroupBox);
            Controls.Add(lblFooter);
            Controls.Add(picTitle);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            ImeMode = ImeMode.Off;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "SettingDialog";
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += new FormClosingEventHandler(SettingDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)picTitle).EndInit();
            LoginSettingGroupBox.ResumeLayout(false);
            LoginSettingGroupBox.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
