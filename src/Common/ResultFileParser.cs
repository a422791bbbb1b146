/*
 * Reads a Shift_JIS, INI-style result file line by line and collects the values of File<n> keys
 * from the [FILES] section into SendFileList. It also keeps the Application and FileDesc values
 * from [INFO]. The constructor only stores the path, and nothing is read until Parse is called.
 * Parse then reports the first missing or invalid item as a ParseResult and sets
 * CallerApplication. ParseSectionLabel classifies each line as a section header or not, and the
 * result drives a skip flag, so key lines are handled only under [INFO] or [FILES].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Common
{
  /// <summary>
  /// PFUServiceから受け取る結果ファイルのバーサー
  /// </summary>
  public class ResultFileParser
  {
    /// <summary>
    /// Encoding name passed to Encoding.GetEncoding when the result file is opened.
    /// </summary>
    private const string ENCODING_NAME = "shift_jis";

    /// <summary>
    /// セクション名：[TotalFile]
    /// </summary>
    private const string SECTION_NAME_TOTALFILE = "TotalFile";
    /// <summary>
    /// セクション名：[INFO]
    /// </summary>
    private const string SECTION_NAME_INFO = "INFO";
    /// <summary>
    /// セクション名：[SCAN]
    /// </summary>
    private const string SECTION_NAME_SCAN = "SCAN";

    /// <summary>
    /// セクション名：[FILES]
    /// </summary>
    private const string SECTION_NAME_FILES = "FILES";

    /// <summary>
    /// キー名：Application
    /// </summary>
    private const string KEY_NAME_APPLICATION = "Application";

    /// <summary>
    /// キー名：FileDesc
    /// </summary>
    private const string KEY_NAME_FILEDESC = "FileDesc";
    /// <summary>
    /// キー名：File<対象ファイルの番号>
    /// </summary>
    private const string KEY_NAME_FILE_REGEX = @"^File\d+$";

    /// <summary>
    /// キー：FileDescの設定値
    /// 属性情報ファイルが対象
    /// </summary>
    private const string FILE_DESC_AVAILABLE = "PFUFILELISTFORMAT";
    /// <summary>
    /// キー：Applicationの設定値(ScanSnap Organizer)
    /// </summary>
    private const string APPLICATION_VALUE_ORGANIZER = "ScanSnap Organizer";
    /// <summary>
    /// キー：Applicationの設定値(ScanSnap Manager)
    /// </summary>
    private const string APPLICATION_VALUE_MANAGER = "ScanSnap Manager";

    /// <summary>
    /// 呼び出し元アプリケーション種別
    /// </summary>
    public enum CallerApplicationType
    {
      /// <summary>
      /// ScanSnap Organizer
      /// </summary>
      ScanSnapOrganizer,
      /// <summary>
      /// ScanSnap Manager
      /// </summary>
      ScanSnapManager,
      /// <summary>
      /// 不明
      /// </summary>
      Unknown, 
    }

    /// <summary>
    /// セクション名
    /// </summary>
    private enum SectionType
    {
      /// <summary>
      /// セクション名以外
      /// </summary>
      NotSection, 
      /// <summary>
      /// 対象ファイル名セクション
      /// </summary>
      Unknown, 
      /// <summary>
      /// [TotalFile]
      /// </summary>
      TotalFile, 
      /// <summary>
      /// [INFO]
      /// </summary>
      Info,
      /// <summary>
      /// [SCAN]
      /// </summary>
      Scan, 
      /// <summary>
      /// [FILES]
      /// </summary>
      Files, 
    }

    /// <summary>
    /// パース結果
    /// </summary>
    public enum ParseResult
    {
      /// <summary>
      /// 正常
      /// </summary>
      Normal, 
      /// <summary>
      /// INFOセクションがない
      /// </summary>
      NoneInfoSection, 
      /// <summary>
      /// InfoセクションにApplicationキーがない
      /// </summary>
      NoneApplicationKey, 
      /// <summary>
      /// Applicationキーが不正（対象値以外）
      /// </summary>
      BadApplicationKey, 
      /// <summary>
      /// InfoセクションにFileDescキーがない
      /// </summary>
      NoneFileDescKey, 
      /// <summary>
      /// FileDescキーが不正（対象値以外）
      /// </summary>
      BadFileDescKey, 
      /// <summary>
      /// Filesセクションがない
      /// </summary>
      NoneFilesSection,
      /// <summary>
      /// 送信対象ファイルがない
      /// </summary>
      NoneFile, 
    }

    /// <summary>
    /// Set only by the constructor and read by Parse.
    /// </summary>
    private string _FilePath;
    public List<string> SendFileList { get { return _SendFileList; } }
    public CallerApplicationType CallerApplication { get { return _CallerApplication; } }


    /// <summary>
    /// 送信対象ファイルリスト
    /// </summary>
    private List<string> _SendFileList = new List<string>();

    /// <summary>
    /// 呼び出し元アプリケーション
    /// </summary>
    private CallerApplicationType _CallerApplication = CallerApplicationType.Unknown;

    /// <summary>
    /// Does not open or check the file; a bad path surfaces as an exception from Parse.
    /// </summary>
    public ResultFileParser(string filePath)
    {
      _FilePath = filePath;
    }

    /// <summary>
    /// Makes a single pass over the file, then checks the collected flags in a fixed order.
    /// _SendFileList is not cleared here, so a second Parse on the same instance adds to the
    /// entries from the first.
    /// </summary>
    public ParseResult Parse()
    {
      //フラグ
      bool infoSection = false;
      bool applicationKey = false;
      bool filesSection = false;
      bool filedescKey = false;

      //キーの値
      String fileDescKeyValue = null;
      String applicationKeyValue = null;

      try
      {
        using (StreamReader sr = new StreamReader(_FilePath, Encoding.GetEncoding(ENCODING_NAME)))
        {
          // Lines before any header are split into key and value, but the section switch falls to
          // default, so they are ignored.
          SectionType currentSection = SectionType.Unknown;
          bool skip = false;
          // Reading continues while Peek reports another character; a file with no content leaves
          // every flag false and yields NoneInfoSection.
          while (0 < sr.Peek())
          {
            String line = sr.ReadLine();
            // 空行はスキップ
            if (line.Trim().Length == 0) { continue; }

            // セクション開始確認
            SectionType findSection = ParseSectionLabel(line);
            // A header line only changes the current section and the skip state; it is never
            // treated as a key line.
            if (SectionType.NotSection != findSection)
            {
              currentSection = findSection;

              switch (findSection)
              {
                case SectionType.Info: infoSection = true; skip = false; break;         //処理対象
                case SectionType.Files: filesSection = true; skip = false; break;       //処理対象
                // Any unrecognised bracketed name lands here, including a name that differs only
                // in case, such as [info].
                case SectionType.Unknown: skip = true; break;     //処理対象外
                case SectionType.TotalFile: skip = true; break;   //処理対象外
                case SectionType.Scan: skip = true; break;        //処理対象外
                default: break;
              }
              continue;
            }

            //要素処理
            if (!skip)
            {
              // 値は最初の'='以降すべて（ファイル名に'='を含むことがある）
              string[] keyAndValues = line.Split(new char[] { '=' }, 2);
              // A line without '=' produces one element and is ignored.
              if (2 <= keyAndValues.Length)
              {
                string key = keyAndValues[0].Trim();
                string value = keyAndValues[1].Trim();
                switch (currentSection)
                {
                  case SectionType.Info:
                    if (KEY_NAME_FILEDESC == key) //FileDesc=XXXX
                    {
                      //Infoセクション中でFileDescを見つけたらフラグをtrueにして値は保持
                      fileDescKeyValue = value;
                      filedescKey = true;
                    }
                    else if (KEY_NAME_APPLICATION == key)//Application=XXXX 
                    {
                      //Infoセクション中でApplicationを見つけたらフラグをtrueにして値は保持
                      applicationKeyValue = value;
                      applicationKey = true;
                    }

                    // Once both keys have been seen, the rest of [INFO] is skipped, so later
                    // duplicates cannot change the values. Before that point, a repeated key
                    // overwrites the earlier value.
                    if (filedescKey && applicationKey)
                    {
                      //処理不要
                      skip = true;
                    }

                    break;
                  case SectionType.Files:

                    // Matches "File1" or "File12", but not "File", "Files" or "file1". Entries
                    // keep file order, duplicates are kept, and empty values are dropped.
                    if (Regex.IsMatch(key, KEY_NAME_FILE_REGEX) && 0 < value.Length)
                    {
                      //Filesセクション中で「File<1から連番の番号>」を見つけたら対象リストに保持する
                      _SendFileList.Add(value);
                    }

                    break;
                  default: break;
                }
              }
            }
          } //while END
        }//using END
      }
      catch (Exception)
      {
        //ファイルのアクセス時の異常
        throw;
      }

      // Only the first failing check is reported. For example, a file lacking both an Application
      // key and a [FILES] section returns NoneApplicationKey.
      ParseResult rlt;
      if (!infoSection)
      {
        rlt = ParseResult.NoneInfoSection;
      }
      else if (!applicationKey)
      {
        rlt = ParseResult.NoneApplicationKey;
      }
      else if (null == applicationKeyValue || !(applicationKeyValue.Contains(APPLICATION_VALUE_MANAGER) || applicationKeyValue.Contains(APPLICATION_VALUE_ORGANIZER)))
      {
        // The Application check is a substring match, so "ScanSnap Manager V2" passes here.
        rlt = ParseResult.BadApplicationKey;
      }
      else if (!filedescKey)
      {
        rlt = ParseResult.NoneFileDescKey;
      }
      else if (null == fileDescKeyValue || FILE_DESC_AVAILABLE != fileDescKeyValue)
      {
        // FileDesc must equal the expected value exactly and case-sensitively after trimming.
        rlt = ParseResult.BadFileDescKey;
      }
      else if (!filesSection)
      {
        rlt = ParseResult.NoneFilesSection;
      }
      else if (0 == _SendFileList.Count)
      {
        rlt = ParseResult.NoneFile;
      }
      else
      {
        rlt = ParseResult.Normal;
      }

      // This runs whatever the result was, and it needs an exact match. "ScanSnap Manager V2"
      // gives Normal above but Unknown here.
      if (APPLICATION_VALUE_MANAGER == applicationKeyValue)
      {
        _CallerApplication = CallerApplicationType.ScanSnapManager;
      }
      else if (APPLICATION_VALUE_ORGANIZER == applicationKeyValue)
      {
        _CallerApplication = CallerApplicationType.ScanSnapOrganizer;
      }
      else
      {
        _CallerApplication = CallerApplicationType.Unknown;
      }

      return rlt;
    }

    /// <summary>
    /// セクションラベル解析処理
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    private SectionType ParseSectionLabel(String line)
    {
      String l = line.Trim();

      // Needs at least one character between the brackets, so "[]" counts as a key line.
      if (!Regex.IsMatch(l, @"^\[(.+)\]$"))
      {
        //セクションラベルの形式ではない
        return SectionType.NotSection;
      }

      // The space inside the brackets is kept, so "[ INFO ]" becomes " INFO " and classifies as
      // Unknown.
      l = l.Substring(1, l.Length - 2);

      SectionType rlt = SectionType.Unknown;
      if (SECTION_NAME_TOTALFILE == l)
      {
        rlt = SectionType.TotalFile;
      }
      else if (SECTION_NAME_INFO == l)
      {
        rlt = SectionType.Info;
      }
      else if (SECTION_NAME_SCAN == l)
      {
        rlt = SectionType.Scan;
      }
      else if (SECTION_NAME_FILES == l)
      {
        rlt = SectionType.Files;
      }
      return rlt;
    }


  }
}
