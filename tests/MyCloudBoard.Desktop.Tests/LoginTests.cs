using Pelvitia.MyCloudBoard.Device.Desktop.Control;
using Pelvitia.MyCloudBoard.Device.Desktop.Control.Common;
using Xunit;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Tests
{
    [Collection("cloud")]
    public class LoginTests
    {
        [Fact]
        public void WrongPasswordIsAuthError()
        {
            Assert.Equal(DDCCode.DataControlResultType.AuthError, CertificationControl.LoginAsync(CloudFixture.Mail, "wrong", false));
        }
    }
}
