/*
 * Adds a string extension that returns the MD5 hash of the string's UTF-8 bytes as 32 lowercase
 * hex characters, two per byte via the x2 format.
 */
using System.Security.Cryptography;
using System.Text;

namespace Library
{
    public static class UI_MD5
    {
        public static string GetMD5(this string str)
        {
            MD5 md5 = MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
