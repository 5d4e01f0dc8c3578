/*
 * Checks Protect's password-based text encryption: Encrypt changes the text, and Decrypt with the
 * same password restores it.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class ProtectTests
    {
        [Fact]
        public void EncryptThenDecrypt_WithTheSamePassword_GivesTheText()
        {
            var cipher = Protect.Encrypt("admin secret", "adminpw");

            Assert.NotEqual("admin secret", cipher);
            Assert.Equal("admin secret", Protect.Decrypt(cipher, "adminpw"));
        }

        [Fact]
        public void Decrypt_WithAnotherPassword_DoesNotGiveTheText()
        {
            var cipher = Protect.Encrypt("admin secret", "adminpw");

            // A wrong password must return some other value without throwing.
            Assert.NotEqual("admin secret", Protect.Decrypt(cipher, "otherpw"));
        }
    }
}
