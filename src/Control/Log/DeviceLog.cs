/*
 * Tracing helpers for debug builds. The trace and print methods find the caller's method name when
 * none is passed, then build a tab-separated message tagged START, END, ERROR or DEBUG, using
 * CreateDetailMessage to flatten value arrays. WriteFileAsync appends one line, prefixed with a
 * timestamp, the process id and the thread id, to the configured log file when file logging is on,
 * holding the shared _WriteLock while it appends. Every public method is marked
 * Conditional("DEBUG"), so calls to them, including evaluation of their arguments, are dropped
 * from builds without that symbol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using System.Text;
using System.Diagnostics;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Log
{
    public static class DeviceLog
    {
        #region Private field

        /// <summary>
        /// Held around each append in WriteFileAsync; it is the only state this class keeps between
        /// calls.
        /// </summary>
        private static readonly AsyncLock _WriteLock = new AsyncLock();

        #endregion

        /// <summary>
        /// 開始トレース
        /// </summary>
        [Conditional("DEBUG")]
        public static void StartTrace(string callerName = null)
        {
            // Passing callerName skips the stack lookup. Otherwise the name comes from the method
            // of the frame that Utility.GetCallerStackFrame returns.
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("START\t{0}", callerName);
        }

        /// <summary>
        /// 開始トレース
        /// </summary>
        [Conditional("DEBUG")]
        public static void StartTrace(object[] paramList, string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("START\t{0}", callerName);
            // Appends one tab-prefixed field per entry, as built by CreateDetailMessage. paramList
            // must not be null, because that method enumerates it directly.
            message.Append(CreateDetailMessage(paramList));
        }

        /// <summary>
        /// 終了トレース
        /// </summary>
        [Conditional("DEBUG")]
        public static void EndTrace(string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            // END is padded with two spaces so it is five characters wide, like START, ERROR and
            // DEBUG, which keeps the tab-separated columns aligned.
            message.AppendFormat("END  \t{0}", callerName);
        }

        /// <summary>
        /// 終了トレース
        /// </summary>
        [Conditional("DEBUG")]
        public static void EndTrace(object[] resultList, string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("END  \t{0}", callerName);
            message.Append(CreateDetailMessage(resultList));
        }

        [Conditional("DEBUG")]
        public static void ErrorTrace(Exception ex, string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("ERROR\t{0}", callerName);
            // Adds the exception message after a tab, then the stack trace on its own lines after
            // a <StackTrace> marker, ending with CRLF.
            message.AppendFormat("\t{0}\r\n<StackTrace>\r\n{1}\r\n", ex.Message, ex.StackTrace);
        }

        [Conditional("DEBUG")]
        public static void ErrorTrace(string cause, string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("ERROR\t{0}", callerName);
            message.AppendFormat("\t{0}", cause);
        }

        [Conditional("DEBUG")]
        public static void PrintDebug(string debug, string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("DEBUG\t{0}", debug);
        }

        [Conditional("DEBUG")]
        public static void PrintDebug(object[] contents, string callerName = null)
        {
            if (callerName == null)
            {
                StackFrame caller = Utility.GetCallerStackFrame();
                callerName = caller.GetMethod().Name;
            }
            StringBuilder message = new StringBuilder();
            message.AppendFormat("DEBUG\t{0}", callerName);
            message.AppendFormat("\t{0}", CreateDetailMessage(contents));
        }

        [Conditional("DEBUG")]
        public static void WriteFileAsync(string message)
        {
            // Settings are loaded on every call, outside the try blocks, so an exception there
            // reaches the caller, while the failures caught below are swallowed.
            var setting = Control.Setting.CommonSettingManager.LoadAsync();
            if (!setting.IsFileLogging)
            {
                return;
            }

            uint pID = Utility.GetCurrentProcessId();
            DateTime now = DateTime.Now;
            // A custom format with a colon before the milliseconds; its slashes and colons use the
            // current culture's date and time separators.
            string strNow = now.ToString("yyyy/MM/dd HH:mm:ss:fff");
            uint tID = Utility.GetCurrentThreadId();

            // ログファイル
            StorageFile outLogFile;
            StorageFolder logFilesDir;
            try
            {
                logFilesDir = Cache.CacheDirectoryAccesor.GetLogDirAsync(setting);
                // OpenIfExists reuses an existing log file so entries build up in it. If the
                // folder or file cannot be obtained, the message is dropped without any error.
                outLogFile = logFilesDir.CreateFileAsync(setting.LogFileName, CreationCollisionOption.OpenIfExists);
            }
            catch(Exception)
            {
                return;
            }

            StringBuilder logBuilder = new StringBuilder();
            // Each line holds the timestamp, process id, thread id and message, separated by tabs
            // and ended with CRLF.
            logBuilder.AppendFormat("{0}\t{1}\t{2}\t{3}\r\n", strNow, pID, tID, message);

            try
            {
                // The append runs inside the using scope of the lock; any exception from it is
                // caught and the line is lost.
                using(var releaser = _WriteLock.LockAsync())
                {
                    FileIO.AppendTextAsync(outLogFile, logBuilder.ToString());
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Builds a string with a tab before each value and shows null as "null". An IList, arrays
        /// included, is expanded one level into its items, and an IDictionary into key=value pairs,
        /// with the IList test made first. For example {5, new object[]{"a", null}} gives
        /// "\t5\ta\tnull", and a dictionary {k:1} gives "\tk=1".
        /// </summary>
        private static string CreateDetailMessage(object[] contents)
        {
            StringBuilder str = new StringBuilder();
            foreach (object loop in contents)
            {
                if (loop is System.Collections.IList)
                {
                    foreach (object subLoop in (System.Collections.IList)loop)
                    {
                        str.AppendFormat("\t{0}", subLoop == null ? "null" : subLoop.ToString());
                    }
                    continue;
                }
                if (loop is System.Collections.IDictionary)
                {
                    foreach (object subKeyLoop in ((System.Collections.IDictionary)loop).Keys)
                    {
                        object subValueLoop = ((System.Collections.IDictionary)loop)[subKeyLoop];
                        str.AppendFormat("\t{0}", subKeyLoop == null ? "null" : subKeyLoop.ToString());
                        str.AppendFormat("={0}", subValueLoop == null ? "null" : subValueLoop.ToString());
                    }
                    continue;
                }
                str.AppendFormat("\t{0}", loop == null ? "null" : loop.ToString());
            }
            return str.ToString();
        }
    }
}
