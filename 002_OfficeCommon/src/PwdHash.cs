/*
 * Hashes a password with SHA-1 over its ASCII bytes and returns 40 uppercase hex digits, with
 * BitConverter's dashes removed; null or empty input yields null.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace OfficeCommon
{
    /* 
     * Vraci hash pro heslo (string)
     */
    public class PwdHash
    {
        public static string Get(string pwd)
        {
            if (string.IsNullOrEmpty(pwd))
                return null;

            var csp = new SHA1CryptoServiceProvider();
            var encoding = new ASCIIEncoding();
            var bytHashPwd = csp.ComputeHash(encoding.GetBytes(pwd));

            return BitConverter.ToString(bytHashPwd).Replace("-", "");
        }
    }
}
