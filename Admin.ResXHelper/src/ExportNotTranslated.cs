/*
 * Lists every entry of the neutral-culture .resx files under a base folder that still needs
 * translating, and writes them to one XML file of <string> elements. An entry counts as translated
 * only when two things hold: its comment holds the hash of its current value, and each listed
 * language file has an entry with the same name. Each untranslated value is written under a key
 * built from the file's relative path and the entry name, with line endings turned into "\n".
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.ResXHelper
{
    class ExportNotTranslated
    {
        /// <summary>
        /// Each code is a file suffix, so "a.resx" needs "a.fr.resx" and so on; one missing file or
        /// entry makes the key untranslated.
        /// </summary>
        private readonly string[] _languages = { "en", "es", "fr", "it", "pl", "pt-BR", "zh-CN", "zh-TW" };
        private readonly ValueHasher _hasher = new ValueHasher();

        public void Export(string basePath, string outputFile)
        {
            XDocument outputDocFile = new XDocument(new XDeclaration("1.0", "utf-8", "false"));
            outputDocFile.Add(new XElement("resources"));

            foreach (string path in Directory.EnumerateFiles(basePath, "*.resx", SearchOption.AllDirectories))
            {
                string filename = Path.GetFileName(path);

                // "strings.resx" splits into 2 parts and passes, while "strings.fr.resx" gives 3
                // and is skipped; a base name that itself contains a dot is skipped too.
                if (filename.Split('.').Length < 3)
                {
                    XmlDocument baseFileDoc = new XmlDocument();
                    baseFileDoc.Load(path);

                    foreach (XmlNode node in baseFileDoc.SelectNodes("//data"))
                    {
                        string rawKey = node.Attributes["name"].Value;
                        // An empty <value/> has no text child and becomes an empty string, which
                        // is still hashed and exported.
                        string value = node["value"].FirstChild?.Value ?? string.Empty;
                        string comment = node["comment"]?.FirstChild?.Value;

                        if (!HasTranslation(path, rawKey, value, comment))
                        {
                            // Import rebuilds this same key, so the two formats must stay in step.
                            // For example, base "C:\res" and "C:\res\meta\mimedetails2.resx" give
                            // "meta.mimedetails2@title". Either separator is trimmed, so the key is the
                            // same on Windows and Unix.
                            string key = Path.ChangeExtension(path, null).Substring(basePath.Length).Trim('\\', '/').Replace(Path.DirectorySeparatorChar, '.');
                            this.Add(outputDocFile, key + '@' + rawKey, value.Replace("\r\n", "\n"));
                        }
                    }
                }
            }
            // Saved even when nothing is missing, which gives an empty resources root.
            outputDocFile.Save(outputFile);
        }

        private void Add(XDocument outputDocFile, string key, string value)
        {
            outputDocFile.Root.Add(new XElement("string", new XAttribute("name", key), value));
        }

        private bool HasTranslation(string resxFile, string key, string value, string comment)
        {
            string lookup = _hasher.Create(value);

            // A changed value no longer matches the hash that import stored, so it is exported
            // again even when translations exist; the match is a case-insensitive substring
            // search.
            if (string.IsNullOrEmpty(comment) || (comment.IndexOf(lookup, StringComparison.OrdinalIgnoreCase) < 0))
            {
                //ok, can't be, since comment are not the same or does not exists. so it's not translated
                return false;
            }

            foreach (string lang in _languages)
            {
                string targetFile = Path.ChangeExtension(resxFile, "." + lang + ".resx");

                if (File.Exists(targetFile) == false)
                {
                    return false;
                }

                XmlDocument baseFileDoc = new XmlDocument();
                baseFileDoc.Load(targetFile);

                XmlNode node = null;
                // Only the entry name is matched, case-sensitively; the translated text is not
                // checked.
                foreach (XmlNode candidate in baseFileDoc.SelectNodes("//data"))
                {
                    if (candidate.Attributes?["name"]?.Value == key)
                    {
                        node = candidate;
                        break;
                    }
                }
                if (node == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
