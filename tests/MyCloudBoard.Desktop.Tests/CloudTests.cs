/*
 * Runs the program's login, tag and notebook calls against the local server and checks the result
 * codes they return. Most tests log in through UploadTests.LoginAndPrepare, do one call, log out
 * and only then assert. Because the result is captured before logging out, a failed assertion
 * still leaves no open session for the next test.
 */
using System.IO;
using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Cache;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Data;
using Pelvitia.MyCloudBoard.Device.Desktop.Forms;
using Xunit;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    /// <summary>
    /// How the service's answers reach the upload: login, tags, notebooks and their limits.
    /// </summary>
    [Collection("cloud")]
    public class CloudTests
    {
        private readonly CloudFixture _Fixture;

        public CloudTests(CloudFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void WrongPasswordIsAuthErrorAndLoginFormShowsWDVW1004()
        {
            // The same wrong password is checked twice: the control layer reports AuthError, and
            // the login form turns that failure into the message code WDVW1004.
            Assert.Equal(DDCCode.DataControlResultType.AuthError, CertificationControl.LoginAsync(CloudFixture.Mail, "wrong", false));
            Assert.Equal("WDVW1004", LoginForm.Login(CloudFixture.Mail, "wrong", false));
        }

        [Fact]
        public void SecondRegistrationOfATagGivesTheSameId()
        {
            // Logging in and registering the same two tag names twice shows whether the second
            // registration reuses the ids from the first.
            TagListData[] first = UploadTests.LoginAndPrepare(CloudFixture.Mail);
            TagListData[] second = UploadTests.LoginAndPrepare(CloudFixture.Mail);
            CertificationControl.LogoutAsync();

            // The first id must differ from "0", the second tag must have a different id, and the
            // repeated tag must come back Synchronized with the first id.
            Assert.NotEqual("0", first[0].DDC_tlist_tagId);
            Assert.NotEqual(first[0].DDC_tlist_tagId, first[1].DDC_tlist_tagId);
            Assert.Equal(first[0].DDC_tlist_tagId, second[0].DDC_tlist_tagId);
            Assert.Equal(DDCCode.TagSyncStatus.Synchronized, second[0].DDC_tlist_status);
        }

        [Fact]
        public void UnknownAuthKeyIsAuthError()
        {
            // Sets an auth key the server never issued, without logging in. Clear then empties the
            // session so later tests start without it.
            SessionEntity.AuthKey = "expired";
            Assert.Equal(DDCCode.DataControlResultType.AuthError, TagControl.CreateTagAsync(new TagListData { DDC_tlist_tagText = "写真" }));
            SessionEntity.Clear();
        }

        [Fact]
        public void UnknownDrawerFailsTheNotebook()
        {
            TagListData[] tags = UploadTests.LoginAndPrepare(CloudFixture.Mail);
            // Overwrites the drawer id that InitCacheAsync set, so the notebook goes to a drawer
            // the server does not know. The test expects SystemError rather than an auth or
            // storage error.
            LocalCacheManager.DrawerId = "999";
            DDCCode.DataControlResultType result = UploadTests.Upload(TestFiles.Text(TestFiles.NewFolder(_Fixture), "lost.pdf", "%PDF-1.4\n"), tags);
            CertificationControl.LogoutAsync();

            Assert.Equal(DDCCode.DataControlResultType.SystemError, result);
        }

        [Fact]
        public void FullStorageIsReportedAsStorageAmountUsed()
        {
            // Uses the account registered with a fourth field, and uploads a PDF whose content is
            // longer than the first PDF tests use.
            TagListData[] tags = UploadTests.LoginAndPrepare(CloudFixture.FullMail);
            DDCCode.DataControlResultType result = UploadTests.Upload(TestFiles.Text(TestFiles.NewFolder(_Fixture), "big.pdf", "%PDF-1.4\n%more than ten bytes\n"), tags);
            CertificationControl.LogoutAsync();

            Assert.Equal(DDCCode.DataControlResultType.StorageAmountUsedError, result);
        }

        [Fact]
        public void TagOverTheLimitIsCreateNumLimitError()
        {
            UploadTests.LoginAndPrepare(CloudFixture.PlusMail);
            DDCCode.DataControlResultType result = DDCCode.DataControlResultType.Normal;
            // The two system tags are registered already.
            for (int i = 3; i <= DDCCode.MAX_TAG_NUM && DDCCode.DataControlResultType.Normal == result; i++)
            {
                result = TagControl.CreateTagAsync(new TagListData { DDC_tlist_tagText = "tag" + i });
            }
            Assert.Equal(DDCCode.DataControlResultType.Normal, result);
            result = TagControl.CreateTagAsync(new TagListData { DDC_tlist_tagText = "one too many" });
            CertificationControl.LogoutAsync();

            Assert.Equal(DDCCode.DataControlResultType.CreateNumLimitError, result);
        }
    }
}
