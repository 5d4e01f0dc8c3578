/*
 * String helpers: conversion between Explorer wildcards and SQL LIKE patterns, GZip+Base64
 * compression, Base64 encoding, case-insensitive comparisons, SecureString conversion, entity
 * unescaping and masking. Compress and Decompress share one format: a 4-byte length of the
 * uncompressed UTF-8 bytes, then the GZip data, all Base64-encoded. Most methods return null or
 * empty on null input, but Compress, Contains, TrimEnd and ToMaskedString do not check for null.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;

    public static class StringExtensions
    {
        /// <summary>
        /// Maps * to % and ? to _, and escapes a literal % or _ with a backslash. A backslash
        /// before * or ? is dropped, and that character stays literal. Example: "a*\?_" becomes
        /// "a%?\_". Other backslashes are copied unchanged.
        /// </summary>
        public static string ParseExplorerToLike(this string str)
        {
            if (str == null)
            {
                return null;
            }

            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; i++)
            {
                if (str[i] == '*')
                {
                    if ((i > 0) && (str[i - 1] == '\\'))
                    {
                        sb.Append('*');
                    }
                    else
                    {
                        sb.Append('%');
                    }
                }
                else if (str[i] == '?')
                {
                    if ((i > 0) && (str[i - 1] == '\\'))
                    {
                        sb.Append('?');
                    }
                    else
                    {
                        sb.Append('_');
                    }
                }
                else if (str[i] == '%')
                {
                    sb.Append("\\%");
                }
                else if (str[i] == '_')
                {
                    sb.Append("\\_");
                }
                else if ((str[i] != '\\') || (i + 1 >= str.Length) || !new char[] { '*', '?' }.Contains(str[i + 1]))
                {
                    sb.Append(str[i]);
                }
            }

            return sb.ToString();
        }

        public static string ParseLikeToExplorer(this string str)
        {
            if (str == null)
            {
                return null;
            }

            var sb = new StringBuilder();
            for (var i = 0; i < str.Length; i++)
            {
                if (str[i] == '%')
                {
                    if ((i > 0) && (str[i - 1] == '\\'))
                    {
                        sb.Append('%');
                    }
                    else
                    {
                        sb.Append('*');
                    }
                }
                else if (str[i] == '_')
                {
                    if ((i > 0) && (str[i - 1] == '\\'))
                    {
                        sb.Append('_');
                    }
                    else
                    {
                        sb.Append('?');
                    }
                }
                else if (str[i] == '*')
                {
                    sb.Append("\\*");
                }
                else if (str[i] == '?')
                {
                    sb.Append("\\?");
                }
                else if ((str[i] != '\\') || (i + 1 >= str.Length) || !new char[] { '%', '_' }.Contains(str[i + 1]))
                {
                    sb.Append(str[i]);
                }
            }

            return sb.ToString();
        }

        public static string Compress(this string text)
        {
            var buffer = System.Text.Encoding.UTF8.GetBytes(text);
            byte[] compressed;
            using (var ms = new MemoryStream())
            {
                // The GZipStream must be disposed before ToArray so that its final block and
                // trailer reach ms. ToArray still works after ms has been closed.
                using (var zipStream = new System.IO.Compression.GZipStream(ms, CompressionMode.Compress, false))
                {
                    zipStream.Write(buffer, 0, buffer.Length);
                    zipStream.Flush();
                }
                compressed = ms.ToArray();
            }

            var result = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, result, 4, compressed.Length);

            // Bink sich den Originaldateigröße an den Anfang der Ziel-Datei
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, result, 0, 4);

            return System.Convert.ToBase64String(result);
        }

        public static string Decompress(this string compressedText)
        {
            var readBuffer = System.Convert.FromBase64String(compressedText);
            var ms = new MemoryStream();
            // Reads the 4-byte length prefix, then copies only the GZip data after it into the
            // stream.
            var dataLength = BitConverter.ToInt32(readBuffer, 0);
            ms.Write(readBuffer, 4, readBuffer.Length - 4);

            var buffer = new byte[dataLength];

            ms.Position = 0;

            using (var zipStream = new GZipStream(ms, CompressionMode.Decompress, false))
            {
                int offset = 0, read;
                // One Read can return fewer bytes than asked for, so the loop runs until the
                // buffer is full or the stream ends.
                while (offset < buffer.Length && (read = zipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    offset += read;
            }

            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        public static bool IsSame(this string str1, string str2)
        {
            // Ordinal and case-insensitive. Two nulls compare as equal.
            return string.Compare(str1, str2, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool Contains(this string source, string toCheck, StringComparison comp)
        {
            return source.IndexOf(toCheck, comp) >= 0;
        }

        public static string GetValidFileName(this string filepath)
        {
            if (string.IsNullOrWhiteSpace(filepath))
            {
                return string.Empty;
            }

            // Removes the characters that are invalid in file names, then the ones invalid in
            // paths. Whitespace-only or null input gives an empty string.
            if (filepath.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                foreach (var chr in Path.GetInvalidFileNameChars())
                {
                    filepath = filepath.Replace(chr.ToString(), string.Empty);
                }
            }

            if (filepath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                foreach (var chr in Path.GetInvalidPathChars())
                {
                    filepath = filepath.Replace(chr.ToString(), string.Empty);
                }
            }

            return filepath;
        }

        public static bool EqualsI(this string str, string value)
        {
            return string.Equals(str, value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool StartsWithI(this string str, string value)
        {
            // Null or empty str gives false.
            return !string.IsNullOrEmpty(str) && str.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EndsWithI(this string str, string value)
        {
            return !string.IsNullOrEmpty(str) && str.EndsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        public static string TrimEnd(this string value, string trimString, StringComparison comparisonType = StringComparison.CurrentCulture)
        {
            // Recursive, so every repeat of the suffix is removed: "x--".TrimEnd("-") gives "x".
            // An empty or null trimString returns value unchanged.
            if (string.IsNullOrEmpty(trimString) || !value.EndsWith(trimString, comparisonType))
            {
                return value;
            }

            var endPos = trimString.Length;

            return value.Substring(0, value.Length - endPos).TrimEnd(trimString, comparisonType);
        }

        public static string EncodeBase64(this string val, System.Text.Encoding encoding)
        {
            var trimChars = new[] { '\r', '\n', '\t' };

            try
            {
                // Strips trailing CR, LF and tab before encoding. Any exception, including a null
                // val, gives an empty string.
                return System.Convert.ToBase64String(encoding.GetBytes(val.TrimEnd(trimChars)));
            }
            catch
            {
                return string.Empty;
            }
        }

        public static SecureString ToSecureString(this string s)
        {
            var ss = new SecureString();

            // Null or empty input gives an empty SecureString.
            if (string.IsNullOrEmpty(s))
            {
                return ss;
            }

            Array.ForEach(s.ToCharArray(), ss.AppendChar);
            return ss;
        }

        public static string Convert(this SecureString s)
        {
            if (s == null)
            {
                return null;
            }

            var ptr = IntPtr.Zero;
            try
            {
                // The plain-text BSTR copy is zeroed and freed in finally. A failure or a zero
                // pointer gives an empty string.
                ptr = Marshal.SecureStringToBSTR(s);
                if (ptr != IntPtr.Zero)
                {
                    return Marshal.PtrToStringBSTR(ptr);
                }
            }
            catch { }
            finally
            {
                if (ptr != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(ptr);
                }
            }

            return string.Empty;
        }

        public static string DecodeBase64(this string val, System.Text.Encoding encoding)
        {
            var trimChars = new[] { '\r', '\n', '\t' };

            try
            {
                // Trailing CR, LF and tab are trimmed both before and after decoding. Invalid
                // Base64 gives an empty string.
                var bytes = System.Convert.FromBase64String(val.TrimEnd(trimChars));
                return encoding.GetString(bytes, 0, bytes.Length).TrimEnd(trimChars);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string Unescape(this string str)
        {
            if (str == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            for (int i = 0; i < str.Length;)
            {
                // Looks at up to 6 characters at i. Six-character entities are matched exactly,
                // and the shorter ones by prefix in the default branch.
                string s = str.SafeSubstring(i, 6);
                switch (s)
                {
                    case "&#x09;":
                        sb.Append('\t');
                        i += 6;
                        break;

                    case "&#x0A;":
                        sb.Append('\n');
                        i += 6;
                        break;

                    case "&#x0D;":
                        sb.Append('\r');
                        i += 6;
                        break;

                    case "&apos;":
                        sb.Append('\'');
                        i += 6;
                        break;

                    case "&quot;":
                        sb.Append('"');
                        i += 6;
                        break;

                    default:
                        // Example: "a&lt;b" at i=1 sees "&lt;b", appends '<' and moves to i=5.
                        // Each entity is decoded only once, so "&amp;lt;" becomes "&lt;".
                        if (s.StartsWith("&lt;"))
                        {
                            sb.Append('<');
                            i += 4;
                        }
                        else if (s.StartsWith("&gt;"))
                        {
                            sb.Append('>');
                            i += 4;
                        }
                        else if (s.StartsWith("&amp;"))
                        {
                            sb.Append('&');
                            i += 5;
                        }
                        else if (s.StartsWith("&#39;"))
                        {
                            sb.Append('\'');
                            i += 5;
                        }
                        else
                        {
                            // Anything else, including an unmatched '&', is copied one character
                            // at a time.
                            sb.Append(str[i++]);
                        }
                        break;
                }
            }

            return sb.ToString();
        }

        public static string SafeSubstring(this string str, int startIndex, int length)
        {
            // A start outside the string gives empty, and a length running past the end is cut at
            // the end. A null str throws.
            if (startIndex < 0 || startIndex >= str.Length)
            {
                return string.Empty;
            }

            if (startIndex + length > str.Length)
            {
                return str.Substring(startIndex);
            }

            return str.Substring(startIndex, length);
        }

        public static string ToMaskedString(this string str)
        {
            var sb = new StringBuilder();
            // One '*' per character, so only the length of str shows.
            for (var i = 0; i < str.Length; i++)
            {
                sb.Append("*");
            }

            return sb.ToString();
        }
    }
}
