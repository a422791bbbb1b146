/*
 * Shows a long text, such as a file list, in a read-only scrollable box with a single button. That
 * button is both the accept and the cancel button, so Enter, Esc and a click all close the dialog
 * with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Dialog
{
    /// <summary>
    /// 複数行のメッセージ（ファイル一覧など）をスクロールして表示するダイアログ。
    /// </summary>
    public class MultiLineMessageDialog : Form
    {
        #region コンストラクタ

        /// <summary>
        /// MultiLineMessageDialogのコンストラクタ。
        /// </summary>
        /// <param name="title">タイトル。</param>
        /// <param name="message">メッセージ。</param>
        /// <param name="buttonText">ボタンの文字列。</param>
        public MultiLineMessageDialog(string title, string message, string buttonText)
        {
            InitializeComponent();

            Text = title;
            // 改行コードをテキストボックス用（CRLF）に揃える
            txtMessage.Text = message.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            // Puts the caret at the start with nothing selected.
            txtMessage.Select(0, 0);
            btnOK.Text = buttonText;
        }

        #endregion


        #region デザイナ

        private TextBox txtMessage;
        private Button btnOK;

        /// <summary>
        /// 画面のコントロールを初期化する。
        /// </summary>
        private void InitializeComponent()
        {
            txtMessage = new TextBox();
            btnOK = new Button();
            SuspendLayout();

            // txtMessage
            txtMessage.BackColor = System.Drawing.Color.White;
            txtMessage.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            txtMessage.Location = new System.Drawing.Point(12, 12);
            txtMessage.Multiline = true;
            txtMessage.Name = "txtMessage";
            txtMessage.ReadOnly = true;
            txtMessage.ScrollBars = ScrollBars.Both;
            txtMessage.Size = new System.Drawing.Size(456, 200);
            txtMessage.TabIndex = 1;
            txtMessage.WordWrap = false;

            // btnOK
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Font = new System.Drawing.Font("Meiryo UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            btnOK.Location = new System.Drawing.Point(170, 224);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(140, 28);
            btnOK.TabIndex = 0;
            btnOK.UseVisualStyleBackColor = true;

            // MultiLineMessageDialog
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            CancelButton = btnOK;
            ClientSize = new System.Drawing.Size(480, 264);
            Controls.Add(txtMessage);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MultiLineMessageDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
