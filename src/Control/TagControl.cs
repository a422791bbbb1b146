/*
 * Registers a local tag on the cloud and keeps the tag record's sync status in step with the
 * request. When offline it returns at once without touching the status. Otherwise it marks the tag
 * under registration, calls the REST API and maps the REST result to a DataControlResultType. Only
 * a normal result writes back the tag ID from the response and marks the tag synchronized.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Rest;
using System;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// タグコントロールクラス
    /// </summary>
    public class TagControl
    {
        /// <summary>
        /// タグ作成処理（クラウド上）
        /// </summary>
        /// <param name="tagData">作成したいタグの情報（成功時はタグIDを設定する）</param>
        /// <param name="isOfflineMode">オフラインモードかどうか</param>
        /// <returns>処理結果</returns>
        public static DDCCode.DataControlResultType CreateTagAsync(TagListData tagData, bool isOfflineMode = false)
        {
            // 戻り値：オンラインでない場合(ネットワーク設定がオフライン、もしくは接続できていない)
            if (isOfflineMode || Utility.IsOnline() == false)
            {
                // Returns before the status is changed, so an offline tag keeps whatever status it
                // had.
                return DDCCode.DataControlResultType.Offline;
            }

            // 同期状態は「登録中」にしておく。
            tagData.DDC_tlist_status = DDCCode.TagSyncStatus.UnderRegist;

            //! RestControlのDDC_REST_createTag を使って、クラウド上にタグを作成する。
            RestJsonResultEntity createTag = null;
            // The exception is held so the status can be reset to waiting-for-registration before
            // it is rethrown. The tag is then picked up again later rather than left under
            // registration.
            Exception exception = null;
            try
            {
                createTag = RestControle.DDC_REST_createTag(tagData.DDC_tlist_tagText);
            }
            catch (Exception e)
            {
                // クラウド通信失敗のため同期状態をもどす
                exception = e;
            }
            if (null != exception)
            {
                tagData.DDC_tlist_status = DDCCode.TagSyncStatus.WaitRegist;
                throw exception;
            }
            // 戻り値の場合分け
            switch (createTag.Result)
            {
                // On this result and on the limit error below, the status is left at
                // under-registration.
                case RestControle.RestResultType.AuthError:
                    // 認証エラー
                    return DDCCode.DataControlResultType.AuthError;
                case RestControle.RestResultType.CreateNumLimitError:
                    // 作成数制限エラー
                    return DDCCode.DataControlResultType.CreateNumLimitError;
                case RestControle.RestResultType.Normal:
                    // 正常終了＝タグIDを設定し、同期状態を「同期済み」にする
                    tagData.DDC_tlist_tagId = JsonUtility.GetNamedLong(createTag.ProcResultData, "tagId", 0).ToString();
                    tagData.DDC_tlist_status = DDCCode.TagSyncStatus.Synchronized;
                    return DDCCode.DataControlResultType.Normal;
                // Any REST result not listed above is reported as SystemError.
                default:
                    // その他エラー
                    return DDCCode.DataControlResultType.SystemError;
            }
        }
    }
}
