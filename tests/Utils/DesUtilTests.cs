/*
 * Round-trips text, including Chinese characters, through DesUtil with the one-argument overloads
 * and with an explicit key and IV. It also checks that decrypting a non-Base64 string gives null
 * rather than throwing.
 */
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class DesUtilTests
    {
        [Fact]
        public void EncryptsAndDecryptsWithTheDefaultOrAGivenKey()
        {
            var secret = DesUtil.DESEncrypt("标签 label");
            Assert.NotEqual("标签 label", secret);
            Assert.Equal("标签 label", DesUtil.DESDecrypt(secret));

            var other = DesUtil.DESEncrypt("label", "KEY12345", "IV123456");
            Assert.NotEqual(DesUtil.DESEncrypt("label"), other);
            Assert.Equal("label", DesUtil.DESDecrypt(other, "KEY12345", "IV123456"));

            Assert.Null(DesUtil.DESDecrypt("not base64!"));
        }
    }
}
