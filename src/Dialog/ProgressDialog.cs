/*
 * Registers a list of local files as notebooks in the cloud while showing progress, and reports
 * the outcome per file. The Shown handler sets the progress maximum to the file count plus four
 * setup steps, then starts a background task running RegistNotebook. That worker fetches account
 * info, initialises the cache, creates a photo tag and a file tag, then sorts each file into one
 * of six result lists, sending every UI change back through BeginInvoke. A cancel request only
 * raises isWait: the worker notices it between files, asks ShowCancelMessage to prompt, and polls
 * until the answer clears it. EndProcess then shows one dialog per non-empty result list, allows
 * closing, logs out and closes the form.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ControlCommon = Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using DDCCode = Pelvitia.MyCloudBoard.Device.Desktop.Control.Common.DDCCode;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Dialog
{
    /// <summary>
    /// 手帳登録の進捗ダイアログ
    /// </summary>
    public partial class ProgressDialog : Form
    {
        /// <summary>
        /// 初期処理処理数
        /// （内部管理用に４つ登録処理を行う為）
        /// </summary>
        private const int INIT_PROC_NUM = 4;

        /// <summary>
        /// Collects the files that were missing on disk or were registered successfully; other
        /// outcomes are not added. The getter hands out the live list that the worker thread fills.
        /// </summary>
        public List<string> ProcessedFileList
        {
            get { return _ProcessedFileList; }
        }

        /// <summary>
        /// Set to true only when the user confirms the cancel prompt; from then on the worker puts
        /// every remaining file into cancelList, and btnCancel_Click ignores further clicks.
        /// </summary>
        private bool isCancel;
        public bool IsCancel
        {
            get { return isCancel; }
            set { isCancel = value; }
        }

        /// <summary>
        /// While false, FormClosing refuses every close; EndProcess sets it before its final Close
        /// so that Close goes through.
        /// </summary>
        private bool closedEnabled;
        /// <summary>
        /// Write-only; assigning true closes the form at once, and because the field is set first,
        /// FormClosing lets the close proceed. Assigning false only blocks later closes.
        /// </summary>
        public bool ClosedEnabled
        {
            set
            {
                closedEnabled = value;
                if (value)
                    Close();
            }
        }

        /// <summary>
        /// Raised by a cancel click or a close attempt; the worker, after finishing the current
        /// file, shows the prompt and sleeps in one-second steps until ShowCancelMessage lowers it
        /// again.
        /// </summary>
        private bool isWait;
        public bool IsWait
        {
            get { return isWait; }
            set { isWait = value; }
        }

        /// <summary>
        /// Created during setup; its DDC_tlist_tagId is attached to each registered notebook
        /// flagged as a photo.
        /// </summary>
        private TagListData PictureTag;

        /// <summary>
        /// Created during setup; its DDC_tlist_tagId is attached to each registered notebook not
        /// flagged as a photo.
        /// </summary>
        private TagListData FileTag;

        /// <summary>
        /// Animation frame counter shared by both timers; Shown stops timerConnect before it starts
        /// timerTrans, so the transmission animation picks up from the last connecting frame, which
        /// is at most 12.
        /// </summary>
        private int transAnimIndex = 1;
        private List<string> _ProcessedFileList = new List<string>();

        /// <summary>
        /// The caller's list, kept as given; its Count sets the progress maximum, the worker
        /// iterates it, and early failures report the whole list as failed.
        /// </summary>
        private List<string> _SendFilePathList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProgressDialog(List<string> filePathList)
        {
            // Must run first, because it creates every control that the following lines configure.
            this.InitializeComponent();

            //Form
            ClientSize = new System.Drawing.Size(584, 496);

            //親子関係の設定
            //lblTitle
            lblTitle.Parent = picTitle;

            // Resource strings replace the designer's empty texts; lblTitle is re-parented onto
            // picTitle just above so its transparent background shows the title image.
            this.Text = Properties.Resources.Window_Title;

            //lblTitle
            lblTitle.Text = Properties.Resources.ProgressWindow_Header;

            //lblStatus
            lblStatus.Text = Properties.Resources.ProgressWindow_Connect;

            //lblFooter
            lblFooter.Text = Properties.Resources.Window_Footer;

            //btnCancel
            btnCancel.Text = Properties.Resources.ProgressWindow_Cancel;

            //初期化：アップロード中の画像
            //プログレスバー
            progress.Visible = false;
            //アップロード中ファイル名
            lblMessage.Visible = false;
            //PC画像と網掛け画像
            picTrans.Visible = false;
            //タイマー(PC画像と網掛け画像)
            timerTrans.Enabled = false;
            //タイマー(接続中画像)
            timerConnect.Enabled = true;
            //キャンセルボタン
            btnCancel.Visible = false;

            // Stays until Shown switches to AppStarting; EndProcess restores the arrow.
            this.Cursor = Cursors.WaitCursor;

            //転送対象ファイルパスのリスト
            _SendFilePathList = filePathList;


        }

        /// <summary>
        /// タイマーイベントハンドラ
        /// （通信画像）
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Steps through frames 1 to 144, wrapping to 1, with the number padded to four digits,
            // so index 7 loads "ico_img_transmission_0007". At the 20 ms interval one cycle takes
            // about 2.9 seconds.
            transAnimIndex++;
            if (transAnimIndex > 144)
            {
                transAnimIndex = 1;
            }
            // A frame that fails to load is skipped, and the previous image stays for that tick.
            try
            {
                picTrans.Image = ControlCommon.ResourceManager.GetImage("ico_img_transmission_" + transAnimIndex.ToString("0000"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// タイマーイベントハンドラ
        /// （接続中画像）
        /// </summary>
        private void timerConnect_Tick(object sender, EventArgs e)
        {
            // Cycles frames 1 to 12 with three-digit padding and no separator, so index 5 loads
            // "ico_img_loading005"; at 80 ms per tick one cycle is 960 ms.
            transAnimIndex++;
            if (transAnimIndex > 12)
            {
                transAnimIndex = 1;
            }
            try
            {
                picServer.Image = ControlCommon.ResourceManager.GetImage("ico_img_loading" + transAnimIndex.ToString("000"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// プログレスバーの値設定
        /// </summary>
        public void SetProgressValue(int value)
        {
            // ProgressBar throws when the value lies outside Minimum..Maximum, so callers must
            // stay within 0 to file count plus four.
            progress.Value = value;
            Update_lblCount();
        }

        /// <summary>
        /// プログレスバーの値取得
        /// </summary>
        public int GetProgressValue2()
        {
            // Returns the raw value, which includes the four setup steps, not just the finished
            // files.
            return progress.Value;
        }

        /// <summary>
        /// プログレスバー値をカウントアップ
        /// </summary>
        public void ProgressAddValue()
        {
            // The worker queues exactly one call per setup step and one per file, so a full run
            // ends with Value equal to Maximum; any extra call would go past Maximum and throw.
            progress.Value += 1;
            Update_lblCount();
        }

        /// <summary>
        /// 進捗状況を更新する
        /// </summary>
        private void Update_lblCount()
        {
            // Removes the setup steps so the label counts files only. With 10 files Maximum is 14;
            // after the four setup steps and 3 files Value is 7, giving 3 of 10. During setup,
            // Value 2 gives a negative difference, which is clamped to 0.
            int allcount = progress.Maximum - INIT_PROC_NUM;
            int nowcount = 0;
            if (progress.Value - INIT_PROC_NUM >= 0)
                nowcount = progress.Value - INIT_PROC_NUM;
            // If the resource format does not fit two arguments, the plain "3/10" form is shown
            // instead.
            try
            {
                lblStatus.Text = string.Format(Properties.Resources.ProgressWindow_Message, nowcount, allcount);
            }
            catch
            {
                lblStatus.Text = nowcount + "/" + allcount;
            }
        }

        /// <summary>
        /// ファイル名表示用ラベルを
        /// 指定されたファイルパスで更新する
        /// </summary>
        /// <param name="value">更新するファイルパスを指定</param>
        public void UpdateFileName(string value)
        {
            // The worker passes only the file name of each path before processing it, and an empty
            // string afterwards.
            lblMessage.Text = value;
        }

        /// <summary>
        /// Runs on the UI thread, queued by the worker, which is blocked polling IsWait at that
        /// moment. The animation pauses while the modal Yes/No prompt is up, and the default button
        /// is No. Both branches clear IsWait, which is what releases the worker. Yes also marks the
        /// run cancelled, so the remaining files go to cancelList; No resumes the animation.
        /// </summary>
        public void ShowCancelMessage()
        {
            this.timerTrans.Enabled = false;
            string msg = ControlCommon.ResourceManager.GetMessage("WDVI1025", new string[] { });
            string caption = Properties.Resources.Dialog_Title_Confirm;
            DialogResult dr = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo
                , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (DialogResult.Yes == dr)
            {
                this.isCancel = true;
                this.IsWait = false;
                picTrans.Visible = false;
            }
            else
            {
                this.isCancel = false;
                this.IsWait = false;
                this.timerTrans.Enabled = true;
            }
        }

        /// <summary>
        /// キャンセルボタンのクリックハンドラ
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Records a request only; the prompt appears later, between files, from the worker.
            // Repeated calls, including the one FormClosing makes, do nothing once a request is
            // pending or the cancel has been confirmed.
            if (isCancel)
                return;
            if (isWait) return;// メッセージ表示中はこの処理をスキップ
            isWait = true;
        }

        /// <summary>
        /// フォームクローズイベント
        /// </summary>
        private void ProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Until closedEnabled is set, every attempt to close (title-bar button, Esc through
            // CancelButton, and so on) is cancelled and treated as a cancel click. The null
            // argument is harmless because btnCancel_Click does not read it.
            if (!closedEnabled)
            {
                e.Cancel = true;
                // フォームが閉じようとしたタイミングで（x）キャンセルボタンを押した時の処理を呼び出す。
                this.btnCancel_Click(sender, null);
            }
        }

        /// <summary>
        /// フォーム表示後イベント
        /// </summary>
        private void ProgressDialog_Shown(object sender, EventArgs e)
        {
            // Swaps the connecting animation for the transfer view. timerConnect must stop before
            // timerTrans starts, because both advance transAnimIndex. With 3 files, Maximum
            // becomes 7.
            timerConnect.Enabled = false;
            picServer.Image = Properties.Resources.illust02;
            progress.Maximum = _SendFilePathList.Count + INIT_PROC_NUM;
            progress.Minimum = 0;
            progress.Value = 0;
            progress.Visible = true;
            lblMessage.Text = "";
            lblMessage.Visible = true;
            lblStatus.Text = "";
            picTrans.Visible = true;
            timerTrans.Enabled = true;
            this.Update_lblCount();
            // Forces a repaint so the transfer layout shows before the background work begins.
            this.Refresh();

            this.Cursor = Cursors.AppStarting;

            // RegistNotebook runs on a thread-pool thread, so every control access from it goes
            // through BeginInvoke. The catch reports all files as failed with WDCE1005; without it
            // an escaping exception would never reach EndProcess, closedEnabled would stay false
            // and the dialog could not be closed.
            Task.Factory.StartNew(() =>
            {
                //スレッド初期化
                Utility.InitThread();

                // 手帳再登録処理
                try
                {
                    RegistNotebook();
                }
                catch
                {
                    // 想定外の例外でも終了報告を出し、ダイアログを閉じられるようにする（全ファイル失敗扱い）
                    this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { new List<string>(), this._SendFilePathList, new List<string>(),
                                                                                      new List<string>(), new List<string>(),
                                                                                      new List<string>(), new StringBuilder(ControlCommon.ResourceManager.GetMessage("WDCE1005", new string[] { })) });
                }
            });
        }

        /// <summary>
        /// 手帳再登録処理の終了時(デリゲート)
        /// </summary>
        /// <param name="normalList">登録成功</param>
        /// <param name="errorList">登録失敗</param>
        /// <param name="cancelList">登録中止</param>
        /// <param name="filetypeerrorList">登録拒否（ファイル形式）</param>
        /// <param name="filesizebasicerrorList">登録拒否（Basicアカウント時のファイルサイズ超過）</param>
        /// <param name="filesizeerrorList">登録拒否（ファイルサイズ超過）</param>
        /// <param name="errorMessage">失敗時のメッセージ</param>
        private void EndProcess(List<string> normalList, List<string> errorList, List<string> cancelList,
                                List<string> filetypeerrorList, List<string> filesizebasicerrorList,
                                List<string> filesizeerrorList, StringBuilder errorMessage)
        {
            // Runs on the UI thread. It shows modal result dialogs in a fixed order: success
            // count, type rejects, Basic size rejects, size rejects, failures, cancellations. An
            // empty list produces no dialog, so an empty run closes without any message. Any
            // exception is swallowed; once closedEnabled has been set, the user can still close
            // the form.
            try
            {
                string messageTitle;
                string buttonText;

                this.Cursor = Cursors.Arrow;
                timerTrans.Enabled = false;
                picTrans.Visible = false;

                // Set before any result dialog, so the Close at the end passes FormClosing.
                closedEnabled = true;

                // 登録成功
                if (normalList.Count > 0)
                {
                    messageTitle = Properties.Resources.ProcessResult;
                    StringBuilder resultMessage = new StringBuilder();
                    // Successful files are reported only by their count, not by name.
                    resultMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDVI1022", new string[] { normalList.Count.ToString() }));
                    MessageBox.Show(resultMessage.ToString(), messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // 登録拒否（ファイル形式）
                if (filetypeerrorList.Count > 0)
                {
                    messageTitle = Properties.Resources.ProcessResult;
                    buttonText = Properties.Resources.OK;
                    var resultMessage = new StringBuilder();
                    resultMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1028", new string[] { }));
                    resultMessage.AppendLine();
                    foreach (string str in filetypeerrorList)
                    {
                        resultMessage.AppendLine(str);
                    }
                    new Dialog.MultiLineMessageDialog(messageTitle, resultMessage.ToString(), buttonText) { Owner = this, }.ShowDialog();
                }
                if (filesizebasicerrorList.Count > 0)
                {
                    messageTitle = Properties.Resources.ProcessResult;
                    buttonText = Properties.Resources.OK;
                    var resultMessage = new StringBuilder();
                    resultMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1029", new string[] { }));
                    resultMessage.AppendLine();
                    foreach (string str in filesizebasicerrorList)
                    {
                        resultMessage.AppendLine(str);
                    }
                    new Dialog.MultiLineMessageDialog(messageTitle, resultMessage.ToString(), buttonText) { Owner = this, }.ShowDialog();
                }
                if (filesizeerrorList.Count > 0)
                {
                    messageTitle = Properties.Resources.ProcessResult;
                    buttonText = Properties.Resources.OK;
                    var resultMessage = new StringBuilder();
                    resultMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1030", new string[] { }));
                    resultMessage.AppendLine();
                    foreach (string str in filesizeerrorList)
                    {
                        resultMessage.AppendLine(str);
                    }
                    new Dialog.MultiLineMessageDialog(messageTitle, resultMessage.ToString(), buttonText) { Owner = this, }.ShowDialog();
                }

                // 登録失敗
                if (errorList.Count > 0)
                {
                    messageTitle = Properties.Resources.ProcessResult;
                    buttonText = Properties.Resources.OK;
                    var resultMessage = new StringBuilder();
                    // The header is whatever the worker accumulated, such as a quota message, or
                    // the generic WDCE1008 when no specific reason was recorded.
                    resultMessage.AppendLine(errorMessage.ToString());
                    resultMessage.AppendLine();
                    foreach (string str in errorList)
                    {
                        resultMessage.AppendLine(str);
                    }
                    new Dialog.MultiLineMessageDialog(messageTitle, resultMessage.ToString(), buttonText) { Owner = this, }.ShowDialog();
                }

                // 処理中止
                if (cancelList.Count > 0)
                {
                    messageTitle = Properties.Resources.ProcessResult;
                    buttonText = Properties.Resources.OK;
                    var resultMessage = new StringBuilder();
                    resultMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDVI1024", new string[] { cancelList.Count.ToString() }));
                    resultMessage.AppendLine();
                    foreach (string str in cancelList)
                    {
                        resultMessage.AppendLine(str);
                    }
                    new Dialog.MultiLineMessageDialog(messageTitle, resultMessage.ToString(), buttonText) { Owner = this, }.ShowDialog();
                }

                // 処理完了
                lblStatus.Text = Properties.Resources.ProgressWindow_Finalize;
                // Happens only after the user has dismissed every result dialog, just before the
                // window closes.
                CertificationControl.LogoutAsync();

                timerTrans.Enabled = false;
                picTrans.Visible = false;

                // ウィンドウを閉じる
                this.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 手帳再登録スレッド
        /// </summary>
        private void RegistNotebook()
        {
            //　登録成功
            List<string> normalList = new List<string>();
            //　登録失敗
            List<string> errorList = new List<string>();
            //　登録中止
            List<string> cancelList = new List<string>();
            //　登録拒否（ファイル形式）
            List<string> filetypeerrorList = new List<string>();
            //　登録拒否（Basicアカウント時のファイルサイズ超過）
            List<string> filesizebasicerrorList = new List<string>();
            //　登録拒否（ファイルサイズ超過）
            List<string> filesizeerrorList = new List<string>();
            //　失敗メッセージ
            StringBuilder errorMessage = new StringBuilder();
            // The lists were just created, so these clears have no effect.
            normalList.Clear();
            errorList.Clear();
            cancelList.Clear();
            filetypeerrorList.Clear();
            filesizebasicerrorList.Clear();
            filesizeerrorList.Clear();
            errorMessage.Clear();

            //会員コース名取得
            AccountInfo accountInfo = null;
            // Starts as Basic and becomes Plus only when the course id maps to Plus; any other
            // class is handled with Basic limits.
            DDCCode.PELREBEXMemberClassType memberClass = DDCCode.PELREBEXMemberClassType.Basic;

            AccountResultEntity ret;
            try
            {
                //ここから処理が始まるのでクラウド接続する
                ret = CertificationControl.GetAccountInfoAsync();
                // Both a non-Normal result and a missing AccountInfo end the run, with every
                // requested file reported as failed under WDCE1027.
                if (ret.Result != DDCCode.DataControlResultType.Normal || ret.AccountInfo == null)
                {
                    errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1027", new string[] { }));
                    this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                      filetypeerrorList, filesizebasicerrorList,
                                                                                      filesizeerrorList, errorMessage });
                    return;
                }

                accountInfo = ret.AccountInfo;
                if (DDCCode.CourseId2MemberClass(accountInfo.CourseId) == DDCCode.PELREBEXMemberClassType.Plus)
                    memberClass = DDCCode.PELREBEXMemberClassType.Plus;
            }
            catch
            {
                errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1027", new string[] { }));
                this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                  filetypeerrorList, filesizebasicerrorList,
                                                                                  filesizeerrorList, errorMessage });
                return;
            }

            // First of four setup increments (here, 719, 756, 791), matching INIT_PROC_NUM, so the
            // file count in the label starts at 0 once setup ends.
            this.BeginInvoke(new ProgressAddValueDelegate(this.ProgressAddValue));

            //キャッシュ初期化
            try
            {
                // A failure here ends the run with every file failed under WDCE1023.
                LocalCacheManager.InitCacheAsync();
            }
            catch
            {
                errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1023", new string[] { }));
                this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                  filetypeerrorList, filesizebasicerrorList,
                                                                                  filesizeerrorList, errorMessage });
                return;
            }

            this.BeginInvoke(new ProgressAddValueDelegate(this.ProgressAddValue));

            // 常設タグ作成
            PictureTag = new TagListData();
            PictureTag.DDC_tlist_tagText = Properties.Resources.SystemTagPhoto;

            //写真タグ
            try
            {
                // Normal continues; CreateNumLimitError reports WDCE1034 with 1000 as its
                // argument; any other result or exception reports WDCE1005. Each failure ends the
                // run with all files failed.
                var result = TagControl.CreateTagAsync(PictureTag, false);
                switch (result)
                {
                    case ControlCommon.DDCCode.DataControlResultType.Normal:
                        break;
                    case ControlCommon.DDCCode.DataControlResultType.CreateNumLimitError:
                        errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1034", new string[] { 1000.ToString() }));
                        this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                      filetypeerrorList, filesizebasicerrorList,
                                                                                      filesizeerrorList, errorMessage });
                        return;
                    default:
                        errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1005", new string[] { }));
                        this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                      filetypeerrorList, filesizebasicerrorList,
                                                                                      filesizeerrorList, errorMessage });
                        return;
                }
            }
            catch
            {
                errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1005", new string[] { }));
                this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                  filetypeerrorList, filesizebasicerrorList,
                                                                                  filesizeerrorList, errorMessage });
                return;
            }

            this.BeginInvoke(new ProgressAddValueDelegate(this.ProgressAddValue));

            //ファイルタグ
            FileTag = new TagListData();
            FileTag.DDC_tlist_tagText = Properties.Resources.SystemTagFile;
            try
            {
                // Same result handling as the photo tag; FileTag must succeed too, because
                // non-photo notebooks are tagged with it.
                var result = TagControl.CreateTagAsync(FileTag, false);
                switch (result)
                {
                    case ControlCommon.DDCCode.DataControlResultType.Normal:
                        break;
                    case ControlCommon.DDCCode.DataControlResultType.CreateNumLimitError:
                        errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1034", new string[] { 1000.ToString() }));
                        this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                      filetypeerrorList, filesizebasicerrorList,
                                                                                      filesizeerrorList, errorMessage });
                        return;
                    default:
                        errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1005", new string[] { }));
                        this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                      filetypeerrorList, filesizebasicerrorList,
                                                                                      filesizeerrorList, errorMessage });
                        return;
                }
            }
            catch
            {
                errorMessage.AppendLine(ControlCommon.ResourceManager.GetMessage("WDCE1005", new string[] { }));
                this.BeginInvoke(new EndProcessDelegate(EndProcess), new object[] { normalList, this._SendFilePathList, cancelList,
                                                                                  filetypeerrorList, filesizebasicerrorList,
                                                                                  filesizeerrorList, errorMessage });
                return;
            }

            // iar keeps the latest queued increment so EndInvoke near the end can wait for the
            // final one.
            IAsyncResult iar = this.BeginInvoke(new ProgressAddValueDelegate(this.ProgressAddValue));

            // Becomes true when the server reports the notebook count limit or the storage quota;
            // from then on every remaining file is marked failed without being tried.
            bool cloudErrFlg = false;

            // 手帳登録
            int i = 0;
            // Each file lands in one result list or escapes as an exception; an exception outside
            // the inner try blocks reaches the catch in Shown, which reports all files failed. An
            // empty list skips the loop, and EndProcess then shows nothing.
            foreach (string path in this._SendFilePathList)
            {
                try
                {
                    // 進捗ステータスバー更新
                    this.BeginInvoke(new UpdateFileNameDelegate(UpdateFileName), new object[] { Path.GetFileName(path) });

                    // エラー状態なら残りは失敗にしていく
                    if (cloudErrFlg || IsCancel)
                    {
                        if (cloudErrFlg)
                        {
                            errorList.Add(path);
                        }
                        else if (IsCancel)
                        {
                            cancelList.Add(path);
                        }
                        continue;
                    }

                    //　存在するファイルか
                    if (!File.Exists(path))
                    {
                        // A missing file is counted as failed but still recorded in
                        // ProcessedFileList.
                        errorList.Add(path);
                        _ProcessedFileList.Add(path);
                        continue;
                    }

                    // 有効なファイルか
                    // ファイルタイプとファイルサイズ確認
                    try
                    {
                        var file = new FileInfo(path);
                        var mimeType = DDCCode.FileName2MimeType(path);

                        // Basic時に非対応ファイル形式は中止
                        if (memberClass == DDCCode.PELREBEXMemberClassType.Basic)
                        {
                            // Only Basic members are refused Other and Unknown types; Plus members
                            // go straight to the size check.
                            switch (mimeType)
                            {
                                case DDCCode.MimeType.Other:
                                case DDCCode.MimeType.Unknown:
                                    filetypeerrorList.Add(path);
                                    continue;
                                default:
                                    break;
                            }
                        }

                        // 指定サイズを越えている
                        if ((ulong)file.Length > DDCCode.GetSupportFileSize(memberClass, mimeType))
                        {
                            // Basic時はBasicの登録時のファイルサイズ超過メッセージ
                            if ((ulong)file.Length <= DDCCode.GetSupportFileSize(DDCCode.PELREBEXMemberClassType.Plus, mimeType))
                            {
                                filesizebasicerrorList.Add(path);
                            }
                            else
                            {
                                filesizeerrorList.Add(path);
                            }
                            continue;
                        }
                    }
                    catch
                    {
                        // An exception while reading the file size or type counts the file as
                        // failed, with no message.
                        errorList.Add(path);
                        continue;
                    }


                    // 手帳を作成
                    if (Utility.IsOnline())
                    {
                        // 保管庫作成
                        StorageFile file = new StorageFile(path);

                        // 登録するノートのインスタンス
                        NoteData note = null;

                        // 登録する手帳のインスタンス
                        NotebookListData notebook = new NotebookListData();
                        // Holds the caught exception so the failure handling can run after the
                        // catch block.
                        Exception hamon = null;
                        try
                        {
                            var noteBookName = System.IO.Path.GetFileNameWithoutExtension(path);
                            // notebook goes in empty and is read afterwards for DDC_nlist_isPhoto,
                            // which selects the tag.
                            note = NotebookControl.CreateNewNotebookAsync(file, noteBookName, notebook, DDCCode.NotebookKind.Unknown);
                        }
                        catch (Exception e)
                        {
                            hamon = e;
                        }
                        if (hamon != null)
                        {
                            errorList.Add(path);
                            continue;
                        }
                        // 手帳リストにタグ登録
                        if (notebook.DDC_nlist_isPhoto)
                            note.DDC_note_add_tagid(PictureTag.DDC_tlist_tagId);
                        else
                            note.DDC_note_add_tagid(FileTag.DDC_tlist_tagId);

                        // キャッシュを作るので事前にとっておく
                        StorageFolder drawerEntity = CacheDirectoryAccesor.GetDrawersDirAsync(SessionEntity.UserId, LocalCacheManager.DrawerId);
                        CacheDirectoryAccesor.GetNoteDirAsync(drawerEntity, note.DDC_note_notebookId, false);
                        try
                        {
                            var result = NotebookControl.CreateNotebookAsync(note, notebook, false);
                            // Only CreateNumLimitError (with 20000 as its argument) and
                            // StorageAmountUsedError stop later files and set a message. Other
                            // non-Normal results fail this file alone, and the generic message is
                            // used later. Because the flag stops further attempts, at most one of
                            // these messages is appended.
                            if (result.Result != DDCCode.DataControlResultType.Normal)
                            {
                                if (result.Result == DDCCode.DataControlResultType.CreateNumLimitError)
                                {
                                    cloudErrFlg = true;
                                    errorMessage.Append(ControlCommon.ResourceManager.GetMessage("WDCE1009", new string[] { 20000.ToString() }));
                                }
                                else if (result.Result == DDCCode.DataControlResultType.StorageAmountUsedError)
                                {
                                    cloudErrFlg = true;
                                    errorMessage.Append(ControlCommon.ResourceManager.GetMessage("WDCE1011", new string[] { }));
                                }

                                try
                                {
                                    CacheDirectoryAccesor.DeleteNoteCacheAsync(drawerEntity, note.DDC_note_notebookId);
                                }
                                catch
                                {
                                }

                                errorList.Add(path);
                                continue;
                            }

                            // Success is the only outcome besides a missing file that enters
                            // ProcessedFileList.
                            normalList.Add(path);
                            _ProcessedFileList.Add(path);
                        }
                        catch (Exception e)
                        {
                            hamon = e;
                        }
                        if (hamon != null)
                        {
                            try
                            {
                                CacheDirectoryAccesor.DeleteNoteCacheAsync(drawerEntity, note.DDC_note_notebookId);
                            }
                            catch
                            {
                            }
                            errorList.Add(path);
                            continue;
                        }
                        try
                        {
                            // The local cache directory is removed after success as well, so none
                            // remains after any outcome.
                            CacheDirectoryAccesor.DeleteNoteCacheAsync(drawerEntity, note.DDC_note_notebookId);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Offline files fail without a specific message, so WDCE1008 covers them
                        // later.
                        errorList.Add(path);
                    }
                }
                finally
                {
                    // The finally also runs after each continue, so every file advances the bar
                    // exactly once, whatever its outcome.
                    i++;
                    iar = this.BeginInvoke(new ProgressAddValueDelegate(this.ProgressAddValue));
                    this.BeginInvoke(new UpdateFileNameDelegate(UpdateFileName), new object[] { "" });
                    // Pauses only for a pending, unconfirmed request, and never after the last
                    // file. Example: with 5 files, a click during file 2 prompts after file 2
                    // finishes; Yes sends files 3 to 5 to cancelList, and No resumes with file 3.
                    if (IsWait == true && isCancel == false && i != this._SendFilePathList.Count)
                    {
                        this.BeginInvoke(new ShowCancelMessageDelegate(this.ShowCancelMessage), new object[] { });
                        while (IsWait == true)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
            }

            // The generic failure text is used only when no specific reason was recorded.
            if (errorList.Count > 0 && errorMessage.Length == 0)
            {
                errorMessage.Append(ControlCommon.ResourceManager.GetMessage("WDCE1008", new string[] { }));
            }

            // Blocks the worker until the last queued increment has run on the UI thread, then
            // waits a second so the full bar is visible before the results appear.
            this.EndInvoke(iar);
            Thread.Sleep(1000);

            this.BeginInvoke(new EndProcessDelegate(this.EndProcess), new object[] { normalList, errorList, cancelList,
                                                                                  filetypeerrorList, filesizebasicerrorList,
                                                                                  filesizeerrorList, errorMessage });
        }

        #region Delegate

        /// <summary>
        /// 手帳再登録処理の終了時(デリゲート)
        /// </summary>
        /// <param name="normalList">登録成功</param>
        /// <param name="errorList">登録失敗</param>
        /// <param name="cancelList">登録中止</param>
        /// <param name="filetypeerrorList">登録拒否（ファイル形式）</param>
        /// <param name="filesizebasicerrorList">登録拒否（Basicアカウント時のファイルサイズ超過）</param>
        /// <param name="filesizeerrorList">登録拒否（ファイルサイズ超過）</param>
        /// <param name="errorMessage">失敗時のメッセージ</param>
        private delegate void EndProcessDelegate(List<string> normalList, List<string> errorList, List<string> cancelList,
                                                 List<string> filetypeerrorList, List<string> filesizebasicerrorList,
                                                 List<string> filesizeerrorList, StringBuilder errorMessage);

        /// <summary>
        /// These delegate types carry the worker's calls onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void ProgressAddValueDelegate();

        private delegate void UpdateFileNameDelegate(string value);

        private delegate void ShowCancelMessageDelegate();

        #endregion Delegate
    }
}
