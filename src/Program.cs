/*
 * Runs the desktop uploader as a single instance and either shows the settings dialog or uploads
 * the files listed in a result file named on the command line. Main creates one Program and calls
 * Run. Run calls Initialize, which takes a named mutex, sets up a cache directory and requires a
 * ScanSnap registry key. It then calls CheckParameter to classify the arguments. An upload run
 * parses the result file, requires a successful login and shows a progress dialog that reports the
 * files it processed. Whatever path Run takes, its finally block calls Terminate, which deletes
 * files when allowed, removes the cache directory and releases the mutex.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Dialog;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Forms;

namespace Pelvitia.MyCloudBoard.Device.Desktop
{
    /// <summary>
    /// Programエントリポイントクラス
    /// </summary>
    public class Program
    {
        /// <summary>
        /// ランタイム種別
        /// </summary>
        private enum RunType
        {
            /// <summary>
            /// Returned by CheckParameter for any argument list it does not recognise; Run then
            /// shows a warning and stops.
            /// </summary>
            Unknown = 0,
            SS2Upload,      // ScanSnap Managerからのアップロード起動
            SS2Setting,     // ScanSnap Managerからの設定起動
            Setting         // 直接起動の設定
        }

        #region 定数部

        /// <summary>
        /// Compared with the == operator, so only the exact lowercase text "/s" matches.
        /// </summary>
        private const string PARAM_SETTING = "/s";

        #endregion

        #region 変数部

        /// <summary>
        /// Starts empty, so Terminate deletes no scanned files unless the progress dialog has
        /// replaced this list at the end of an upload.
        /// </summary>
        private List<string> _ProcessedFileList = new List<string>();
        /// <summary>
        /// Null whenever this process does not own the lock, so Terminate only releases a mutex
        /// that WaitOne actually acquired.
        /// </summary>
        private static System.Threading.Mutex _Mutex;

        /// <summary>
        /// Set by Initialize and deleted by Terminate; it stays null if initialization stops before
        /// the cache step.
        /// </summary>
        private StorageFolder _CacheRootDir;

        /// <summary>
        /// Holds args[0] only for upload runs, and Terminate deletes that file when deletion is
        /// allowed.
        /// </summary>
        private string _ResultFilePath;

        #endregion

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Run uses instance fields for the state that Terminate later reads, so each launch
            // works on a fresh object.
            Program prog = new Program();
            prog.Run(args);
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="args">起動引数</param>
        private void Run(params string[] args)
        {
            // These three locals are declared outside the try because the finally block passes
            // them to Terminate, even when Run returns early.
            RunType runType = RunType.Unknown;
            ResultFileParser entity = null;
            bool isDeleteFiles = false;
            try
            {
                // 初期化
                if (!Initialize())
                {
                    return;
                }

                // 起動引数チェック
                runType = CheckParameter(args);
                if (RunType.Unknown == runType)
                {
                    MessageBoxUtility.Show("WDVW1007");
                    return;
                }
                CommonSettingEntity setting;
                try
                {
                    // Any exception during loading ends the run with a message, so the switch
                    // below always has a loaded setting.
                    setting = CommonSettingManager.LoadAsync();//共通設定ロード//
                }
                catch
                {
                    MessageBoxUtility.Show("WDCE1032");
                    return;
                }

                switch (runType)
                {
                    case RunType.Setting:
                        // 設定ダイアログ
                        SettingDialog settingDlg = new SettingDialog(setting);
                        settingDlg.ShowDialog();
                        break;
                    case RunType.SS2Setting:
                        // ScanSnap Managerからの設定ダイアログ起動
                        if (2 <= args.Length)
                        {
                            // With two arguments CheckParameter has already required "/s" first,
                            // so args[1] is the INI path; with only "/s" no file is checked.
                            string iniFile = args[1];
                            if (!File.Exists(iniFile))
                            {
                                // ファイルなし
                                MessageBoxUtility.Show("WDVE1014");
                                return;
                            }
                        }
                        // After the optional existence check, this path opens the same dialog as a
                        // direct start with the loaded settings.
                        settingDlg = new SettingDialog(setting);
                        settingDlg.ShowDialog();
                        break;
                    case RunType.SS2Upload:
                        // CheckParameter chose SS2Upload only for a single argument that maps to
                        // INI, so args[0] is the result file.
                        _ResultFilePath = args[0];
                        if (!File.Exists(_ResultFilePath))
                        {
                            // 処理結果ファイルなし
                            MessageBoxUtility.Show("WDVE1010");
                            // Cleared so that Terminate has no path for a file that does not
                            // exist.
                            _ResultFilePath = null;
                            return;
                        }

                        // 処理結果ファイルの読み込み
                        ResultFileParser.ParseResult parseRet;
                        try
                        {
                            // entity is assigned before Parse runs; if Parse throws, Terminate
                            // still receives the parser, but isDeleteFiles is false, so nothing is
                            // deleted.
                            entity = new ResultFileParser(_ResultFilePath);
                            parseRet = entity.Parse();
                        }
                        catch
                        {
                            // 処理結果ファイルの読み込みに失敗しました
                            MessageBoxUtility.Show("WDVE1011");
                            return;
                        }
                        switch (parseRet)
                        {
                            case ResultFileParser.ParseResult.Normal:
                                // From here on the result file is deleted on exit, even if the
                                // login below is cancelled; the processed list stays empty in that
                                // case, so no scanned file is removed.
                                isDeleteFiles = true;
                                // 正常終了
                                break;
                            case ResultFileParser.ParseResult.NoneFile:
                                // An empty result still has its result file deleted by Terminate,
                                // but no other file is touched.
                                isDeleteFiles = true;
                                // スキャンファイルなし
                                MessageBoxUtility.Show("WDVW1010");
                                return;
                            // Key and format errors leave isDeleteFiles false, so the faulty
                            // result file stays on disk.
                            case ResultFileParser.ParseResult.BadApplicationKey:
                                // 不正な[Application]キー
                                MessageBoxUtility.Show("WDVE1015");
                                return;
                            case ResultFileParser.ParseResult.BadFileDescKey:
                                // 不正な[FilesXX]キー
                                MessageBoxUtility.Show("WDVE1013");
                                return;
                            case ResultFileParser.ParseResult.NoneInfoSection:
                            case ResultFileParser.ParseResult.NoneApplicationKey:
                            case ResultFileParser.ParseResult.NoneFileDescKey:
                            case ResultFileParser.ParseResult.NoneFilesSection:
                            default:
                                // 処理結果ファイルフォーマットエラー
                                MessageBoxUtility.Show("WDVE1012");
                                return;
                        }
                        // 自動ログイン有効の場合は、仮ログインダイアログを起動する
                        if (setting.IsAutoLogin)
                        {
                            ExpectLoginDialog expLoginDlg = new ExpectLoginDialog(setting);
                            var res = expLoginDlg.ShowDialog();
                            // Only OK, directly or through Retry and a successful LoginForm,
                            // reaches the upload below; Cancel, Abort and every other result end
                            // the run.
                            switch (res)
                            {
                                // キャンセル押下時は終了
                                case DialogResult.Cancel:
                                case DialogResult.Abort:
                                default:
                                    return;
                                case DialogResult.Retry:
                                    // ログイン変更が押下されたらログインダイアログを起動
                                    LoginForm loginForm = new LoginForm(setting);
                                    if (DialogResult.OK == loginForm.ShowDialog())
                                    {
                                        // Jumps to the OK case, which only breaks, so control
                                        // continues with the upload after this switch.
                                        goto case DialogResult.OK;
                                    }
                                    return;
                                case DialogResult.OK:
                                    break;//okのときはアップロード続行
                            }
                        }
                        else
                        {
                            // 自動ログインがOFFの場合は手動でログインを行う
                            LoginForm loginForm = new LoginForm(setting);
                            
                            // ログインダイアログがキャンセル、×で閉じられたら
                            // アップロード処理を終了
                            if (DialogResult.OK != loginForm.ShowDialog())
                            {
                                return;
                            }
                        }

                        // Runs only after a successful login; the dialog receives the file list
                        // that the parser built.
                        ProgressDialog uploadDlg = new ProgressDialog(entity.SendFileList);
                        uploadDlg.ShowDialog();
                        // Terminate deletes only these returned files, and only when the caller
                        // was ScanSnap Manager.
                        _ProcessedFileList = uploadDlg.ProcessedFileList;

                        break;
                    default:
                        break;
                }
            }

            finally
            {
                // Runs on every exit path, including an Initialize failure, where runType is still
                // Unknown and only the cache and mutex steps can apply.
                Terminate(runType , isDeleteFiles ,entity);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        private bool Initialize()
        {
            // Threadの初期化
            Utility.InitThread();

            // 表示の初期化
            Application.EnableVisualStyles();
            // WinForms requires this call before any window is created, which is why it comes
            // before the first message box or dialog.
            Application.SetCompatibleTextRenderingDefault(false);

            // Assemblyに記述された、ApplicationのGUIDを取得し、GUIDワイルドカードを除外する。
            string guid = "123456789012345678901234567890";
            // If the assembly has no GuidAttribute, attribute is null and reading Value throws;
            // the catch keeps the initial string as the name suffix.
            try
            {
                var thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                var attribute =
                    (System.Runtime.InteropServices.GuidAttribute)
                    System.Attribute.GetCustomAttribute(
                    thisAssembly, typeof(System.Runtime.InteropServices.GuidAttribute));
                guid = attribute.Value;
            }
            catch
            {
                // ※ここにはこないはず
            }
            // Mutex作成
            _Mutex = new System.Threading.Mutex(false,
                Application.ProductName + guid);
            if (!_Mutex.WaitOne(0, false))
            {
                MessageBoxUtility.Show("WDVW1011");
                // _Mutex is set to null so that Terminate will not call ReleaseMutex on a lock
                // this process never owned.
                _Mutex.Close();
                _Mutex = null;
                return false;
            }

            // キャッシュディレクトリ初期化
            try
            {
                _CacheRootDir = CacheDirectoryAccesor.GetCacheDir();
            }
            catch
            {
                // キャッシュディレクトリの初期化失敗
                MessageBoxUtility.Show("WDCE1003");
                // The mutex is already held at this point; returning false still reaches Terminate
                // through Run's finally, which releases it.
                return false;
            }

            // ScanSnap Managerインストール確認
            RegistryKey rKey32 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PFU\ScanSnap");
            // Either the 32-bit key path or the Wow6432Node path is enough; only when both are
            // missing does the run stop.
            RegistryKey rKey64 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\PFU\ScanSnap");
            if (null == rKey32 && null == rKey64)
            {
                // ScanSnap Manager未インストール
                MessageBoxUtility.Show("WDVW1009");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <param name="isDeleteFiles">ファイル削除フラグ</param>
        private void Terminate(RunType type , bool isDeleteFiles , ResultFileParser parser)
        {
            // 処理結果ファイルと、アップロード成功かつクリア指定ファイルを削除する
            if (RunType.SS2Upload == type)
            {
                // isDeleteFiles is true only for the Normal and NoneFile parse results.
                if (isDeleteFiles)
                {
                    // ScanSnap Managerからの起動であれば、処理完了ファイルを削除
                    if (null != parser && ResultFileParser.CallerApplicationType.ScanSnapManager == parser.CallerApplication)
                    {
                        foreach (string fileName in _ProcessedFileList)
                        {
                            try
                            {
                                // Each file is tried separately, so one file that cannot be
                                // deleted does not stop the others.
                                File.Delete(fileName);
                            }
                            catch
                            {
                                // ※例外は無視（処理完了ファイルのInUseでファイル削除不可でも無視する）
                            }
                        }
                    }

                    // 処理結果ファイルを削除（ScanSnap Managerからの起動でなくても削除する）
                    if (null != _ResultFilePath)
                    {
                        try
                        {
                            // The result file is deleted whenever deletion is allowed, whichever
                            // application created it.
                            File.Delete(_ResultFilePath);
                        }
                        catch
                        {
                            // ※例外は無視（処理結果ファイルのInUseでファイル削除不可でも無視する）
                        }
                    }
                }
            }

            try
            {
                // キャッシュのルートディレクトリを削除
                if (null != _CacheRootDir)
                {
                    // DeleteAsync deletes at once (retrying up to seven times), so a failure that
                    // remains is caught by this try block.
                    _CacheRootDir.DeleteAsync(StorageDeleteOption.PermanentDelete);
                }
            }
            catch
            {
                // ※起動失敗時エラーの為、ログは出力しない
            }

            // アプリケーションロックの解除
            if (null != _Mutex)
            {
                // The release happens on the thread that acquired the lock in Initialize, since
                // Run calls both on the main thread.
                _Mutex.ReleaseMutex();
                _Mutex.Close();
                _Mutex = null;
            }
        }

        /// <summary>
        /// 引数チェック
        /// </summary>
        /// <param name="args">コマンドライン引数</param>
        /// <returns></returns>
        private RunType CheckParameter(params string[] args)
        {
            // No arguments means the user started the program directly, so the settings dialog
            // opens.
            if (null == args || 0 == args.Length)
            {
                return RunType.Setting;
            }

            RunType runType = RunType.Unknown;
            // Examples: ["/s"] gives SS2Setting, ["scan.ini"] gives SS2Upload, and ["/s",
            // "scan.ini"] gives SS2Setting; three or more arguments keep Unknown.
            switch (args.Length)
            {
                case 1:
                    // 1つ目は処理結果ファイル/INIファイル
                    if (PARAM_SETTING == args[0])
                    {
                        // ScanSnap Managerからの設定表示
                        runType = RunType.SS2Setting;
                    }
                    else if (DDCCode.MimeType.INI == DDCCode.FileName2MimeType(args[0]))
                    {
                        // ScanSnap ManagerからのUpload処理
                        runType = RunType.SS2Upload;
                    }
                    else
                    {
                        // 不明
                        runType = RunType.Unknown;
                    }
                    break;
                case 2:
                    // 1つ目は/s、2つ目はINIファイル
                    if (PARAM_SETTING == args[0])
                    {
                        // A second argument that is not an INI file rejects the whole call rather
                        // than falling back to the plain settings dialog.
                        if (DDCCode.MimeType.INI != DDCCode.FileName2MimeType(args[1]))
                        {
                            return RunType.Unknown;
                        }
                        // ScanSnap Managerからの設定表示
                        runType = RunType.SS2Setting;
                    }
                    // Two arguments whose first is not "/s" leave runType as Unknown.
                    break;
            }

            return runType;
        }

    }
}
