/*
 * Encrypts a string with DES into an uppercase hex string and reverses that, keyed by the first
 * eight characters of a key argument. The same eight bytes serve as both key and IV, so a given
 * plaintext and key always give the same output. Any failure makes either method return null
 * rather than throw.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Common.util
{
    public class EncryptionUtil
    {
        public static string encode(string encryptString, string encryptKey = "11001100")
        {
            try
            {
                byte[] rgbKey = Encoding.ASCII.GetBytes(encryptKey.Substring(0, 8));
                byte[] rgbIV = rgbKey;
                // Text is UTF-8 encoded and padded to whole 8-byte blocks, and each byte is
                // written as two hex digits: an 8-character ASCII input becomes 16 bytes and so 32
                // hex characters. A key shorter than eight characters makes Substring throw, which
                // returns null.
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                StringBuilder ret = new StringBuilder();
                foreach (byte b in mStream.ToArray())
                {
                    ret.AppendFormat("{0:X2}", b);
                }
                ret.ToString();

                return ret.ToString();
            }
            catch
            {
                return null;
            }
        }




        public static string decode(string decryptString, string decryptKey = "11001100")
        {
            try
            {
                decryptKey = decryptKey.Substring(0, 8);
                byte[] rgbKey = Encoding.ASCII.GetBytes(decryptKey);
                byte[] rgbIV = rgbKey;
                // Each pair of hex digits becomes one byte, and an odd trailing character is
                // dropped. A non-hex pair returns null, and so does a wrong key, which usually
                // fails the padding check at FlushFinalBlock.
                byte[] inputByteArray = new byte[decryptString.Length / 2];
                for (int x = 0; x < decryptString.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(decryptString.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }

                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return null;
            }
        }
    }
}
