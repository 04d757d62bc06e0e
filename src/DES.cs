/*
 * Encrypts UTF-8 text and decrypts bytes with DES through one Transform helper that only picks the
 * direction; DecryptText returns bytes, not text.
 */
using System.Security.Cryptography;
using System.Text;

namespace GameNow
{
    // user.xml の暗号化(8バイトの鍵を鍵とIVに使うDES)
    public class DES
    {
        public static byte[] EncryptText(string text, byte[] key)
        {
            return Transform(Encoding.UTF8.GetBytes(text), key, true);
        }

        public static byte[] DecryptText(byte[] data, byte[] key)
        {
            return Transform(data, key, false);
        }

        private static byte[] Transform(byte[] data, byte[] key, bool encrypt)
        {
            // The key is also the IV, so it must be 8 bytes, and equal texts under one key give
            // equal ciphertext.
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform transform = encrypt ? des.CreateEncryptor(key, key) : des.CreateDecryptor(key, key))
            {
                // Default PKCS7 padding rounds output up to a multiple of 8; a wrong key usually
                // throws on the padding.
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
