/*
 * Checks MyEncryptTool's Encrypt and Decipher with the built-in key and with an explicit key. A
 * random IV must make equal texts encrypt differently, and any changed byte, wrong key or
 * non-Base64 input must come back as an empty string.
 */
using Xunit;

namespace Tests.Util
{
    // UTIL-5: AES (CBC, PKCS7, a random IV first, HMAC-SHA256 last) to Base64 and back.
    public class EncryptTests
    {
        [Fact]
        public void RoundTripWithTheBuiltInKey()
        {
            string secret = MyEncryptTool.Encrypt("婚礼方案 case-42");
            Assert.NotEqual("婚礼方案 case-42", secret);
            Assert.Equal("婚礼方案 case-42", MyEncryptTool.Decipher(secret));
        }

        [Fact]
        public void EqualTextAndEqualBlocksDoNotShowAndAChangedByteIsRefused()
        {
            TestHost.Init();
            string text = "0123456789abcdef0123456789abcdef";
            byte[] secret = System.Convert.FromBase64String(MyEncryptTool.Encrypt(text));
            // Each call draws a new IV, so encrypting the same text twice gives different output.
            Assert.NotEqual(MyEncryptTool.Encrypt(text), MyEncryptTool.Encrypt(text));
            // Bytes 16–31 and 32–47 are the first two cipher blocks after the 16-byte IV. The
            // text's two equal halves must still encrypt to different blocks.
            Assert.NotEqual(System.Convert.ToBase64String(secret, 16, 16), System.Convert.ToBase64String(secret, 32, 16));
            // Flipping one bit in the first cipher block makes the HMAC check fail.
            secret[20] ^= 1;
            Assert.Equal(string.Empty, MyEncryptTool.Decipher(System.Convert.ToBase64String(secret)));
        }

        [Fact]
        public void WrongKeyOrBadTextGivesEmpty()
        {
            TestHost.Init();
            // Text encrypted with one 32-character key cannot be read with another.
            string secret = MyEncryptTool.Encrypt("hello", "0123456789abcdef0123456789abcdef");
            Assert.Equal(string.Empty, MyEncryptTool.Decipher(secret, "fedcba9876543210fedcba9876543210"));
            Assert.Equal(string.Empty, MyEncryptTool.Decipher("not base64!"));
        }
    }
}
