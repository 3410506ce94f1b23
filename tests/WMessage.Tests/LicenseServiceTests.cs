/*
 * Round-trips a JSON licence string through EncryptString and DecryptString with one password.
 * Expects a wrong password or non-Base64 text to throw, and an empty text or empty password to
 * throw ArgumentException.
 */
using System;
using WMessage.Services;
using Xunit;

namespace WMessage.Tests
{
    public class LicenseServiceTests
    {
        [Fact]
        public void SifrelenenMetinAyniSifreyleGeriCozulur()
        {
            const string lisans = "{\"Name\":\"Ayşe\",\"Credit\":250}";

            var sifreli = LicenseService.EncryptString(lisans, "makine-kodu");

            Assert.NotEqual(lisans, sifreli);
            Assert.Equal(lisans, LicenseService.DecryptString(sifreli, "makine-kodu"));
        }

        [Fact]
        public void YanlisSifreBosMetinVeBozukMetinHataVerir()
        {
            var sifreli = LicenseService.EncryptString("{\"Name\":\"Ayşe\"}", "makine-kodu");

            // ThrowsAny accepts any exception type, so the failure from a wrong password is not
            // pinned to one type.
            Assert.ThrowsAny<Exception>(() => LicenseService.DecryptString(sifreli, "baska-makine"));
            Assert.Throws<ArgumentException>(() => LicenseService.DecryptString("", "makine-kodu"));
            Assert.Throws<ArgumentException>(() => LicenseService.DecryptString(sifreli, ""));
            Assert.ThrowsAny<Exception>(() => LicenseService.DecryptString("base64 değil!", "makine-kodu"));
        }
    }
}
