/*
 * Holds a DDC result code together with the AccountInfo it accompanies, both fixed at
 * construction.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
  /// <summary>
  /// ユーザア認証の結果を保持する
  /// </summary>
  public class AccountResultEntity
  {
    private DDCCode.DataControlResultType _Result;
    private AccountInfo _AccountInfo;

    /// <summary>
    /// ユーザ認証API呼びだしの結果
    /// </summary>
    public DDCCode.DataControlResultType Result { get { return _Result; } }

    /// <summary>
    /// ユーザ認証結果がNormalの場合にAccountInfoを取得可能
    /// </summary>
    public AccountInfo AccountInfo { get { return _AccountInfo; } }

    /// <summary>
    /// 初期化（アプリ制御に依存しない）
    /// </summary>
    /// <param name="result">DDC処理結果</param>
    /// <param name="accountInfo">ユーザアカウント情報</param>
    public AccountResultEntity(DDCCode.DataControlResultType result, AccountInfo accountInfo)
    {
      // Both values are stored as given; accountInfo may be whatever the caller passes, including
      // null on a non-Normal result.
      _Result = result;
      _AccountInfo = accountInfo;
    }


  }
}
