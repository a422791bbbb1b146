using System;
using System.Collections.Generic;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using System.Globalization;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Common
{
  public static class Utility
  {
    /// <summary>
    /// スレッド固有の初期化処理
    /// </summary>
    public static void InitThread()
    {
      //西暦(グレゴリオ暦)を利用する
      CultureInfo jaCulture = new CultureInfo("ja-JP");
      jaCulture.DateTimeFormat.Calendar = new GregorianCalendar(GregorianCalendarTypes.Localized);
      // Culture is per thread, so each new thread must call this. UI text and date/number
      // formatting then use the same culture.
      Thread.CurrentThread.CurrentUICulture = jaCulture;
      Thread.CurrentThread.CurrentCulture = jaCulture;
    }

    /// <summary>
    /// プロセスIDを取得
    /// </summary>
    /// <returns></returns>
    public static uint GetCurrentProcessId()
    {
      return NativeMethods.GetCurrentProcessId();
    }

    /// <summary>
    /// スレッドIDを取得
    /// </summary>
    /// <returns></returns>
    public static uint GetCurrentThreadId()
    {
      return NativeMethods.GetCurrentThreadId();
    }

    /// <summary>
    /// オフライン検査
    /// </summary>
    /// <returns>true:オンライン, false:オフライン</returns>
    /// <remarks>
    /// NICのONLINEを検査（ネットワークの疎通は検査しない）
    /// 本メソッドの結果がtrueだからといってネットワークが疎通する保証はない
    /// 本メソッドの結果がfelseだったらネットワークが疎通することはない
    /// </remarks>
    public static bool IsOnline()
    {
      try
      {
        // Only reports whether some network interface is up. Any exception is treated as offline.
        if (NetworkInterface.GetIsNetworkAvailable())
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// ファイル名の文字数を制限する
    /// </summary>
    /// <param name="folder">ファイル作成予定のフォルダ</param>
    /// <param name="filename">ファイル名(拡張子付き)。この引数の内容は破壊される</param>
    /// <param name="appendLength">作業中に付与される追加文字の予定量</param>
    /// <returns>検査後のファイル名(拡張子付き)</returns>
    /// <remarks>
    /// 拡張子付きのファイル名が254文字を超える場合はファイル名の一部の文字を切り捨てる
    /// 拡張子は切り捨て対象外
    /// </remarks>
    public static string ChopFilenameAsync(StorageFolder folder, string filename, int appendLength = 0)
    {
      //Browserが制限する255文字の1文字手前を文字数の上限とする
      int maxLength = 254 - appendLength;

      //フォルダのパスが取得できない場合は一時ファイルを作成してパスを取得する
      string folderPath = folder.Path;
      if (folderPath.Length == 0)
      {
        // When the folder has no path, a uniquely named "$" file is created to learn its
        // directory, then deleted.
        StorageFile tempFile = folder.CreateFileAsync("$", CreationCollisionOption.GenerateUniqueName);
        int idx = tempFile.Path.LastIndexOf(@"\");
        folderPath = tempFile.Path.Substring(0, idx);
        tempFile.DeleteAsync();
      }
      int length = folderPath.Length + @"\".Length + filename.Length;

      // Characters just before the last '.' are removed, so the extension survives. Example:
      // folder 200 + separator 1 + name 60 = 261, which is over 254, so 7 characters before the
      // dot are removed. A name without '.' loses its last characters; no more characters than
      // stand before the dot are removed.
      if (maxLength < length)
      {
        int pIdx = filename.LastIndexOfAny(new char[] { '.' });
        if (pIdx < 0) { pIdx = filename.Length; }
        int dest = Math.Min(length - maxLength, pIdx);
        int tmp = pIdx - dest;
        filename = filename.Remove(tmp, dest);
      }

      return filename;
    }

    /// <summary>
    /// ついで：ファイル名の文字数を制限する(Worker.cs限定)
    /// </summary>
    /// <param name="folder">ファイル作成予定のフォルダ</param>
    /// <param name="filename">ファイル名(拡張子付き)。この引数の内容は破壊される</param>
    /// <returns>検査後のファイル名(拡張子付き)</returns>
    /// <remarks>
    /// UploadPage.uploadContentでの検査のあとにHttpClient.SendAsyncする直前の検査
    /// 拡張子付きのファイル名が254文字を超える場合はファイル名の一部の文字を切り捨てる
    /// 拡張子は切り捨て対象外
    /// </remarks>
    public static string ChopFilenameForUpload(StorageFolder folder, string filename)
    {
      //ファイル名長の検証（ファイルのURL Encode後の長さが制限によって引っかかってしまうことがあった)
      filename = Utility.ChopFilenameAsync(folder, filename, 0);
      // Percent-encoding can grow a name a lot; a character that is three bytes in UTF-8 becomes
      // nine characters. The loop removes one character before the last '.' at a time until the
      // encoded name is at most 255.
      while (true)
      {
        string uloadFileName = System.Uri.EscapeDataString(filename);
        if (uloadFileName.Length <= 255)
        {
          break;
        }
        else
        {
          //applications.goodnotes.notebook_4_MB3_test.monthx2_1317885276515_201109061456_S.pdf から_を消して
          //applications.goodnotes.notebook_4_MB3_teste.monthx2_1317704788227_201109061456_S.pdf のように_が消えてしまうと
          //アップロードしたファイルがなかなか削除できなかったので末尾から消去していくようにした
          // '.'がない、または先頭だけにある場合は末尾の1文字を消す
          int pIdx = filename.LastIndexOfAny(new char[] { '.' });
          if (pIdx < 1) { pIdx = filename.Length; }
          filename = filename.Remove(pIdx - 1, 1);
        }
      }

      return filename;
    }

    public static StackFrame GetCallerStackFrame()
    {
      // Frame 2 skips this method and its direct caller, so the frame describes the caller's
      // caller.
      return new StackFrame(2);
    }
  }
}
