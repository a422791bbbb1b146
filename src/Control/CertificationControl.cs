/*
 * Wraps the server authentication calls for login, logout and user-info lookup, and turns each
 * REST result into a DataControlResultType. Login and user-info lookup first check connectivity
 * through Utility.IsOnline and return Offline without contacting the server. Logout skips the
 * server call when offline but still clears local state. A successful login stores the auth key
 * and user ID in SessionEntity, then writes the login ID, the auto-login flag and possibly the
 * password into the common settings. Logout clears that session and resets the cached drawer and
 * binder IDs to "0".
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Rest;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /**
     * 認証管理 
     */
    public static class CertificationControl
    {
        /**
        * ログイン
        *
        * @param loginId ログインID
        * @param password パスワード
        * @param isSetAutoLogin 自動ログインを設定するか
        * @return 処理結果
        * @since 2014.06.24
        */
        public static DDCCode.DataControlResultType LoginAsync(string loginId, string password, bool isSetAutoLogin)
        {
            // Offline returns before any network call, so the session and settings are left as
            // they were.
            if (!Device.Desktop.Common.Utility.IsOnline())
            {
                return DDCCode.DataControlResultType.Offline;
            }
            // The returned entity's Result drives the mapping below, and its ProcResultData is the
            // payload that JsonUtility reads on success.
            var restResultEntity = RestControle.DDC_REST_login(loginId, password);
            switch (restResultEntity.Result)
            {
                // Each of these server errors maps to one client result type. Any other REST
                // result falls to the default branch and becomes SystemError.
                case RestControle.RestResultType.AuthError:
                    return DDCCode.DataControlResultType.AuthError;
                case RestControle.RestResultType.NoneRegistServiceError:
                    return DDCCode.DataControlResultType.NoneRegistServiceError;
                case RestControle.RestResultType.NoneTarget:
                    return DDCCode.DataControlResultType.NoneTarget;
                case RestControle.RestResultType.Normal:
                    {
                        var authKey = JsonUtility.GetNamedString(restResultEntity.ProcResultData, "authkey");
                        // long.MinValue marks a missing userId. A response lacking either authkey
                        // or userId is reported as SystemError before any session state is
                        // written.
                        var userId = JsonUtility.GetNamedLong(restResultEntity.ProcResultData, "userId", long.MinValue);
                        if (authKey == null || userId == long.MinValue)
                        {
                            return DDCCode.DataControlResultType.SystemError;
                        }
                        var strUserId = userId.ToString();
                        // The session is filled in before the settings are loaded and saved, so it
                        // already holds the new key and user ID during the settings write.
                        SessionEntity.AuthKey = authKey;
                        SessionEntity.UserId = strUserId;
                        var settingData = CommonSettingManager.LoadAsync();
                        // Both branches remember the login ID. The password is stored only when
                        // auto-login is requested. Otherwise it is overwritten with an empty
                        // string, which also erases a password saved by an earlier auto-login.
                        if (isSetAutoLogin)
                        {
                            settingData.IsAutoLogin = true;
                            settingData.LoginId = loginId;
                            settingData.Password = password;
                        }
                        else
                        {
                            settingData.IsAutoLogin = false;
                            settingData.LoginId = loginId;
                            settingData.Password = string.Empty;
                        }
                        CommonSettingManager.SaveAsync(settingData);
                        return DDCCode.DataControlResultType.Normal;
                    }
                default:
                    return DDCCode.DataControlResultType.SystemError;
            }
        }

        /**
         * ログアウト
         *
         * @since 2014.06.24
         */
        public static void LogoutAsync()
        {
            // The server logout is attempted only when online. Its result and any exception are
            // ignored, so the local cleanup below runs whether or not the server call succeeded.
            if (Device.Desktop.Common.Utility.IsOnline())
            {
                try
                {
                    var source = RestControle.DDC_REST_logout();
                    switch (source.Result)
                    {
                        case RestControle.RestResultType.Normal:
                            break;
                        default:
                            break;
                    }
                }
                catch { }
            }
            // The session is cleared and the drawer and binder IDs are reset to "0" even when
            // offline, so the client ends up logged out locally either way.
            SessionEntity.Clear();
            LocalCacheManager.DrawerId = "0";
            LocalCacheManager.BinderId = "0";
        }

        /**
        * ユーザー情報取得
        *
        * @return ユーザー情報の取得結果
        * @since 2014.06.30
        */
        public static AccountResultEntity GetAccountInfoAsync()
        {
            if (!Device.Desktop.Common.Utility.IsOnline())
            {
                return new AccountResultEntity(
                    DDCCode.DataControlResultType.Offline,
                    null
                );
            }
            var response = RestControle.DDC_REST_getUserInfo();
            switch(response.Result)
            {
                case RestControle.RestResultType.AuthError:
                    return new AccountResultEntity(
                        DDCCode.DataControlResultType.AuthError,
                        null
                    );
                case RestControle.RestResultType.Normal:
                    // Only the Normal result carries account data, and AccountInfo.ValueOf builds
                    // it from the response payload.
                    Data.AccountInfo info = AccountInfo.ValueOf(response.ProcResultData);
                    return new AccountResultEntity(
                        DDCCode.DataControlResultType.Normal,
                        info
                    );
                // ParamError and every unlisted result leave the switch and reach the SystemError
                // return below with null account info.
                case RestControle.RestResultType.ParamError:
                default:
                    break;

            }
            return new AccountResultEntity(
                DDCCode.DataControlResultType.SystemError,
                null
            );
        }
    }
}
