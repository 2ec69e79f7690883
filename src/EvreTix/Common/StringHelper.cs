/*
 * Hashes text with MD5 so it can be compared with stored hashes, such as UserPwd in Login.
 */
using System.Security.Cryptography;
using System.Text;

namespace EvreTix.Common
{
    public static class StringHelper
    {
        /// <summary>
        /// 字符串的MD5（小写十六进制）
        /// </summary>
        public static string MD5(string input)
        {
            StringBuilder sb = new StringBuilder();
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                {
                    // "x2" writes each of the 16 hash bytes as two lowercase hex digits, giving 32
                    // characters.
                    sb.Append(b.ToString("x2"));
                }
            }
            return sb.ToString();
        }
    }
}
