/*
 * Drives the real SettingDialog and the login call, then reloads settings through
 * CommonSettingManager to see what was stored. SaveThroughDialog shows the dialog modally and does
 * all its control work from the Shown event, which is where the clicks can run while ShowDialog
 * blocks. Tests that need a known start delete or overwrite the settings file first and clean up
 * after themselves.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Setting;
using Pelvitia.MyCloudBoard.Device.Desktop.Dialog;
using Xunit;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// The settings job: SettingDialog saving through CommonSettingManager.
    /// </summary>
    [Collection("cloud")]
    public class SettingTests
    {
        /// <summary>
        /// The settings file that CommonSettingManager reads lives under the local application-data
        /// folder, which the fixture moved into its temporary root.
        /// </summary>
        private static string SettingFilePath
        {
            get { return Path.Combine(PortingApplicationData.LocalFolder.Path, "CommonSetting.xml"); }
        }

        /// <summary>
        /// Opens the dialog as Program does, fills it in once shown and presses Save.
        /// </summary>
        private static string SaveThroughDialog(bool autoLogin, string mail, string password)
        {
            var dialog = new SettingDialog(CommonSettingManager.LoadAsync());
            string error = null;
            // Controls are looked up by name through all nested containers. Indexing [0] throws if
            // a control was renamed. The error label is read after the click so that the test sees
            // the message that saving produced.
            dialog.Shown += (sender, e) =>
            {
                ((RadioButton)dialog.Controls.Find(autoLogin ? "rbtOnAutoLogin" : "rbtOffAutoLogin", true)[0]).Checked = true;
                dialog.Controls.Find("txtMailAddress", true)[0].Text = mail;
                dialog.Controls.Find("txtPassword", true)[0].Text = password;
                ((Button)dialog.Controls.Find("btnSetting", true)[0]).PerformClick();
                error = dialog.Controls.Find("lblErrorMessage", true)[0].Text;
                dialog.Close();
            };
            dialog.ShowDialog();
            return error;
        }

        [Fact]
        public void AutoLoginOnSavesCredentialsAndReloadsThem()
        {
            // The mail address is padded with spaces and the reload expects it trimmed. The
            // password contains a space and must come back unchanged, yet it must not appear as
            // plain text in the file.
            SaveThroughDialog(true, " " + CloudFixture.Mail + " ", "p@ss word");

            CommonSettingEntity reloaded = CommonSettingManager.LoadAsync();
            Assert.True(reloaded.IsAutoLogin);
            Assert.Equal(CloudFixture.Mail, reloaded.LoginId);
            Assert.Equal("p@ss word", reloaded.Password);
            Assert.DoesNotContain("p@ss word", File.ReadAllText(SettingFilePath));

            // Saving again with auto login off must clear both the stored login id and the stored
            // password.
            SaveThroughDialog(false, CloudFixture.Mail, "p@ss word");
            reloaded = CommonSettingManager.LoadAsync();
            Assert.False(reloaded.IsAutoLogin);
            Assert.Null(reloaded.LoginId);
            Assert.Null(reloaded.Password);
        }

        [Fact]
        public void EmptyMailAddressShowsWDVW1002AndSavesNothing()
        {
            // The file is deleted first so that its absence afterwards proves the rejected save
            // wrote nothing. A mail address of only spaces counts as empty.
            File.Delete(SettingFilePath);
            Assert.Equal(ResourceManager.GetMessage("WDVW1002"), SaveThroughDialog(true, "  ", "secret"));
            Assert.False(File.Exists(SettingFilePath));
        }

        [Fact]
        public void UnreadableSettingFileFailsToLoad()
        {
            File.WriteAllText(SettingFilePath, "not a setting file");
            try
            {
                // Any exception type is accepted. Deleting in finally keeps the broken file from
                // reaching later tests that load settings.
                Assert.ThrowsAny<Exception>(() => CommonSettingManager.LoadAsync());
            }
            finally
            {
                File.Delete(SettingFilePath);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LoginSavesTheLoginIdAndThePasswordOnlyWithAutoLogin(bool autoLogin)
        {
            // Whatever the flag, a successful login is expected to store the login id, but it
            // stores the password only when auto login is on.
            Assert.Equal(DDCCode.DataControlResultType.Normal, CertificationControl.LoginAsync(CloudFixture.Mail, CloudFixture.Password, autoLogin));
            CertificationControl.LogoutAsync();

            CommonSettingEntity saved = CommonSettingManager.LoadAsync();
            Assert.Equal(autoLogin, saved.IsAutoLogin);
            Assert.Equal(CloudFixture.Mail, saved.LoginId);
            Assert.Equal(autoLogin ? CloudFixture.Password : null, saved.Password);
        }
    }
}
