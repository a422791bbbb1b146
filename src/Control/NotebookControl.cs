/*
 * Creates notebooks first in the local cache and then on the server. CreateNewNotebookAsync takes
 * a temporary notebook ID and builds the first page through CreateNewNotepageAsync. That page
 * copies any attachment through CreateNewAttachmentAsync and saves an empty handwriting page. The
 * method then fills the caller's list entry and marks it as waiting for registration.
 * CreateNotebookAsync later sends a notebook and its list entry to the server, moves the entry's
 * sync status from registering to synchronized, and reports the outcome as a NotebookResultEntity.
 * Both steps change the passed list entry in place.
 */
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Rest;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    /// <summary>
    /// 手帳コントロールクラス
    /// </summary>
    public class NotebookControl
    {
        /// <summary>
        /// 新規手帳作成(ローカルキャッシュ上に作成)
        /// </summary>
        /// <param name="attachmentFile">新規手帳に登録する添付ファイル</param>
        /// <param name="title">新規手帳のタイトル</param>
        /// <param name="newNotebookListData">新規手帳を紐付ける一覧情報</param>
        /// <param name="kind">種別</param>
        /// <returns>該当手帳の情報</returns>
        public static NoteData CreateNewNotebookAsync(StorageFile attachmentFile, string title, NotebookListData newNotebookListData, DDCCode.NotebookKind kind = DDCCode.NotebookKind.Unknown)
        {
            // ローカルキャッシュ上に一時ディレクトリを作成する。
            // ディレクトリ名は「新規手帳ID(一時)」にする
            string newNotebookID = Numbering.GetTemporaryNotebookID();
            // A null temporary ID ends creation before any directory or data is made, and the
            // caller gets null instead of an exception.
            if (null == newNotebookID)
            {
                return null;
            }
            StorageFolder drawerDir = CacheDirectoryAccesor.GetDrawersDirAsync(SessionEntity.UserId, LocalCacheManager.DrawerId);
            // noteDir is the notebook's cache directory for the temporary ID; it is the target for
            // the attachment copy, the handwriting page file and the thumbnail.
            StorageFolder noteDir = CacheDirectoryAccesor.GetNoteDirAsync(drawerDir, newNotebookID);
            NoteData newNotebookData = new NoteData();
            if (null != title)
            {
                newNotebookData.DDC_note_notebookTitle = title;
            }
            else
            {
                newNotebookData.DDC_note_notebookTitle = "";
            }
            // Taken once so that the creation, update and read dates in the list entry are
            // identical; the / and : in the pattern are the current culture's date and time
            // separators.
            string timeStamp = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");//!< 作成日時
            newNotebookData.DDC_note_drawerId = LocalCacheManager.DrawerId;
            newNotebookData.DDC_note_binderId = LocalCacheManager.BinderId;
            newNotebookData.DDC_note_notebookId = newNotebookID;
            NotePageData notepage = null;
            Exception exception = null;
            // The exception is kept instead of thrown from the catch so that the half-built
            // notebook directory can be removed first; a failed delete is only logged, and the
            // original exception is still raised.
            try
            {
                notepage = CreateNewNotepageAsync(newNotebookData, attachmentFile, noteDir);
                newNotebookData.DDC_note_add_page(notepage);
            }
            catch (Exception e)
            {
                exception = e;
            }
            //! 保存失敗の場合、空手帳を削除し、throw 
            if (null != exception)
            {
                //空手帳を削除
                try
                {
                    // Removes the notebook cache directory for the temporary ID, including any
                    // attachment already copied into it.
                    CacheDirectoryAccesor.DeleteNoteCacheAsync(drawerDir, newNotebookID);
                }
                catch (Exception dce)
                {
                    Debug.WriteLine("delete failure!" + dce.StackTrace);
                }
                throw exception;
            }

            //! ローカル一覧ファイルを保存するときの手帳用サムネイル作成
            if (null != attachmentFile)
            {
                // A thumbnail is tried only for the five image MIME types below, and other files
                // skip it; a thumbnail failure is logged without failing the creation.
                DDCCode.MimeType mimeType = DDCCode.FileName2MimeType(attachmentFile.Name);
                switch (mimeType)
                {
                    case DDCCode.MimeType.JPEG:
                    case DDCCode.MimeType.PNG:
                    case DDCCode.MimeType.BMP:
                    case DDCCode.MimeType.GIF:
                    case DDCCode.MimeType.TIFF:
                        StorageFile thumbnailiStorageFile = null;
                        try
                        {
                            thumbnailiStorageFile = ImageControl.CreateThumbnailFile(noteDir, attachmentFile);
                        }
                        catch (Exception te)
                        {
                            // サムネイル作成失敗では処理失敗としない
                            Debug.WriteLine("ImageControl#CreateThumbnailIfSupport error. mesage=" + te.Message + ", stackTrace=" + te.StackTrace);
                        }
                        if (null != thumbnailiStorageFile)
                        {
                            ListControl.UpdateThumbnailFileInfo(newNotebookListData, thumbnailiStorageFile);
                        }
                        break;//switchから抜ける
                }
            }

            // 一覧ファイルにまだ自機情報を1つだけ持つ。
            // ローカルキャッシュの一覧ファイルを上書き更新する。
            newNotebookListData.DDC_nlist_notebookId = newNotebookData.DDC_note_notebookId;
            newNotebookListData.DDC_nlist_notebookTitle = newNotebookData.DDC_note_notebookTitle;
            newNotebookListData.DDC_nlist_pageCount = newNotebookData.DDC_note_pageCount;
            newNotebookListData.DDC_nlist_createDate = timeStamp;
            newNotebookListData.DDC_nlist_updateDate = timeStamp;
            newNotebookListData.DDC_nlist_readDate = timeStamp;
            // An explicit kind wins. Otherwise no attachment means Memo, an image as first
            // attachment means Photo, and any other file means File.
            if (kind != DDCCode.NotebookKind.Unknown)
            {
                newNotebookListData.DDC_nlist_notebookKind = kind;
            }
            else
            {
                if (null == attachmentFile)
                {
                    newNotebookListData.DDC_nlist_notebookKind = DDCCode.NotebookKind.Memo;
                }
                else
                {
                    //! 添付ファイルの最初のMyNoteファイルは画像
                    AttachmentPropertyData newAttachmentData = new List<AttachmentPropertyData>(notepage.DDC_page_get_all_attachs())[0];
                    // Index 0 exists because CreateNewNotepageAsync adds exactly one attachment to
                    // the page whenever attachmentFile is not null.
                    switch (newAttachmentData.DDC_attach_mimeType)
                    {
                        case DDCCode.MimeType.JPEG:
                        case DDCCode.MimeType.PNG:
                        case DDCCode.MimeType.BMP:
                        case DDCCode.MimeType.GIF:
                        case DDCCode.MimeType.TIFF:
                            newNotebookListData.DDC_nlist_notebookKind = DDCCode.NotebookKind.Photo;
                            break;//switchから抜ける
                        default:
                            newNotebookListData.DDC_nlist_notebookKind = DDCCode.NotebookKind.File;
                            break;//switchから抜ける
                    }
                }
            }
            // 同期状態は作成したばかりのローカル手帳＝「未登録」
            newNotebookListData.DDC_nlist_status = DDCCode.NotebookSyncStatus.WaitRegist;

            // The caller gets the note data holding its single page; the list entry passed in was
            // updated in place.
            return newNotebookData;
        }

        /// <summary>
        /// 手帳ノートページを生成し、添付ファイルと空手書きページを作成し、関連付けする。
        /// </summary>
        /// <param name="newNotebookData">手帳データ</param>
        /// <param name="attachmentFile">添付ファイル</param>
        /// <param name="temporaryDir">一時ディレクトリ</param>
        /// <returns>ノートページ</returns>
        public static NotePageData CreateNewNotepageAsync(NoteData newNotebookData, StorageFile attachmentFile, StorageFolder temporaryDir)
        {
            //新規ページ作る
            NotePageData newNotePage = new NotePageData();
            // The page number is the notebook's page count before the new page is added, plus one,
            // as text; a notebook with 0 pages gives page "1".
            newNotePage.DDC_page_pageNo = (newNotebookData.DDC_note_pageCount + 1).ToString();

            //! 添付ファイルをコピー、プロパティを作成

            if (null != attachmentFile)
            {
                // The attachment is copied before the handwriting page is saved, so a failure in
                // the block below leaves the copy in temporaryDir, and the caller deletes it with
                // the directory.
                AttachmentPropertyData newAttachmentData = CreateNewAttachmentAsync(attachmentFile, temporaryDir);
                newNotePage.DDC_page_add_attach(newAttachmentData);
            }

            //! .mywファイルを保存
            try
            {
                newNotePage.DDC_page_writingContentsId = Numbering.GetTemporaryContentsID();
                newNotePage.DDC_page_writingFileName = CacheDirectoryAccesor.GetDefaultWritingPageFileName(newNotePage);  //共通化
                StorageFile storageFile = CacheDirectoryAccesor.GetWritingPageFileAsync(temporaryDir, newNotePage, true);

                //! 空のノートページをローカルキャッシュに保存
                WritingPage writingPage = new WritingPage();

                // Saves an empty WritingPage for this page; the file type is read afterwards from
                // the file's extension through StorageFile.ContentType.
                LocalCacheManager.SaveWritingPageAsync(newNotebookData, newNotePage, writingPage);

                newNotePage.DDC_page_writingFileType = storageFile.ContentType;
            }
            catch
            {
                // Errors pass unchanged to CreateNewNotebookAsync, which removes the notebook
                // directory.
                throw;
            }

            return newNotePage;
        }

        /// <summary>
        /// 新規添付ファイル情報の作成
        /// </summary>
        /// <param name="srcFile">コピー元ファイル</param>
        /// <param name="noteCacheDir">キャッシュ作成先の手帳最下層のディレクトリ</param>
        /// <param name="fileName">省略時はコピー元ファイルのファイル名</param>
        /// <returns>作成した添付ファイル情報</returns>
        public static AttachmentPropertyData CreateNewAttachmentAsync(StorageFile srcFile, StorageFolder noteCacheDir, string fileName = null)
        {
            AttachmentPropertyData newAttachmentData = new AttachmentPropertyData();

            // 保存するローカルキャッシュファイル名
            if (null == fileName)
            {
                // Without an explicit name, the cache name is derived from the source file name;
                // either way it is then shortened for the target directory.
                newAttachmentData.DDC_attach_fileName = CacheDirectoryAccesor.GetDefaultAttachmentFileName(srcFile.Name);
            }
            else
            {
                newAttachmentData.DDC_attach_fileName = fileName;
            }
            // ファイル名長調整
            newAttachmentData.DDC_attach_fileName = Utility.ChopFilenameForUpload(noteCacheDir, newAttachmentData.DDC_attach_fileName);

            // 添付ファイルをローカルキャッシュ上へコピー
            // ローカルキャッシュ上のファイルを保存ファイルとする
            StorageFile storageFile;
            try
            {
                // With ReplaceExisting, CopyAsync overwrites a file of the same name instead of
                // generating a numbered one.
                storageFile = srcFile.CopyAsync(noteCacheDir, newAttachmentData.DDC_attach_fileName, NameCollisionOption.ReplaceExisting);
            }
            catch (Exception)
            {
                throw;
            }
            // 添付ファイル情報をセットするタイムスタンプ
            newAttachmentData.DDC_attach_timeStamp = srcFile.DateCreated.ToString("yyyy/MM/dd HH:mm:ss");
            // 添付ファイル情報を保存するコンテンツID
            newAttachmentData.DDC_attach_contentsId = Numbering.GetTemporaryContentsID();
            // 添付ファイル情報のファイル形式（MIMETYPE）
            newAttachmentData.DDC_attach_fileType = storageFile.ContentType;
            // 添付ファイル情報のドキュメントタイトル、ドキュメントサブタイトル、ドキュメントキーワード
            newAttachmentData.DDC_attach_documentTitle = "";
            newAttachmentData.DDC_attach_documentSubTitle = "";
            newAttachmentData.DDC_attach_documentKeyword = "";
            // 添付ファイル情報の登録者名
            newAttachmentData.DDC_attach_registUserName = "";

            //! exif情報の取得。とれなかったら""
            switch (newAttachmentData.DDC_attach_mimeType)
            {
                // Only JPEG attachments get an EXIF photo date; for every other type,
                // DDC_attach_exifPhotoDate is not assigned here.
                case DDCCode.MimeType.JPEG:
                    Bitmap exifbmp = null;
                    try
                    {
                        // The bitmap is opened from the source path, not from the cache copy, so
                        // the source must still exist; any failure falls to the catch and leaves
                        // an empty date.
                        exifbmp = new System.Drawing.Bitmap(srcFile.Path);
                        int[] ids = exifbmp.PropertyIdList;
                        // Exif情報がない場合はもう一度チャレンジ
                        int index = Array.IndexOf(ids, 0x9003);     // PropertyDateTimeOriginal
                        // The original shooting-time tag is tried first and the general DateTime
                        // tag second; with neither tag, the date is set to empty.
                        if (index == -1)
                        {
                            index = Array.IndexOf(ids, 0x0132);     // PropertyDateTime
                            if (index == -1)
                            {
                                newAttachmentData.DDC_attach_exifPhotoDate = "";
                            }
                        }

                        // index is -1 only when neither tag exists, and in that case the date was
                        // already set to empty above.
                        if (index != -1)
                        {
                            //ここから先ExifがなければExceptionになる
                            System.Drawing.Imaging.PropertyItem prop = exifbmp.PropertyItems[index];
                            // EXIF date values are ASCII text in the form yyyy:MM:dd HH:mm:ss,
                            // which is 19 characters followed by a NUL, so only the first 19 bytes
                            // are parsed; a shorter value throws and is caught below.
                            string tstr = Encoding.ASCII.GetString(prop.Value, 0, 19);
                            DateTime tmp = DateTime.ParseExact(tstr, "yyyy:MM:dd HH:mm:ss", null);
                            string exiftimestamp = tmp.ToString("yyyy/MM/dd HH:mm:ss");
                            newAttachmentData.DDC_attach_exifPhotoDate = exiftimestamp;
                        }
                    }
                    catch
                    {
                        //! jpegであったけど、Bitmap化できなかた。
                        newAttachmentData.DDC_attach_exifPhotoDate = "";
                        // The finally block still runs before this return, so the bitmap is
                        // disposed on the failure path too; errors from Dispose are ignored.
                        return newAttachmentData;
                    }
                    finally
                    {
                        if (null != exifbmp)
                        {
                            try { exifbmp.Dispose(); }
                            catch { }
                        }
                    }
                    break;//switchから抜ける
            }

            return newAttachmentData;
        }

        /// <summary>
        /// 手帳作成処理（クラウド上及びローカルキャッシュ上）
        /// </summary>
        /// <param name="noteData">作成したい手帳が本来もつべき情報</param>
        /// <param name="notebookListData">一覧ファイル中のこの手帳の情報</param>
        /// <param name="isOfflineMode">オフラインモードかどうか</param>
        /// <returns>作成した手帳の一覧エンティティ</returns>
        public static NotebookResultEntity CreateNotebookAsync(NoteData noteData, NotebookListData notebookListData, Boolean isOfflineMode = false)
        {
            // Offline mode, or no connection, returns at once with the note data and leaves the
            // list entry's status untouched.
            if (isOfflineMode || Utility.IsOnline() == false)
            {
                return new NotebookResultEntity(DDCCode.DataControlResultType.Offline, noteData);
            }

            // 同期状態は「登録中」にしておく。
            notebookListData.DDC_nlist_status = DDCCode.NotebookSyncStatus.UnderRegist;

            // VALUE-CHECK-START
            if (null == noteData.DDC_note_notebookTitle
                || 0 == noteData.DDC_note_notebookTitle.Length)
            {
                //タイトルがない場合
                noteData.DDC_note_notebookTitle = "No Title";
            }
            // VALUE-CHECK-END

            //! RestControlの手帳作成GetWebResponse、DDC_REST_createNotebook を使って、クラウド上に手帳を作成する。
            RestJsonResultEntity createNotebook = null;
            // A send failure is kept and rethrown after the list status goes back to waiting for
            // registration, so the notebook can be sent again later.
            Exception exception = null;
            try
            {
                createNotebook = RestControle.DDC_REST_createNotebook(notebookListData, noteData);
            }
            catch (Exception e)
            {
                // クラウド通信失敗のため一覧, 手帳もどす
                exception = e;
            }
            if (null != exception)
            {
                notebookListData.DDC_nlist_status = DDCCode.NotebookSyncStatus.WaitRegist;
                throw exception;
            }
            // 戻り値の場合分け
            switch (createNotebook.Result)
            {
                // Error results carry no note data and leave the list status at registering. Only
                // Normal sets it to synchronized, and any result not listed maps to SystemError.
                case RestControle.RestResultType.AuthError:
                    // 認証エラー
                    return new NotebookResultEntity(DDCCode.DataControlResultType.AuthError, null);
                case RestControle.RestResultType.CreateNumLimitError:
                    // 作成数制限エラー
                    return new NotebookResultEntity(DDCCode.DataControlResultType.CreateNumLimitError, null);
                case RestControle.RestResultType.StorageAmountUsedError:
                    // 容量超エラー⇒⇒MCBデスクトップでは使わない
                    return new NotebookResultEntity(DDCCode.DataControlResultType.StorageAmountUsedError, null);
                case RestControle.RestResultType.Normal:
                    // 正常終了＝同期状態を「同期済み」にする
                    notebookListData.DDC_nlist_status = DDCCode.NotebookSyncStatus.Synchronized;
                    break;
                default:
                    // その他エラー
                    return new NotebookResultEntity(DDCCode.DataControlResultType.SystemError, null);
            }

            // done
            return new NotebookResultEntity(DDCCode.DataControlResultType.Normal, noteData);
        }


    }

    /// <summary>
    /// ローカルキャッシュコントロール処理の結果アクセスクラス
    /// </summary>
    public class NotebookResultEntity
    {
        /// <summary>
        /// リザルト
        /// </summary>
        private DDCCode.DataControlResultType _Result;

        /// <summary>
        /// 手帳取得結果
        /// </summary>
        private NoteData _ResultNoteData;

        /// <summary>
        /// リザルトを取得する
        /// </summary>
        public DDCCode.DataControlResultType Result
        {
            get { return this._Result; }
        }

        /// <summary>
        /// 手帳取得結果
        /// </summary>
        public NoteData resultNoteData
        {
            get { return this._ResultNoteData; }
        }

        /// <summary>
        /// Both values are fixed at construction. Error results pass null note data, while Normal
        /// and Offline pass the notebook data that was sent.
        /// </summary>
        public NotebookResultEntity(DDCCode.DataControlResultType result, NoteData resultNoteData)
        {
            this._Result = result;
            this._ResultNoteData = resultNoteData;
        }
    }
}
