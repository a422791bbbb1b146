/*
 * Keeps the current drawer and binder IDs as process-wide static state and writes handwriting
 * pages into the note cache folder. The folder path is built from SessionEntity.UserId and
 * DrawerId through CacheDirectoryAccesor. InitCacheAsync fetches the drawer list and then the
 * binder list over REST and stores the first ID of each. The binder request uses the drawer ID set
 * just before it, so that order has to be kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Rest;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache
{
  /// <summary>
  /// キャッシュ管理クラス
  /// </summary>
  public static class LocalCacheManager
  {

    #region 初期化
    /// <summary>
    /// "0" remains the drawer ID until InitCacheAsync finds at least one drawer.
    /// </summary>
    private static string _DrawerId = "0";
    private static readonly object _DrawerIdLock = new object();
    /// <summary>
    /// Each get or set is locked on its own; a read followed by a write is not atomic.
    /// </summary>
    public static string DrawerId
    {
      get
      {
        lock (_DrawerIdLock)
        {
          return _DrawerId;
        }
      }
      set
      {
        lock (_DrawerIdLock)
        {
          _DrawerId = value;
        }
      }
    }

    private static string _BinderId = "0";
    private static readonly object _BinderIdLock = new object();
    public static string BinderId
    {
      get
      {
        lock (_BinderIdLock)
        {
          return _BinderId;
        }
      }
      set
      {
        lock (_BinderIdLock)
        {
          _BinderId = value;
        }
      }
    }

    #endregion

    #region データの取得

    /// <summary>
    /// 手書きページ情報をファイルにして保存する（キャッシュを直接操作する）
    /// </summary>
    /// <param name="noteData">ノート情報</param>
    /// <param name="pageData">手書きページ情報</param>
    /// <param name="writingPageData">保存対象の手書きページ情報</param>
    public static void SaveWritingPageAsync(NoteData noteData, NotePageData pageData, WritingPage writingPageData)
    {

      try
      {
        // The path depends on SessionEntity.UserId and the current DrawerId, so both must be set
        // before saving. BinderId plays no part in the path.
        StorageFolder drawerCacheDir = CacheDirectoryAccesor.GetDrawersDirAsync(SessionEntity.UserId, DrawerId);
        StorageFolder noteDir = CacheDirectoryAccesor.GetNoteDirAsync(drawerCacheDir, noteData.DDC_note_notebookId);

        // isNew true replaces any existing page file of that name before the page data is saved.
        StorageFile tnFile = CacheDirectoryAccesor.GetWritingPageFileAsync(noteDir, pageData, true);
        WritingPage.SaveAsync(tnFile, writingPageData);
      }
      catch
      {
        throw;
      }
    }
    #endregion

    #region 初期化処理
    /// <summary>
    /// キャッシュの初期化（デバッグ用）
    /// </summary>
    public static void InitCacheAsync()
    {
      //ドロワーの取得
      RestJsonResultEntity drawerResult;
      try
      {
        drawerResult = RestControle.DDC_REST_getDrawerList();
      }
      catch
      {
        throw;
      }
      if (RestControle.RestResultType.Normal == drawerResult.Result)
      {
        DrawerList dlist = DrawerList.ValueOf(drawerResult.ProcResultData);
        ICollection<DrawerListData> list = dlist.DDC_dlist_get_all_drawers();
        if (0 < list.Count)
        {
          // Only the first drawer in the collection's order is used; an empty list leaves DrawerId
          // unchanged.
          DrawerId = list.ToArray()[0].DDC_dlist_drawerId;
        }
      }
      else
      {
        // A non-Normal REST result throws a plain Exception with no message, and the binder step
        // is skipped.
        throw new Exception();
      }

      //バインダーの取得
      RestJsonResultEntity binderResult;
      try
      {
        // Uses the DrawerId just set, or the previous value if the drawer list was empty.
        binderResult = RestControle.DDC_REST_getBinderList(DrawerId);
      }
      catch
      {
        throw;
      }
      if (RestControle.RestResultType.Normal == binderResult.Result)
      {
        BinderList blist = BinderList.ValueOf(binderResult.ProcResultData);
        ICollection<BinderListData> list = blist.DDC_note_get_all_binders();
        if (0 < list.Count)
        {
          // Only the first binder is kept; an empty list leaves BinderId unchanged.
          BinderId = list.ToArray()[0].DDC_blist_binderId;
        }
      }
      else
      {
        throw new Exception();
      }

    }
    #endregion

  }


}
