/*
 * Sends the desktop client's requests to a JSON web API over HTTP POST and turns each reply into a
 * result object. Each public DDC_REST_ method except login first reads the session auth key. It
 * then builds a list of RequestParamData and hands it to PostSimpleAsync, which sends a
 * URL-encoded form, or, for notebook registration, to PostFileAsync, which streams a multipart
 * body whose Content-Length CalcMultipartContentLength computes beforehand. Replies, including
 * error statuses, go through ParseJsonResponse or ParseJsonResponseNoneData, which read the
 * "status" object and map the HTTP status and its returnCode to a RestResultType.
 * RestJsonResultEntity, RestResultEntity and RestResultStatus carry that outcome back to callers.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using Pelvitia.MyCloudBoard.Device.Desktop.Common;

using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Rest
{
    /// <summary>
    /// Static class, so every call shares the one postStreamWriteSize counter; PostFileAsync resets
    /// it at the start of each multipart upload, and the writers add every byte count they send.
    /// </summary>
    public static class RestControle
    {
        #region 定数

        /// <summary>
        /// Each path begins with "/" and is joined to DDCCode.ServerUri by plain string formatting
        /// with nothing in between, so a trailing slash on ServerUri would put a double slash into
        /// every URL.
        /// </summary>
        private const string URI_LOGIN = "/front/api/v1/authentication/auth/";
        private const string URI_AUTH_CONFIRM = "/front/api/v1/authentication/confirm/";
        private const string URI_LOGOUT = "/front/api/v1/authentication/logout/";
        private const string URI_GET_DRAWER_LIST = "/front/api/v1/drawer/list/";
        private const string URI_GET_BINDER_LIST = "/front/api/v1/binder/list/";
        private const string URI_REGIST_NOTE = "/front/api/v1/notebook/regist/";
        private const string URI_REGIST_TAG = "/front/api/v1/tag/regist/";
        private const string URI_GET_USERINFO = "/front/api/v1/accountuser/userInfo/";

        /// <summary>
        /// ファイル読み込み時のバッファサイズ
        /// </summary>
        private const int READ_FILE_BUFFER_SIZE = 1048576;

        /// <summary>
        /// 改行
        /// </summary>
        private const string ENDDATA = "\r\n";

        #endregion

        #region 内部変数

        /// <summary>
        /// リクエストストリームへの書き込みサイズ
        /// </summary>
        private static long postStreamWriteSize;

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// ログイン処理
        /// </summary>
        /// <param name="s_loginId"></param>
        /// <param name="s_pwd"></param>
        /// <returns></returns>
        /// <exception cref="Exception">認証エラー以外発生する</exception>
        public static RestJsonResultEntity DDC_REST_login(string s_loginId, string s_pwd)
        {
            // The password goes through Encryption.ToSHA256HashHexValue before it is sent, so the
            // "pwd" field carries that derived value and never the typed text; the catch rethrows
            // with a bare throw, which keeps the original stack for the caller.
            try
            {
                // ログイン時はパスワードをハッシュ化
                string s_hash_pwd = Encryption.ToSHA256HashHexValue(s_pwd);

                // Passing no app kind makes Login send its default apltype value.
                return Login(s_loginId, s_hash_pwd);
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// ログイン処理
        /// </summary>
        /// <param name="s_loginId"></param>
        /// <param name="s_hashPwd"></param>
        /// <returns></returns>
        /// <exception cref="Exception">認証エラー以外発生する</exception>
        private static RestJsonResultEntity Login(string s_loginId, string s_hashPwd, string s_appKind = null)
        {
            try
            {
                // Parameters are sent in list order: mailaddress, pwd, then apltype, with no auth
                // key because none exists before login.
                List<RequestParamData> reqList = new List<RequestParamData>();
                reqList.Add(new RequestParamData("mailaddress", s_loginId, RequestParamType.String));
                reqList.Add(new RequestParamData("pwd", s_hashPwd, RequestParamType.String));
                // A null s_appKind selects the same literal that the request writers use as the
                // User-Agent; any other string, even an empty one, is sent as given.
                if (s_appKind == null)
                {
                    reqList.Add(new RequestParamData("apltype", "MCN_WinDesktop", RequestParamType.String));
                }
                else
                {
                    reqList.Add(new RequestParamData("apltype", s_appKind, RequestParamType.String));
                }

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostSimpleAsync(URI_LOGIN, reqList);

                // レスポンスを解析する
                RestJsonResultEntity response = ParseJsonResponse(webResponse);
                // ParseJsonResponse throws if the reply maps to Normal but lacks a "result"
                // object, so a successful return always carries ProcResultData.
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// ログアウト処理
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception">認証エラー以外発生する</exception>
        public static RestResultEntity DDC_REST_logout()
        {
            try
            {
                // 認証キー取得
                string s_authKey = GetCurrentAuthKey();
                // With no stored key (null or empty), no request is made and Normal is returned
                // with a null Status, so an "already logged out" session looks the same to the
                // caller as a successful logout.
                if (s_authKey == null)
                {
                    // 認証キーが取得できない場合は、ログアウト済みとして次の処理へ
                    return new RestResultEntity(RestResultType.Normal,null);
                }

                List<RequestParamData> reqList = new List<RequestParamData>();
                // Logout sends only the auth key and expects no "result" object, which is why its
                // reply goes through ParseJsonResponseNoneData.
                reqList.Add(new RequestParamData("authKey", s_authKey, RequestParamType.String));

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostSimpleAsync(URI_LOGOUT, reqList);

                // レスポンスを解析する
                RestResultEntity response = ParseJsonResponseNoneData(webResponse);
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// バインダー一覧を取得する
        /// </summary>
        /// <returns>バインダー一覧のJson情報</returns>
        /// <exception cref="Exception">認証レスポンス以外発生する</exception>
        public static RestJsonResultEntity DDC_REST_getDrawerList()
        {
            try
            {
                // 認証キー取得
                string s_authKey = GetCurrentAuthKey();
                // This AuthError is built locally with null result and status data, so its Status
                // property is null, unlike an AuthError that comes back from the server in a 403
                // reply with a JSON body.
                if (s_authKey == null)
                {
                    // 認証キーが取得できない場合は、ログイン済みでない
                    // すでNUM002の結果を格納したオブジェクトを返却する
                    return new RestJsonResultEntity(RestResultType.AuthError, null, null);
                }

                List<RequestParamData> reqList = new List<RequestParamData>();
                reqList.Add(new RequestParamData("authKey", s_authKey, RequestParamType.String));

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostSimpleAsync(URI_GET_DRAWER_LIST, reqList);

                // レスポンスを解析する
                RestJsonResultEntity response = ParseJsonResponse(webResponse);
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// ファイル一覧を取得します
        /// </summary>
        /// <returns>ファイル一覧のJson情報</returns>
        /// <exception cref="Exception">認証レスポンス以外発生する</exception>
        public static RestJsonResultEntity DDC_REST_getBinderList(string s_drawerID)
        {
            try
            {
                // 認証キー取得
                string s_authKey = GetCurrentAuthKey();
                if (s_authKey == null)
                {
                    // 認証キーが取得できない場合は、ログイン済みでない
                    // すでNUM002の結果を格納したオブジェクトを返却する
                    return new RestJsonResultEntity(RestResultType.AuthError, null, null);
                }

                List<RequestParamData> reqList = new List<RequestParamData>();
                reqList.Add(new RequestParamData("authKey", s_authKey, RequestParamType.String));
                // Sent as a Number, so a null drawer ID becomes "drawerId=0" in the form body and
                // any other value is sent through ToString.
                reqList.Add(new RequestParamData("drawerId", s_drawerID, RequestParamType.Number));

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostSimpleAsync(URI_GET_BINDER_LIST, reqList);

                // レスポンスを解析する
                RestJsonResultEntity response = ParseJsonResponse(webResponse);
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }


        
        /// <summary>
        /// Uploads a notebook as one multipart request. The parts are the drawer and binder IDs,
        /// the title and the page count, then per-page and per-attachment fields with bracketed
        /// indexes, the tag IDs and an optional thumbnail file. Files are located in the local
        /// cache through CacheDirectoryAccesor and streamed by PostFileAsync. The auth-key check
        /// and response parsing follow the same pattern as the other calls.
        /// </summary>
        public static RestJsonResultEntity DDC_REST_createNotebook(NotebookListData s_listData, NoteData s_noteData)
        {
            try
            {
                // 認証キー取得
                string s_authKey = GetCurrentAuthKey();
                if (s_authKey == null)
                {
                    // 認証キーが取得できない場合は、ログイン済みでない
                    // すでNUM002の結果を格納したオブジェクトを返却する
                    return new RestJsonResultEntity(RestResultType.AuthError, null, null);
                }

                // ▼▼▼ ノートデータディレクトリ情報取得 ▼▼▼
                // ユーザフォルダ：ドロワーフォルダがあるフォルダ
                string s_drawFolderId = s_noteData.DDC_note_drawerId;

                // ローカルキャッシュには新規ノートページはあるが、サーバーにあるか分からないのでチェックしない。
                string s_notebookFolderId = s_noteData.DDC_note_notebookId;

                // The drawer folder is looked up under the session's UserId and the notebook
                // folder inside it; both are resolved once and reused for every attachment,
                // writing file and the thumbnail below.
                StorageFolder drawerFolder = CacheDirectoryAccesor.GetDrawersDirAsync(SessionEntity.UserId, s_drawFolderId);
                StorageFolder notebookFolder = CacheDirectoryAccesor.GetNoteDirAsync(drawerFolder, s_notebookFolderId, false);
                // ▲▲▲ ノートデータディレクトリ情報取得 ▲▲▲


                List<RequestParamData> reqList = new List<RequestParamData>();
                reqList.Add(new RequestParamData("authKey", s_authKey, RequestParamType.String));

// BINDER_AQUISITION_対応 ------------>>>>
                reqList.Add(new RequestParamData("drawerId", s_drawFolderId, RequestParamType.Number));
                // binderId is a Number field, so a null value is sent as "0".
                reqList.Add(new RequestParamData("binderId", s_noteData.DDC_note_binderId, RequestParamType.Number));
// <<<<------------------------ BINDER_AQUISITION_対応

                reqList.Add(new RequestParamData("notebookTitle", s_noteData.DDC_note_notebookTitle, RequestParamType.String));
                // pageCount comes from DDC_note_pageCount; the pages below are enumerated
                // separately and indexed from 0.
                reqList.Add(new RequestParamData("pageCount", s_noteData.DDC_note_pageCount, RequestParamType.Number));

                // ページ情報解析
                uint u_PageIndex = 0;
                // The attachment index is not reset per page, so attachment fields are numbered
                // across the whole notebook. With two attachments on page 0 and one on page 1, the
                // keys are attachementFile[0], [1] and then [2], and each page's attachementCount
                // tells how many of them belong to it.
                uint u_AttachIndex = 0;
                foreach (NotePageData pageData in s_noteData.DDC_note_get_all_pages())
                {
                    // Post-increment gives the first page "[0]", the second "[1]", and so on; the
                    // same suffix is shared by every field of that page.
                    string s_PageIndex = String.Format("[{0}]", u_PageIndex++);

                    reqList.Add(new RequestParamData("pageNo" + s_PageIndex, pageData.DDC_page_pageNo, RequestParamType.Number));
                    reqList.Add(new RequestParamData("attachementCount" + s_PageIndex, pageData.DDC_page_attachmentCount, RequestParamType.Number));
                    // 添付情報
                    foreach (AttachmentPropertyData attachData in pageData.DDC_page_get_all_attachs())
                    {
                        string s_FileIndex = String.Format("[{0}]", u_AttachIndex++);

                        // The value is whatever GetAttachmentFileAsync returns; if it is not a
                        // StorageFile, PostFileAsync still sends this key, but as an empty part
                        // carrying only its name header.
                        reqList.Add(new RequestParamData("attachementFile" + s_FileIndex, CacheDirectoryAccesor.GetAttachmentFileAsync(notebookFolder, attachData, false), RequestParamType.File));
                        reqList.Add(new RequestParamData("fileType" + s_FileIndex, attachData.DDC_attach_fileType, RequestParamType.String));
                        reqList.Add(new RequestParamData("documentPage" + s_FileIndex, attachData.DDC_attach_totalPage, RequestParamType.Number));
                        reqList.Add(new RequestParamData("documentTitle" + s_FileIndex, attachData.DDC_attach_documentTitle, RequestParamType.String));
                        reqList.Add(new RequestParamData("documentSubTitle" + s_FileIndex, attachData.DDC_attach_documentSubTitle, RequestParamType.String));
                        reqList.Add(new RequestParamData("documentKeyword" + s_FileIndex, attachData.DDC_attach_documentKeyword, RequestParamType.String));
                        reqList.Add(new RequestParamData("createUserName" + s_FileIndex, attachData.DDC_attach_registUserName, RequestParamType.String));
                        reqList.Add(new RequestParamData("timeStamp" + s_FileIndex, attachData.DDC_attach_timeStamp, RequestParamType.String));
                        // Exif情報を登録する
                        reqList.Add(new RequestParamData("exifPhotoDate" + s_FileIndex, attachData.DDC_attach_exifPhotoDate, RequestParamType.String));
                    }


                    // 現在の設計では、手書き画面は保存することがないため、手書き情報は常に0。
                    reqList.Add(new RequestParamData("handWritingCount" + s_PageIndex, 0, RequestParamType.Number));

                    // Each page's writing content is sent as a file part keyed by page index, with
                    // its format in writingFileType; like attachments, a lookup that yields no
                    // StorageFile still produces an empty part.
                    reqList.Add(new RequestParamData("writingText" + s_PageIndex, CacheDirectoryAccesor.GetWritingPageFileAsync(notebookFolder, pageData, false), RequestParamType.File));
                    reqList.Add(new RequestParamData("writingFileType" + s_PageIndex, pageData.DDC_page_writingFileType, RequestParamType.String));

                }

                // タグ情報解析
                reqList.Add(new RequestParamData("tagCount", s_noteData.DDC_note_tagCount, RequestParamType.Number));
                {
                    // Tag IDs are indexed from 0 in enumeration order, independently of tagCount,
                    // which is read from DDC_note_tagCount.
                    uint u_TagIndex = 0;
                    foreach (string s_tagId in s_noteData.DDC_note_noteTags)
                    {
                        reqList.Add(new RequestParamData(String.Format("tagId[{0}]", u_TagIndex++), s_tagId, RequestParamType.Number));
                    }
                }

                // サムネイル情報
                {
                    // 本来はサーバーから取得したサムネイルが格納されていることを期待するが、
                    // いったん全部作りなおさないとサムネイルは登録できないため、取得情報をサムネイル登録情報に利用していない。
                    StorageFile thumbnail_file = CacheDirectoryAccesor.GetThumbnailFileAsync(notebookFolder, s_listData, false);
                    // Unlike the attachment and writing files, a missing thumbnail leaves the
                    // "thumbnail" key out altogether instead of sending an empty part.
                    if (thumbnail_file != null)
                    {
                        reqList.Add(new RequestParamData("thumbnail", thumbnail_file, RequestParamType.File));
                    }
                }

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostFileAsync(URI_REGIST_NOTE, reqList);

                // レスポンスを解析する
                RestJsonResultEntity response = ParseJsonResponse(webResponse);
                // The upload is one blocking request; this returns only after PostFileAsync has
                // streamed every file and received the reply.
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }


        /// <summary>
        /// タグを登録  
        /// </summary>
        /// <returns>登録結果</returns>
        /// <exception cref="Exception">認証レスポンス以外発生する</exception>
        public static RestJsonResultEntity DDC_REST_createTag(string s_tagText)
        {
            try
            {
                // 認証キー取得
                string s_authKey = GetCurrentAuthKey();
                if (s_authKey == null)
                {
                    // 認証キーが取得できない場合は、ログイン済みでない
                    // すでNUM002の結果を格納したオブジェクトを返却する
                    return new RestJsonResultEntity(RestResultType.AuthError, null, null);
                }

                List<RequestParamData> reqList = new List<RequestParamData>();
                reqList.Add(new RequestParamData("authKey", s_authKey, RequestParamType.String));
                // The tag text is sent as typed; a 200 reply with returnCode 2207 is mapped by
                // ParseResult to RegistedTagText.
                reqList.Add(new RequestParamData("tagText", s_tagText, RequestParamType.String));

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostSimpleAsync(URI_REGIST_TAG, reqList);

                // レスポンスを解析する
                RestJsonResultEntity response = ParseJsonResponse(webResponse);
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// 新規ノートの作成日とユーザー名を取得する  
        /// </summary>
        /// <returns>取得結果</returns>
        /// <exception cref="Exception">認証レスポンス以外発生する</exception>
        public static RestJsonResultEntity DDC_REST_getUserInfo()
        {
            try
            {
                // 認証キー取得
                string s_authKey = GetCurrentAuthKey();
                if (s_authKey == null)
                {
                    // 認証キーが取得できない場合は、ログイン済みでない
                    // すでNUM002の結果を格納したオブジェクトを返却する
                    return new RestJsonResultEntity(RestResultType.AuthError, null, null);
                }

                List<RequestParamData> reqList = new List<RequestParamData>();
                // Only the auth key is sent; the requested data comes back in the reply's "result"
                // object.
                reqList.Add(new RequestParamData("authKey", s_authKey, RequestParamType.String));

                // リクエストを発行する。多重起動は行わない
                HttpWebResponse webResponse = PostSimpleAsync(URI_GET_USERINFO, reqList);

                // レスポンスを解析する
                RestJsonResultEntity response = ParseJsonResponse(webResponse);
                return response;
            }
            catch (Exception e)
            {
                throw;
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// フォーム形式のPOSTリクエストを発行する
        /// </summary>
        /// <param name="relativeUri">相対URI</param>
        /// <param name="paramList">パラメータ一覧</param>
        /// <returns>レスポンス</returns>
        private static HttpWebResponse PostSimpleAsync(string relativeUri, List<RequestParamData> paramList)
        {
            // Blocks the calling thread: it builds the form body, writes it and waits for the
            // reply. The full URL is ServerUri followed by the relative path.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(String.Format("{0}{1}", DDCCode.ServerUri, relativeUri));
            // Each request gets a new WebProxyImpl, which forwards to the system default proxy
            // with the default credentials.
            request.Proxy = new WebProxyImpl();
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "MCN_WinDesktop";
            // ReadWriteTimeout is in milliseconds, so each stream read or write may take up to 5
            // minutes; the overall Timeout stays at HttpWebRequest's default of 100 seconds here.
            request.ReadWriteTimeout = 300000;

            // パラメータを組み立てる
            StringBuilder sb_param = new StringBuilder();
            // Tracks the first pair so "&" goes only between pairs: three parameters give
            // "a=1&b=2&c=3".
            bool b_first = true;
            foreach (RequestParamData param in paramList)
            {
                if (!b_first)
                {
                    sb_param.Append('&');
                }
                else
                {
                    b_first = false;
                }

                // Starting from "" means a String parameter with a null value is sent as "key=",
                // and a File parameter, which has no case here, is always sent with an empty
                // value.
                string s_value = "";
                switch (param.RequesType)
                {
                    case RequestParamType.String:
                        if (param.Value != null)
                        {
                            s_value = param.Value as string;
                        }
                        break;
                    case RequestParamType.Number:
                        if (param.Value == null)
                        {
                            s_value = "0";
                        }
                        else
                        {
                            // Number values go through ToString, so a uint 5 becomes "5"; null
                            // becomes "0" instead of an empty value.
                            s_value = param.Value.ToString();
                        }
                        break;
                }
                // Only the value is escaped with Uri.EscapeDataString, so "a b&c" is sent as
                // "a%20b%26c"; keys are appended unchanged and must already be safe in a form
                // body.
                sb_param.AppendFormat("{0}={1}", param.Key, Uri.EscapeDataString(s_value));
            }

            // Values are already percent-escaped, so only characters in the keys can turn into
            // more than one byte here.
            byte[] postData = Encoding.UTF8.GetBytes(sb_param.ToString());
            // The body is written in one call before GetResponse; ContentLength is not set, so
            // HttpWebRequest buffers the data and sets the length itself.
            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(postData, 0, postData.Length);
            }

            HttpWebResponse response;
            try
            {
                // GetResponse throws a WebException for error statuses such as 400, 403 or 404;
                // the catch below returns that response so the JSON error body can still be
                // parsed.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException we)
            {
                // エラー応答の場合もレスポンスを解析するため返却する
                if (we.Response == null)
                {
                    // With no response at all, as with a failed connection or a timeout, the
                    // exception goes to the caller.
                    throw;
                }
                response = (HttpWebResponse)we.Response;
            }
            // The response is handed back open; GetJsonResponseData disposes its stream once the
            // body is read.
            return response;
        }

        /// <summary>
        /// マルチパート形式のPOSTリクエストを発行する
        /// </summary>
        /// <param name="relativeUri">相対URI</param>
        /// <param name="paramList">パラメータ一覧</param>
        /// <returns>レスポンス</returns>
        private static HttpWebResponse PostFileAsync(string relativeUri, List<RequestParamData> paramList)
        {
            // Sends a multipart/form-data POST that is streamed rather than buffered, then blocks
            // until the reply comes back on a worker task.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(String.Format("{0}{1}", DDCCode.ServerUri, relativeUri));
            request.Proxy = new WebProxyImpl();
            request.Method = "POST";
            // With buffering off, the body goes straight to the network, so ContentLength must be
            // set before GetRequestStream and must equal exactly the bytes written below;
            // CalcMultipartContentLength repeats every write of this method to compute it.
            request.AllowWriteStreamBuffering = false;
            request.UserAgent = "MCN_WinDesktop";
            request.ReadWriteTimeout = 300000;
            // Reset so the counter reflects only this request's bytes.
            postStreamWriteSize = 0;

            // A GUID with its hyphens removed gives a 32-character hex boundary.
            string s_boundary = Guid.NewGuid().ToString().Replace("-", "");
            request.ContentType = "multipart/form-data; boundary=" + s_boundary;
            // Must be set now, before the request stream is opened.
            request.ContentLength = CalcMultipartContentLength(paramList, s_boundary);

            // 送信サイズに応じてタイムアウトを設定する
            if (request.ContentLength > 314572800L)
            {
                // Bodies over 314572800 bytes (300 × 1048576) get 1200000 ms, that is 20 minutes.
                request.Timeout = 1200000;
            }
            else if (request.ContentLength > 104857600L)
            {
                // Bodies over 104857600 bytes (100 × 1048576) up to that limit get 600000 ms, or
                // 10 minutes; a 150 MiB upload lands here.
                request.Timeout = 600000;
            }
            else
            {
                // Everything up to 100 MiB gets 5 minutes, the same as ReadWriteTimeout.
                request.Timeout = 300000;
            }

            using (Stream reqStream = request.GetRequestStream())
            {
                // Each part opens with "--", the boundary and CRLF; its headers, a blank line and
                // the body follow, in the exact byte order CalcMultipartContentLength counts.
                foreach (RequestParamData param in paramList)
                {
                    WriteStringToRequestStream(reqStream, "--");
                    WriteStringToRequestStream(reqStream, s_boundary);
                    WriteStringToRequestStream(reqStream, ENDDATA);

                    switch (param.RequesType)
                    {
                        case RequestParamType.String:
                            {
                                // A null or non-string value is sent as an empty body; the part
                                // itself is still written.
                                string s_value = param.Value as string;
                                if (s_value == null)
                                {
                                    s_value = "";
                                }
                                WriteStringToRequestStream(reqStream, String.Format("Content-Disposition: form-data; name=\"{0}\"", param.Key));
                                WriteStringToRequestStream(reqStream, ENDDATA);
                                // The second CRLF is the blank line that ends the part headers.
                                WriteStringToRequestStream(reqStream, ENDDATA);
                                WriteStringToRequestStream(reqStream, s_value);
                                WriteStringToRequestStream(reqStream, ENDDATA);
                            }
                            break;
                        case RequestParamType.Number:
                            {
                                string s_value = null;
                                if (param.Value == null)
                                {
                                    s_value = "0";
                                }
                                else
                                {
                                    // A uint page count of 3 is sent as "3"; a null value was
                                    // turned into "0" above.
                                    s_value = param.Value.ToString();
                                }
                                WriteStringToRequestStream(reqStream, String.Format("Content-Disposition: form-data; name=\"{0}\"", param.Key));
                                WriteStringToRequestStream(reqStream, ENDDATA);
                                WriteStringToRequestStream(reqStream, ENDDATA);
                                WriteStringToRequestStream(reqStream, s_value);
                                WriteStringToRequestStream(reqStream, ENDDATA);
                            }
                            break;
                        case RequestParamType.File:
                            {
                                StorageFile file = param.Value as StorageFile;
                                // If the value is not a StorageFile, only the name header and the
                                // blank line are written, with no body and no trailing CRLF; the
                                // length calculation counts the same bytes.
                                if (file == null)
                                {
                                    WriteStringToRequestStream(reqStream, String.Format("Content-Disposition: form-data; name=\"{0}\"", param.Key));
                                    WriteStringToRequestStream(reqStream, ENDDATA);
                                    WriteStringToRequestStream(reqStream, ENDDATA);
                                }
                                else
                                {
                                    // File parts send a Content-Type header before
                                    // Content-Disposition, and every file is labelled
                                    // application/octet-stream whatever its format.
                                    WriteStringToRequestStream(reqStream, "Content-Type: application/octet-stream");
                                    WriteStringToRequestStream(reqStream, ENDDATA);
                                    // The file name is percent-escaped, so "my note.pdf" appears
                                    // as filename="my%20note.pdf"; the length calculation escapes
                                    // it the same way.
                                    WriteStringToRequestStream(reqStream, String.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", param.Key, Uri.EscapeDataString(file.Name)));
                                    WriteStringToRequestStream(reqStream, ENDDATA);
                                    WriteStringToRequestStream(reqStream, ENDDATA);

                                    // ファイル内容をバッファサイズごとに書き込む
                                    using (FileStream fs = System.IO.File.OpenRead(file.Path))
                                    {
                                        // The length is read from the open file, while
                                        // ContentLength was computed from file.Length, so the file
                                        // must keep the same size between the two.
                                        long l_remain = fs.Length;
                                        while (l_remain > 0)
                                        {
                                            // Each chunk is the smaller of the remaining bytes and
                                            // 1048576: a 2621440-byte file is sent as 1048576,
                                            // 1048576 and 524288.
                                            int i_size = (int)(l_remain < READ_FILE_BUFFER_SIZE ? l_remain : READ_FILE_BUFFER_SIZE);
                                            byte[] buffer = new byte[i_size];
                                            fs.Read(buffer, 0, i_size);
                                            reqStream.Write(buffer, 0, i_size);
                                            postStreamWriteSize += i_size;
                                            // The full buffer size is subtracted even after a
                                            // short last chunk; in the example, 524288 minus
                                            // 1048576 gives -524288, which ends the loop.
                                            l_remain -= READ_FILE_BUFFER_SIZE;
                                        }
                                        // Ends the file body with CRLF before the next boundary.
                                        WriteStringToRequestStream(reqStream, ENDDATA);
                                    }
                                }
                            }
                            break;
                    }
                }

                // 終端
                WriteStringToRequestStream(reqStream, "--");
                // The closing delimiter is "--", the boundary and "--", followed by two CRLFs, all
                // counted in the precomputed length.
                WriteStringToRequestStream(reqStream, s_boundary);
                WriteStringToRequestStream(reqStream, "--");
                WriteStringToRequestStream(reqStream, ENDDATA);
                WriteStringToRequestStream(reqStream, ENDDATA);
            }

            HttpWebResponse response = null;
            try
            {
                // Set inside the task so the exception itself, not an AggregateException from
                // Wait, can be rethrown below and reach the WebException handler.
                Exception taskException = null;

                // レスポンスは別スレッドで受信する
                Task.Factory.StartNew(() =>
                {
                    // Utility.InitThread runs on the worker thread before GetResponse; the calling
                    // thread stays blocked on Wait until the task ends.
                    Utility.InitThread();
                    try
                    {
                        response = (HttpWebResponse)request.GetResponse();
                    }
                    catch (Exception ex)
                    {
                        taskException = ex;
                    }
                }).Wait();

                if (taskException != null)
                {
                    // Rethrowing the captured exception lets a WebException for 400, 403 or 404 be
                    // caught below, with its response returned for parsing.
                    throw taskException;
                }
            }
            catch (WebException we)
            {
                // エラー応答の場合もレスポンスを解析するため返却する
                if (we.Response == null)
                {
                    // No response object means there is nothing to parse, so the error propagates.
                    throw;
                }
                response = (HttpWebResponse)we.Response;
            }
            return response;
        }

        /// <summary>
        /// 文字列をリクエストストリームへ書き込む
        /// </summary>
        /// <param name="st">書き込み先ストリーム</param>
        /// <param name="writeString">書き込む文字列</param>
        private static void WriteStringToRequestStream(Stream st, string writeString)
        {
            // The counter grows by UTF-8 byte count, not by characters: a three-character Japanese
            // title adds 9 bytes.
            byte[] data = Encoding.UTF8.GetBytes(writeString);
            st.Write(data, 0, data.Length);
            postStreamWriteSize += data.Length;
        }

        /// <summary>
        /// マルチパート送信時のContent-Lengthを計算する
        /// </summary>
        /// <param name="paramList">パラメータ一覧</param>
        /// <param name="boundary">境界文字列</param>
        /// <returns>送信サイズ</returns>
        private static long CalcMultipartContentLength(List<RequestParamData> paramList, string boundary)
        {
            // Must mirror PostFileAsync write for write, branch by branch; any header, CRLF or
            // value change in one must be made in the other, or the streamed body will not match
            // ContentLength.
            long l_length = 0;
            // CRLF is 2 bytes.
            int i_endLength = Encoding.UTF8.GetBytes(ENDDATA).Length;

            foreach (RequestParamData param in paramList)
            {
                // Every part starts with 36 bytes: "--" (2), the 32-character boundary and a CRLF
                // (2).
                l_length += Encoding.UTF8.GetBytes("--").Length;
                l_length += Encoding.UTF8.GetBytes(boundary).Length;
                l_length += i_endLength;

                switch (param.RequesType)
                {
                    case RequestParamType.String:
                        {
                            string s_value = param.Value as string;
                            if (s_value == null)
                            {
                                s_value = "";
                            }
                            l_length += Encoding.UTF8.GetBytes(String.Format("Content-Disposition: form-data; name=\"{0}\"", param.Key)).Length;
                            l_length += i_endLength;
                            l_length += i_endLength;
                            // Worked example: key "authKey" with value "abc" counts 36, plus 46
                            // for its Content-Disposition line, plus 2 + 2 + 3 + 2, giving 91
                            // bytes.
                            l_length += Encoding.UTF8.GetBytes(s_value).Length;
                            l_length += i_endLength;
                        }
                        break;
                    case RequestParamType.Number:
                        {
                            string s_value = null;
                            if (param.Value == null)
                            {
                                s_value = "0";
                            }
                            else
                            {
                                s_value = param.Value.ToString();
                            }
                            l_length += Encoding.UTF8.GetBytes(String.Format("Content-Disposition: form-data; name=\"{0}\"", param.Key)).Length;
                            l_length += i_endLength;
                            l_length += i_endLength;
                            l_length += Encoding.UTF8.GetBytes(s_value).Length;
                            l_length += i_endLength;
                        }
                        break;
                    case RequestParamType.File:
                        {
                            StorageFile file = param.Value as StorageFile;
                            if (file == null)
                            {
                                l_length += Encoding.UTF8.GetBytes(String.Format("Content-Disposition: form-data; name=\"{0}\"", param.Key)).Length;
                                l_length += i_endLength;
                                l_length += i_endLength;
                            }
                            else
                            {
                                l_length += Encoding.UTF8.GetBytes("Content-Type: application/octet-stream").Length;
                                l_length += i_endLength;
                                l_length += Encoding.UTF8.GetBytes(String.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", param.Key, Uri.EscapeDataString(file.Name))).Length;
                                l_length += i_endLength;
                                l_length += i_endLength;
                                // The file bytes are counted from file.Length, which must equal
                                // what the writer later reads from disk.
                                l_length += (long)file.Length;
                                l_length += i_endLength;
                            }
                        }
                        break;
                }
            }

            // 終端
            l_length += Encoding.UTF8.GetBytes("--").Length;
            l_length += Encoding.UTF8.GetBytes(boundary).Length;
            l_length += Encoding.UTF8.GetBytes("--").Length;
            l_length += i_endLength;
            l_length += i_endLength;
            return l_length;
        }

        /// <summary>
        /// 処理結果データを持たないレスポンスを解析する
        /// </summary>
        /// <param name="httpResponse">レスポンス</param>
        /// <returns>解析結果</returns>
        private static RestResultEntity ParseJsonResponseNoneData(HttpWebResponse httpResponse)
        {
            // For replies without a "result" object. A body that cannot be read or parsed is
            // tolerated for non-200 statuses, leaving responseData null, but rethrown for 200.
            JsonValue responseData = null;
            try
            {
                responseData = GetJsonResponseData(httpResponse);
            }
            catch (Exception)
            {
                // 正常応答で解析できない場合のみエラーとする
                if (HttpStatusCode.OK == httpResponse.StatusCode)
                {
                    throw;
                }
            }

            // ParseResult may throw, either on a parsed body with no status.returnCode or on an
            // HTTP status other than 200, 400, 403 and 404.
            RestResultType result = ParseResult(responseData, (uint)httpResponse.StatusCode);
            JsonObject statusData = null;
            if (responseData != null)
            {
                JsonObject rootObject = responseData.GetObject();
                statusData = JsonUtility.GetNamedObject(rootObject, "status");
            }
            // Status is null whenever the body was unreadable or had no "status" object.
            return new RestResultEntity(result, statusData);
        }

        /// <summary>
        /// レスポンスを解析する
        /// </summary>
        /// <param name="httpResponse">レスポンス</param>
        /// <returns>解析結果</returns>
        private static RestJsonResultEntity ParseJsonResponse(HttpWebResponse httpResponse)
        {
            // Same handling of unreadable bodies as ParseJsonResponseNoneData, plus the rule that
            // a Normal result must carry a "result" object.
            JsonValue responseData = null;
            try
            {
                responseData = GetJsonResponseData(httpResponse);
            }
            catch (Exception)
            {
                // 正常応答で解析できない場合のみエラーとする
                if (HttpStatusCode.OK == httpResponse.StatusCode)
                {
                    throw;
                }
            }

            RestResultType result = ParseResult(responseData, (uint)httpResponse.StatusCode);
            JsonObject rootObject = null;
            JsonObject resultData = null;
            JsonObject statusData = null;
            if (responseData != null)
            {
                rootObject = responseData.GetObject();
            }

            // Only a Normal result reads "result"; for any other result ProcResultData is left
            // null even if the body has one.
            if (result == RestResultType.Normal)
            {
                // 正常時は処理結果データが必須
                resultData = JsonUtility.GetNamedObject(rootObject, "result");
                if (resultData == null)
                {
                    // A Normal reply without "result" is treated as a failure rather than returned
                    // with null data.
                    throw new Exception();
                }
            }

            // rootObject is null when the body could not be parsed; for a 403 with an HTML page
            // this yields an AuthError whose Status is null.
            if (rootObject != null)
            {
                statusData = JsonUtility.GetNamedObject(rootObject, "status");
            }
            return new RestJsonResultEntity(result, resultData, statusData);
        }

        /// <summary>
        /// レスポンスのJsonデータを取得する
        /// </summary>
        /// <param name="httpResponse">レスポンス</param>
        /// <returns>Jsonデータ</returns>
        private static JsonValue GetJsonResponseData(HttpWebResponse httpResponse)
        {
            // Reads the whole body as text and parses it as JSON; any failure in reading or
            // parsing reaches the callers' catch blocks.
            string s_body;
            using (Stream resStream = httpResponse.GetResponseStream())
            {
                // StreamReader without an encoding reads UTF-8, switching only if the body starts
                // with a byte order mark.
                StreamReader reader = new StreamReader(resStream);
                s_body = reader.ReadToEnd();
            }
            return JsonValue.Parse(s_body);
        }

        /// <summary>
        /// レスポンスデータから結果種別を判定する
        /// </summary>
        /// <param name="responseData">レスポンスデータ</param>
        /// <param name="statusCode">HTTPステータスコード</param>
        /// <returns>結果種別</returns>
        private static RestResultType ParseResult(JsonValue responseData, uint statusCode)
        {
            // int.MaxValue marks "no return code"; it survives only when no body was parsed.
            int i_returnCode = int.MaxValue;
            if (responseData != null)
            {
                JsonObject rootObject = responseData.GetObject();
                JsonObject statusData = JsonUtility.GetNamedObject(rootObject, "status");
                if (statusData != null)
                {
                    i_returnCode = JsonUtility.GetNamedInt32(statusData, "returnCode", int.MaxValue);
                }
                // A parsed body must contain status.returnCode; if it does not, the reply is
                // rejected whatever the HTTP status.
                if (int.MaxValue == i_returnCode)
                {
                    throw new Exception();
                }
            }
            // With no body, the marker reaches the mapping: 400 still gives ParamError, 403 gives
            // AuthError and 404 falls to NoneTarget, while 200 never gets here because the callers
            // rethrow for it.
            return ParseResult(i_returnCode, statusCode);
        }

        /// <summary>
        /// リターンコードとHTTPステータスコードから結果種別を判定する
        /// </summary>
        /// <param name="returnCode">リターンコード</param>
        /// <param name="statusCode">HTTPステータスコード</param>
        /// <returns>結果種別</returns>
        private static RestResultType ParseResult(int returnCode, uint statusCode)
        {
            // Normal stands for every 200 reply whose return code is not listed below, not only 0.
            RestResultType result = RestResultType.Normal;
            switch (statusCode)
            {
                case 200:
                    // For 200, return codes 2201 to 2207 and 2301 become the listed errors; 0 and
                    // any other code leave the result Normal.
                    switch (returnCode)
                    {
                        case 0:
                            break;
                        case 2201:
                            result = RestResultType.RemoveConflictError;
                            break;
                        case 2202:
                            result = RestResultType.MoveConflictError;
                            break;
                        case 2203:
                            result = RestResultType.UpdateConflictError;
                            break;
                        case 2204:
                            result = RestResultType.CreateNumLimitError;
                            break;
                        case 2205:
                            result = RestResultType.SearchResultNumLimitError;
                            break;
                        case 2206:
                            result = RestResultType.StorageAmountUsedError;
                            break;
                        case 2207:
                            result = RestResultType.RegistedTagText;
                            break;
                        case 2301:
                            result = RestResultType.ServiceLinkError;
                            break;
                    }
                    break;
                case 400:
                    result = RestResultType.ParamError;
                    break;
                case 403:
                    // Within 403, only return code 2302 is set apart; every other 403, including
                    // one with no body, is an AuthError.
                    if (returnCode == 2302)
                    {
                        result = RestResultType.NoneRegistServiceError;
                    }
                    else
                    {
                        result = RestResultType.AuthError;
                    }
                    break;
                case 404:
                    switch (returnCode)
                    {
                        case 2102:
                            result = RestResultType.NoneTarget;
                            break;
                        case 2103:
                            result = RestResultType.NoneDrawer;
                            break;
                        case 2104:
                            result = RestResultType.NoneBinder;
                            break;
                        case 2105:
                            result = RestResultType.NoneNotebook;
                            break;
                        case 2106:
                            result = RestResultType.NoneAttachment;
                            break;
                        case 2108:
                            result = RestResultType.NoneTag;
                            break;
                        // Unlisted return codes under 404, including the no-body marker, fall back
                        // to NoneTarget.
                        default:
                            result = RestResultType.NoneTarget;
                            break;
                    }
                    break;
                default:
                    // Any other HTTP status, such as 401 or 500, is not mapped and throws a plain
                    // Exception to the caller.
                    throw new Exception();
            }
            return result;
        }

        /// <summary>
        /// 現在の認証キーを取得する
        /// </summary>
        /// <returns>認証キー。未取得の場合はnull</returns>
        private static string GetCurrentAuthKey()
        {
            // Reads SessionEntity.AuthKey into a local; both null and "" come back as null, which
            // each public method takes as "not logged in".
            string s_authKey = null;
            if (SessionEntity.AuthKey != null)
            {
                s_authKey = SessionEntity.AuthKey;
            }
            if (s_authKey != null && s_authKey.Length == 0)
            {
                s_authKey = null;
            }
            return s_authKey;
        }

        #endregion


        #region プライベートクラス

        /// <summary>
        /// パラメータ情報を格納する
        /// </summary>
        internal class RequestParamData
        {
            /// <summary>
            /// Key, value and type are fixed at construction and exposed read-only.
            /// </summary>
            private string _Key;
            private object _Value;
            private RequestParamType _RequesType;

            public string Key
            {
                get { return _Key; }
            }

            public object Value
            {
                get { return _Value; }
            }

            public RequestParamType RequesType
            {
                get { return _RequesType; }
            }

            /// <summary>
            /// The value is an object: a string for String parameters, anything with a usable
            /// ToString for Number, and a StorageFile for File; nothing here checks it against the
            /// type.
            /// </summary>
            public RequestParamData(string key, object value, RequestParamType type)
            {
                this._Key = key;
                this._Value = value;
                this._RequesType = type;
            }
        }

        /// <summary>
        /// プロキシクラス
        /// </summary>
        internal class WebProxyImpl : IWebProxy
        {

            /// <summary>
            /// Wraps the system default proxy; a new instance is made for every request, so each
            /// one picks up WebRequest.DefaultWebProxy as it is at that moment.
            /// </summary>
            private IWebProxy _Proxy;
            private ICredentials _Creds;

            public ICredentials Credentials
            {
                get
                {
                    return _Creds;
                }
                set
                {
                    _Creds = value;
                }
            }

            public WebProxyImpl()
            {
                _Proxy = WebRequest.DefaultWebProxy;
                // DefaultCredentials are those of the current security context, offered to a proxy
                // that asks for authentication.
                _Creds = CredentialCache.DefaultCredentials;
            }

            public Uri GetProxy(Uri destination)
            {
                // Proxy choice and bypass rules are passed on unchanged to the captured default
                // proxy.
                return _Proxy.GetProxy(destination);
            }

            public bool IsBypassed(Uri host)
            {
                return _Proxy.IsBypassed(host);
            }
        }

        #endregion

        #region 列挙型

        /// <summary>
        /// リクエストパラメータの種別を表す列挙型
        /// </summary>
        public enum RequestParamType
        {
            /// <summary>
            /// 文字列データ
            /// </summary>
            String,
            /// <summary>
            /// 数値データ
            /// </summary>
            Number,
            /// <summary>
            /// ファイルデータ
            /// </summary>
            File
        }

        /// <summary>
        /// リクエストの結果を表す列挙型
        /// </summary>
        public enum RestResultType
        {
            /// <summary>
            /// 成功
            /// </summary>
            Normal = 0,

            /// <summary>
            /// 認証エラー NUM002
            /// </summary>
            AuthError = 1,
            /// <summary>
            /// 未登録サービスエラー NUM008
            /// </summary>
            NoneRegistServiceError = 2,
            /// <summary>
            /// パラメータエラー NUM104
            /// </summary>
            ParamError = 3,
            /// <summary>
            /// 対象なし NUM202
            /// </summary>
            NoneTarget = 4,
            /// <summary>
            /// 保管庫なし NUM203
            /// </summary>
            NoneDrawer = 5,
            /// <summary>
            /// バインダーなし NUM204
            /// </summary>
            NoneBinder = 6,
            /// <summary>
            /// ノートブックなし NUM205
            /// </summary>
            NoneNotebook = 7,
            /// <summary>
            /// 添付なし NUM206
            /// </summary>
            NoneAttachment = 8,
            /// <summary>
            /// タグなし NUM208
            /// </summary>
            NoneTag = 9,
            /// <summary>
            /// タグ登録済み NUM207
            /// </summary>
            RegistedTagText = 10,
            /// <summary>
            /// 排他エラー削除 NUM220
            /// </summary>
            RemoveConflictError = 11,
            /// <summary>
            /// 排他エラー移動 NUM220
            /// </summary>
            MoveConflictError = 12,
            /// <summary>
            /// 排他エラー更新 NUM220
            /// </summary>
            UpdateConflictError = 13,
            /// <summary>
            /// 登録数制限エラー NUM221
            /// </summary>
            CreateNumLimitError = 14,
            /// <summary>
            /// 検索数制限エラー NUM222
            /// </summary>
            SearchResultNumLimitError = 15,
            /// <summary>
            /// 保管庫上限エラー NUM224
            /// </summary>
            StorageAmountUsedError = 16,
            /// <summary>
            /// サービス連携エラー NUM230
            /// </summary>
            ServiceLinkError = 17,
        }

        #endregion
    }


    /// <summary>
    /// REST通信の結果を格納するクラス
    /// </summary>
    public class RestJsonResultEntity
    {
        #region プロパティ

        public RestControle.RestResultType Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// Null when no "status" object was available, as with the locally built AuthError when no
        /// auth key is stored.
        /// </summary>
        public RestResultStatus Status
        {
            get { return _Status; }
        }

        /// <summary>
        /// Non-null exactly when ParseJsonResponse produced Normal; null for every other result.
        /// </summary>
        public JsonObject ProcResultData
        {
            get { return _ProcResultData; }
        }

        #endregion

        #region 内部変数

        RestControle.RestResultType _Result;
        RestResultStatus _Status;
        JsonObject _ProcResultData;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result">リクエスト結果</param>
        /// <param name="procResultData">処理結果データ</param>
        /// <param name="statusData">ステータスデータ</param>
        public RestJsonResultEntity(RestControle.RestResultType result, JsonObject procResultData, JsonObject statusData)
        {
            this._Result = result;
            this._ProcResultData = procResultData;
            // Without status data, _Status stays null instead of holding a default
            // RestResultStatus.
            if (statusData != null)
            {
                _Status = new RestResultStatus(statusData);
            }
        }

        #endregion

    }


    /// <summary>
    /// サーバー応答のデータ解析を行うためのクラス
    /// </summary>
    public class RestResultEntity
    {
        #region プロパティ

        public RestControle.RestResultType Result
        {
            get { return _Result; }
        }

        public RestResultStatus Status
        {
            get { return _Status; }
        }

        #endregion

        #region 内部変数

        RestControle.RestResultType _Result;
        RestResultStatus _Status;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="result">リクエスト結果</param>
        /// <param name="statusData">ステータスデータ</param>
        public RestResultEntity(RestControle.RestResultType result, JsonObject statusData)
        {
            this._Result = result;
            // Same rule: a missing status leaves Status null, as in the logout that returns Normal
            // without contacting the server.
            if (statusData != null)
            {
                _Status = new RestResultStatus(statusData);
            }
        }

        #endregion
    }


    /// <summary>
    /// RestControleApiの結果のステータスを表すクラス
    /// </summary>
    public class RestResultStatus
    {
        /// <summary>
        /// メッセージコード
        /// </summary>
        public int ReturnCode
        {
            // Holds int.MinValue when the status object has no returnCode.
            get
            {
                return _ReturnCode;
            }
        }
        /// <summary>
        /// メッセージ
        /// </summary>
        public string ReturnMessage
        {
            get
            {
                return _ReturnMessage;
            }
        }
        /// <summary>
        /// 詳細コード
        /// </summary>
        public string ErrorDetailCode
        {
            get
            {
                return _ErrorDetailCode;
            }
        }
        /// <summary>
        /// エラーアイテム
        /// </summary>
        public string ErrorItem
        {
            get
            {
                return _ErrorItem;
            }
        }

        /// <summary>
        /// int.MinValue is the default for a missing code here, distinct from the int.MaxValue
        /// marker that ParseResult uses; the string fields start as "" and stay non-null after
        /// construction.
        /// </summary>
        private int _ReturnCode = int.MinValue;
        private string _ReturnMessage = "";
        private string _ErrorDetailCode = "";
        private string _ErrorItem = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="statusNode">ステータス情報を格納したJsonObject</param>
        public RestResultStatus(JsonObject statusNode)
        {
            // メッセージコード(必須)
            this._ReturnCode = JsonUtility.GetNamedInt32(statusNode, "returnCode", int.MinValue);

            // メッセージ(必須)
            this._ReturnMessage = JsonUtility.GetNamedString(statusNode, "returnMessage");
            // Missing strings become "", so ReturnMessage, ErrorDetailCode and ErrorItem are never
            // null and callers can use them without checks.
            if (_ReturnMessage == null)
            {
                _ReturnMessage = "";
            }

            // 詳細コード(任意)
            this._ErrorDetailCode = JsonUtility.GetNamedString(statusNode, "errorDetailCode");
            if (_ErrorDetailCode == null)
            {
                _ErrorDetailCode = "";
            }

            // エラーアイテム(任意)
            this._ErrorItem = JsonUtility.GetNamedString(statusNode, "errorItem");
            if (_ErrorItem == null)
            {
                _ErrorItem = "";
            }
        }
    }



}
