/*
 * Returns MD5 digests as 32 lowercase hex characters, two for each byte of the 16-byte hash, from
 * either a string or a stream.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography; //MD5类所在的命名空间

namespace Common.util
{
    /// <summary>
    /// MD5工具
    /// </summary>
    public class Md5Util
    {
        /// <summary>
        /// 生成MD5
        /// </summary>
        /// <param name="txt">明文</param>
        /// <returns>MD5值</returns>
        public static string generate(string txt)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Encoding.Default depends on the runtime and system settings, so non-ASCII text
                // can hash differently on other machines. A null txt throws here.
                byte[] xx = System.Text.Encoding.Default.GetBytes(txt);
                byte[] source = md5.ComputeHash(xx);

                StringBuilder sBuilder = new StringBuilder();

                for (var i = 0; i < source.Length; i++)
                {
                    // "x2" pads each byte to two lowercase digits, so 0x0A becomes "0a" rather
                    // than "a".
                    sBuilder.Append(source[i].ToString("x2"));
                }

                return sBuilder.ToString();
            }
        }
       
        /// <summary>
        /// 文件计算MD5
        /// </summary>
        /// <param name="inputStream">输入流</param>
        /// <returns>MD5</returns>
        public static string generate(System.IO.Stream inputStream)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Hashes from the stream's current position to its end and leaves the stream open
                // for the caller.
                byte[] source = md5.ComputeHash(inputStream);

                StringBuilder sBuilder = new StringBuilder();

                for (var i = 0; i < source.Length; i++)
                {
                    sBuilder.Append(source[i].ToString("x2"));
                }

                return sBuilder.ToString();
            }
        }
    }
}
