/*
 * Turns a string into "md5:" followed by the 32 lowercase hex digits of the MD5 of its UTF-8
 * bytes; export and import compare these tags inside resx comments.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.ResXHelper
{
    class ValueHasher
    {
        public string Create(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                return "md5:" + BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
