/*
 * Keeps the auth key and user ID in one private static instance exposed through static properties.
 * Clear resets both to null. Other code, such as LocalCacheManager, reads UserId from here to
 * build cache paths.
 */
namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache
{
  /// <summary>
  /// セッション情報を保持する
  /// </summary>
  public class SessionEntity
  {
    /// <summary>
    /// 保持データ
    /// </summary>
    private static SessionEntity _Instance;

    /// <summary>
    /// The instance is created before Clear runs, because Clear writes through _Instance.
    /// </summary>
    static SessionEntity()
    {
      _Instance = new SessionEntity();
      Clear();
    }

    private string _AuthKey;
    /// <summary>
    /// 認証キー
    /// </summary>
    public static string AuthKey
    {
      // Unlike the IDs in LocalCacheManager, these accessors take no lock.
      get { return _Instance._AuthKey; }
      set { _Instance._AuthKey = value; }
    }

    private string _UserId;
    /// <summary>
    /// ユーザID
    /// </summary>
    public static string UserId
    {
      get { return _Instance._UserId; }
      set { _Instance._UserId = value; }
    }

    /// <summary>
    /// キャッシュをクリアする
    /// </summary>
    public static void Clear()
    {
      // After Clear, UserId is null until it is set again, and the cache path lookups depend on
      // it.
      _Instance._AuthKey = null;
      _Instance._UserId = null;
    }
  }
}
