/*
 * Locates and creates the cache folder hierarchy under the application's local folder. The levels
 * run from temp to the user ID, then to the drawer ID, then to the note ID. It also names and
 * opens the thumbnail, writing-page and attachment files inside a note folder. Each level is
 * opened with CreateFolderAsync, so asking for a folder also creates any missing level. Callers
 * pass the folder from one method into the next, or use the overload that takes a user ID and
 * starts from the root. Exceptions from the storage calls are rethrown, apart from a missing file
 * on open, which becomes null.
 */
using System;
using System.Threading;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;

using Pelvitia.MyCloudBoard.Device.Desktop.Control.Rest;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache
{
  /// <summary>
  /// キャッシュを操作するユーティリティークラス
  /// </summary>
  public static class CacheDirectoryAccesor
  {
    #region キャッシュ構成定数
    //                      App
    //                       +
    //                       |
    //       +---------+-----+-------+--------+
    //       |         |             |        |
    //     Replace    User1    ...   User2   Log-20130521.txt
    //                 +
    //                 |
    //     +-----------+---------------+
    //     |           |               |
    //   Drawer1    Drawer2 ...     Drawer3
    //     +
    //     |
    //  +--+----------+-----------+-------+
    //  |  |          |           |       |
    //  |  |     Notebook1    Notebook2  ...
    //  |  |          +
    //  |  |          |
    //  |  |     +----+-----+--------+---+-----------+----------+----------+---------+
    //  |  |     |          |        |               |          |          |         |
    //  |  +-> tn_xxxx.dat  |        |              att_aaa.pdf att_bbb.mov page_1.xml page_2.xml
    //  |               notebook_data.xml
    //  +-> DDC_binders.xml
    //         DDC_Binder_1.xml
    //            DDC_Notebook_4.xml

    /// <summary>
    /// キャッシュ用ディレクトリ名
    /// </summary>
    private const string CACHE_DIR_NAME = "temp";

    /// <summary>
    /// ドロワー一覧ファイル名
    /// </summary>
    private const string DRAWERS_FILE_NAME = "DDC_drawers.xml";

    /// <summary>
    /// バインダー一覧ファイル名(fmt)
    /// </summary>
    private const string BINDERS_FILE_NAME_FMT = "DDC_{0}_binders.xml";

    /// <summary>
    /// ノートブック一覧ファイル名(fmt)
    /// </summary>
    private const string NOTEBOOKS_FILE_NAME_FMT = "DDC_{0}_notebooks.xml";

    /// <summary>
    /// ノートブックデータファイル名(fmt)
    /// </summary>
    private const string NOTEBOOK_DATA_FILE_NAME_FMT = "notebook_{0}.xml";

    /// <summary>
    /// タグ一覧ファイル名(fmt)
    /// </summary>
    private const string TAGS_FILE_NAME = "search_tags.xml";

    /// <summary>
    /// サムネイルファイル名(fmt)
    /// </summary>
    private const string THUMBNAIL_FILE_NAME_FMT = "thumbnail_{0}.dat";

    /// <summary>
    /// サムネイルファイル名(prefix)
    /// </summary>
    private const string THUMBNAIL_FILE_NAME_PREFIX = "thumbnail_";

    /// <summary>
    /// サムネイルファイル名(suffix)
    /// </summary>
    private const string THUMBNAIL_FILE_NAME_SUFFIX = ".dat";

    /// <summary>
    /// 手書きページファイル名(fmt)
    /// </summary>
    private const string WRITINGPAGE_FILE_NAME_FMT = "writingPage_{0}.xml";

    /// <summary>
    /// 添付ファイル名
    /// </summary>
    private const string ATTACHMENT_FILE_NAME_FMT = "att_{0}";
    #endregion

    /// <summary>
    /// キャッシュのルートフォルダを取得する
    /// </summary>
    /// <returns>キャッシュのルートフォルダ</returns>
    /// <remarks>アプリケーションのルートフォルダを返却する</remarks>
    public static StorageFolder GetRootDir()
    {
      // Every other folder in this class is created beneath this root.
      return PortingApplicationData.LocalFolder;

    }

    /// <summary>
    /// キャッシュフォルダを取得する
    /// </summary>
    /// <returns>キャッシュフォルダ</returns>
    /// <remarks>存在しなければ自動的に生成する</remarks>
    public static StorageFolder GetCacheDir()
    {
      StorageFolder cache = null;

      StorageFolder root = GetRootDir();
      try
      {
        // OpenIfExists makes repeated calls return the same "temp" folder and create it only the
        // first time.
        cache = root.CreateFolderAsync(CACHE_DIR_NAME, CreationCollisionOption.OpenIfExists);

      }
      catch
      {
        throw;
      }

      return cache;
    }

    /// <summary>
    /// ユーザのキャッシュフォルダを取得する
    /// </summary>
    /// <param name="userId">ユーザID</param>
    /// <param name="isNew">true:新規作成</param>
    /// <returns>ユーザのキャッシュフォルダ</returns>
    public static StorageFolder GetUserCacheDirAsync(String userId, bool isNew = false)
    {
      StorageFolder root = GetRootDir();
      // With isNew true, an existing folder for this user is replaced rather than reopened.
      CreationCollisionOption option = (isNew ? CreationCollisionOption.ReplaceExisting : CreationCollisionOption.OpenIfExists);

      StorageFolder folderUser = null;
      try
      {
        // The temp level is created here as well, so this method does not depend on GetCacheDir
        // having run first.
        StorageFolder cache = root.CreateFolderAsync(CACHE_DIR_NAME, CreationCollisionOption.OpenIfExists);
        // The user ID is used directly as the folder name.
        folderUser = cache.CreateFolderAsync(userId, option);
      }
      catch
      {
        throw;
      }

      return folderUser;
    }

    /// <summary>
    /// ドロワーのキャッシュフォルダを取得する
    /// </summary>
    /// <param name="userCacheDir">ユーザキャッシュフォルダ</param>
    /// <param name="drawersId">ドロワーのID</param>
    /// <returns>ドロワーのキャッシュフォルダ</returns>
    public static StorageFolder GetDrawersDirAsync(StorageFolder userCacheDir, string drawersId)
    {
      StorageFolder folderDrawer = null;
      try
      {
        folderDrawer = userCacheDir.CreateFolderAsync(drawersId, CreationCollisionOption.OpenIfExists);
      }
      catch
      {
        throw;
      }

      return folderDrawer;
    }

    /// <summary>
    /// ドロワーのキャッシュフォルダを取得する
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="drawersId"></param>
    /// <returns></returns>
    public static StorageFolder GetDrawersDirAsync(string userId, string drawersId)
    {
      // Opens the user folder with isNew false, so existing user cache content is kept.
      StorageFolder folderUser = GetUserCacheDirAsync(userId);
      StorageFolder folderDrawer = GetDrawersDirAsync(folderUser, drawersId);

      return folderDrawer;
    }

    /// <summary>
    /// ノートのキャッシュフォルダを取得する
    /// </summary>
    /// <param name="drawersDir">ドロワーのキャッシュフォルダ</param>
    /// <param name="noteId">ノートのID</param>
    /// <param name="isNew">true:新規作成</param>
    /// <returns>ノートのキャッシュフォルダ</returns>
    public static StorageFolder GetNoteDirAsync(StorageFolder drawersDir, string noteId, bool isNew = false)
    {
      StorageFolder folder = null;
      // Same choice as for the user folder: isNew true replaces an existing note folder.
      CreationCollisionOption option = (isNew ? CreationCollisionOption.ReplaceExisting : CreationCollisionOption.OpenIfExists);

      try
      {
        folder = drawersDir.CreateFolderAsync(noteId, option);
      }
      catch
      {
        throw;
      }

      return folder;
    }

    /// <summary>
    /// ログのキャッシュフォルダを取得する
    /// </summary>
    /// <returns>ログのキャッシュフォルダ</returns>
    public static StorageFolder GetLogDirAsync(CommonSettingEntity setting)
    {
      // The log folder is created directly under the root, not under temp, and setting.LogDir
      // supplies its name.
      StorageFolder root = GetRootDir();
      StorageFolder logFolder = null;

      try
      {
        logFolder = root.CreateFolderAsync(setting.LogDir, CreationCollisionOption.OpenIfExists);

      }
      catch
      {
        throw;
      }

      return logFolder;
    }

    /// <summary>
    /// サムネイルのファイル名を生成する
    /// </summary>
    /// <returns>サムネイルのファイル名</returns>
    public static string CreateThumbnailFileName()
    {
      // The name has millisecond resolution, so the 1 ms sleep keeps two consecutive calls from
      // producing the same name.
      Thread.Sleep(TimeSpan.FromMilliseconds(1.0f));
      // The result is "thumbnail_" followed by 17 digits (year through milliseconds) and ".dat".
      string fileName = string.Format(THUMBNAIL_FILE_NAME_FMT, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
      return fileName;
    }

    /// <summary>
    /// サムネイルのキャッシュファイルを取得する
    /// </summary>
    /// <param name="noteDir">ノートのキャッシュフォルダ</param>
    /// <param name="listData">ノートの情報</param>
    /// <param name="isNew">true:新規作成</param>
    /// <returns>サムネイルのキャッシュファイル</returns>
    public static StorageFile GetThumbnailFileAsync(StorageFolder noteDir, NotebookListData listData, bool isNew)
    {
      StorageFile tnFile = null;

      try
      {
        if (isNew == true)
        {
          string fileName = null;
          // If there is no stored thumbnail name, a fresh one is generated. The generated name is
          // not written back to listData.
          if (listData == null || listData.DDC_nlist_thumbnailName == null || listData.DDC_nlist_thumbnailName.Length == 0)
          {
            fileName = CreateThumbnailFileName();
          }
          else
          {
            fileName = listData.DDC_nlist_thumbnailName;
          }

          // ReplaceExisting overwrites any earlier thumbnail file of the same name.
          tnFile = noteDir.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
        }
        else
        {
          // Without a stored name the cached file cannot be identified, so null is returned rather
          // than a guess.
          if (listData == null || listData.DDC_nlist_thumbnailName == null || listData.DDC_nlist_thumbnailName.Length == 0)
          {
            //ファイル名が設定されていないのでキャッシュファイルを特定できない。
            return null;
          }

          try
          {
            tnFile = noteDir.GetFileAsync(listData.DDC_nlist_thumbnailName);
          }
          catch (System.IO.FileNotFoundException)
          {
            // A missing file is reported as null rather than as an exception.
            tnFile = null; //ファイルが存在しないのでこの場合はNULLを返却する
          }
        }


      }
      catch (Exception)
      {
        throw;
      }

      return tnFile;
    }

    /// <summary>
    /// 手書きページのデフォルトファイル名を取得する
    /// </summary>
    /// <param name="pageData">ノートページデータ</param>
    /// <returns>ファイル名</returns>
    public static string GetDefaultWritingPageFileName(NotePageData pageData)
    {
      // Page number 3 gives "writingPage_3.xml".
      return string.Format(WRITINGPAGE_FILE_NAME_FMT, pageData.DDC_page_pageNo);
    }

    /// <summary>
    /// 手書きページキャッシュファイルを取得する
    /// </summary>
    /// <param name="noteDir">ノートのキャッシュフォルダ</param>
    /// <param name="notePageData">ページ情報</param>
    /// <param name="isNew">true:新規作成</param>
    /// <returns>手書きページキャッシュファイル</returns>
    public static StorageFile GetWritingPageFileAsync(StorageFolder noteDir, NotePageData notePageData, bool isNew)
    {
      StorageFile tnFile = null;

      try
      {
        if (isNew == true)
        {
          // Uses the file name stored in the page data, not the default from
          // GetDefaultWritingPageFileName.
          tnFile = noteDir.CreateFileAsync(notePageData.DDC_page_writingFileName, CreationCollisionOption.ReplaceExisting);
        }
        else
        {
          try
          {
            tnFile = noteDir.GetFileAsync(notePageData.DDC_page_writingFileName);
          }
          catch (System.IO.FileNotFoundException)
          {
            // Returns null only when the file is missing; other storage errors are rethrown.
            return null;
          }
        }


      }
      catch
      {
        throw;
      }

      return tnFile;
    }

    /// <summary>
    /// 添付ファイルのデフォルトファイル名を取得する
    /// </summary>
    /// <param name="originalFileName">ファイルの元の名前</param>
    /// <returns>ファイル名</returns>
    public static string GetDefaultAttachmentFileName(string originalFileName)
    {
      // "report.pdf" gives "att_report.pdf".
      return string.Format(ATTACHMENT_FILE_NAME_FMT, originalFileName);
    }

    /// <summary>
    /// 添付ファイルのキャッシュファイルを取得する
    /// </summary>
    /// <param name="noteDir">ノートのキャッシュフォルダ</param>
    /// <param name="attachData">添付ファイル情報</param>
    /// <param name="isNew">true:登録</param>
    /// <returns>添付ファイルのキャッシュファイル</returns>
    public static StorageFile GetAttachmentFileAsync(
          StorageFolder noteDir, AttachmentPropertyData attachData, bool isNew)
    {
      StorageFile tnFile = null;

      try
      {
        if (isNew == true)
        {
          // Uses the stored attachment file name, and ReplaceExisting overwrites an existing file
          // of that name.
          tnFile = noteDir.CreateFileAsync(attachData.DDC_attach_fileName, CreationCollisionOption.ReplaceExisting);
        }
        else
        {
          try
          {
            tnFile = noteDir.GetFileAsync(attachData.DDC_attach_fileName);
          }
          catch (System.IO.FileNotFoundException)
          {
            return null;
          }
        }
      }
      catch
      {
        throw;
      }

      return tnFile;
    }

    /// <summary>
    /// ノートブックのキャッシュディレクトリ削除
    /// </summary>
    /// <param name="notebookId">ノートブックのキャッシュディレクトリ削除（隙間削除）</param>
    /// <returns></returns>
    public static void DeleteNoteCacheAsync(StorageFolder drawerCacheDir, string notebookId)
    {
      //ノート用のキャッシュフォルダを取得する
      StorageFolder noteDir;
      // Opens the note folder with OpenIfExists, which creates it if absent before it is deleted.
      // Any failure here ends the method quietly.
      try
      {
        noteDir = GetNoteDirAsync(drawerCacheDir, notebookId, false);
      }
      catch
      {
        return;
      }

      // 他のスレッドにおいて、対象のディレクトリハンドルを閉じるまでリトライする
      // （ファイルを閉じてからすぐにファイルが削除できないため）
      for (int i = 0; i < 3; ++i)
      {
        // Up to three attempts are made with no delay between them. After the third failure the
        // method returns without reporting an error.
        try
        {
          noteDir.DeleteAsync(StorageDeleteOption.PermanentDelete);
        }
        catch
        {
          // リトライ
          continue;
        }

        // Stops retrying after the first delete that does not throw.
        break;
      }
    }
  }
}
