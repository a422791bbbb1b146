/*
 * Shows modal Windows Forms message boxes whose text comes from ResourceManager.GetMessage,
 * filling the {n} placeholders from the given arguments. Show reads a severity letter from the
 * message ID and passes the call to ShowWarn, ShowError or ShowInfo, each of which sets a matching
 * title and icon. ShowWarnConfirm is the only method that offers Yes/No buttons. Every method
 * returns the DialogResult from MessageBox.Show.
 */
using System;
using System.Windows.Forms;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Properties;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Common
{
  public class MessageBoxUtility
  {
    /// <summary>
    /// メッセージを表示する
    /// </summary>
    /// <param name="MessageID">メッセージID</param>
    /// <param name="args">プレースホルダ({n})の文字列</param>
    /// <returns>DialogResult</returns>
    public static DialogResult Show(string MessageID, params string[] args)
    {
      // IDs shorter than four characters skip the severity check and fall through to the plain box
      // below.
      if (MessageID.Length >= 4)
      {
        // The fourth character (index 3) picks the severity, and the check is case-sensitive: 'W'
        // goes to ShowWarn, 'E' to ShowError and 'I' to ShowInfo.
        String p = MessageID.Substring(3, 1);

        switch (p)
        {
          case "W": return ShowWarn(MessageID
            , args);
          case "E": return ShowError(MessageID
            , args);
          case "I": return ShowInfo(MessageID
            , args);
          default: break;
        }
      }

      // Fallback for a short ID or an unrecognised fourth character: the info title is used with
      // no icon.
      string message = ResourceManager.GetMessage(MessageID, args);
      string titlebar = Resources.Dialog_Title_Info;
      return MessageBox.Show(message
        , titlebar
        , MessageBoxButtons.OK);
    }

    /// <summary>
    /// 情報用メッセージを表示する
    /// </summary>
    /// <param name="MessageID">メッセージID</param>
    /// <param name="args">プレースホルダ({n})の文字列</param>
    /// <returns>DialogResult</returns>
    public static DialogResult ShowInfo(string MessageID, params string[] args)
    {
      string message = ResourceManager.GetMessage(MessageID, args);
      string titlebar = Resources.Dialog_Title_Info;
      return MessageBox.Show(message
        , titlebar
        , MessageBoxButtons.OK
        , MessageBoxIcon.Information);
    }

    /// <summary>
    /// 警告用メッセージを表示する
    /// </summary>
    /// <param name="MessageID">メッセージID</param>
    /// <param name="args">プレースホルダ({n})の文字列</param>
    /// <returns>DialogResult</returns>
    public static DialogResult ShowWarn(string MessageID, params string[] args)
    {
      string message = ResourceManager.GetMessage(MessageID, args);
      string titlebar = Resources.Dialog_Title_Warn;
      return MessageBox.Show(message
        , titlebar
        , MessageBoxButtons.OK
        , MessageBoxIcon.Warning);
    }

    /// <summary>
    /// 警告用メッセージを表示する(Yes/No選択)
    /// </summary>
    /// <param name="MessageID">メッセージID</param>
    /// <param name="args">プレースホルダ({n})の文字列</param>
    /// <returns>DialogResult</returns>
    public static DialogResult ShowWarnConfirm(string MessageID, params string[] args)
    {
      string message = ResourceManager.GetMessage(MessageID, args);
      string titlebar = Resources.Dialog_Title_Warn;
      // The result is DialogResult.Yes or DialogResult.No, so callers must compare against these
      // values rather than DialogResult.OK.
      return MessageBox.Show(message
        , titlebar
        , MessageBoxButtons.YesNo
        , MessageBoxIcon.Warning);
    }

    /// <summary>
    /// エラー用メッセージを表示する
    /// </summary>
    /// <param name="MessageID">メッセージID</param>
    /// <param name="args">プレースホルダ({n})の文字列</param>
    /// <returns>DialogResult</returns>
    public static DialogResult ShowError(string MessageID, params string[] args)
    {
      string message = ResourceManager.GetMessage(MessageID, args);
      string titlebar = Resources.Dialog_Title_Error;
      return MessageBox.Show(message
        , titlebar
        , MessageBoxButtons.OK
        , MessageBoxIcon.Error);
    }
  }
}
