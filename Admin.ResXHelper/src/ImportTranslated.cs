/*
 * Reads an XML file of translated <string name="..."> elements in the key format that export
 * writes, and writes each translation into the language .resx next to each base file. For every
 * base entry whose key is in the import, it first stores the hash of the base value in that
 * entry's comment, which is what export later checks. It then updates or creates the entry in the
 * target file, whose comment gets the hash of the translated text. A base file is saved only if a
 * hash changed; the target file is loaded and saved once per imported entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.ResXHelper
{
    class ImportTranslated
    {
        private readonly ValueHasher _hasher = new ValueHasher();

        //meta@mimedetails2.title
        public void Import(string basePath, string importFile, string language)
        {
            Dictionary<string, string> translations = new Dictionary<string, string>();

            XDocument xDocument = XDocument.Load(importFile);
            foreach (XElement node in xDocument.Descendants("string"))
            {
                string key = node.Attribute("name").Value;
                // If a name appears twice in the import, the later value wins.
                translations[key] = node.Value;
            }

            foreach (string path in Directory.EnumerateFiles(basePath, "*.resx", SearchOption.AllDirectories))
            {
                string filename = Path.GetFileName(path);

                // Same base-file filter as export; culture files such as "a.fr.resx" are skipped.
                if (filename.Split('.').Length < 3)
                {
                    XmlDocument baseFileDoc = new XmlDocument();
                    baseFileDoc.Load(path);
                    bool doSave = false;
                    foreach (XmlNode node in baseFileDoc.SelectNodes("//data"))
                    {
                        string rawKey = node.Attributes["name"].Value;
                        string value = node["value"].FirstChild?.Value ?? string.Empty;
                        // This must match the key format from Export, separators trimmed the same way.
                        string key = Path.ChangeExtension(path, null).Substring(basePath.Length).Trim('\\', '/').Replace(Path.DirectorySeparatorChar, '.') + '@' + rawKey;
                        // On a hit, value is overwritten with the translated text, which is what
                        // gets written below.
                        if (translations.TryGetValue(key, out value))
                        {
                            // The base hash is refreshed before the translation is written, so
                            // after this run export sees the entry as current.
                            if (UpdateHash(baseFileDoc, node))
                            {
                                doSave = true;
                            }
                            // For example, "a.resx" with language "de" gives "a.de.resx"; this
                            // file must already exist, because AddTranslation loads it rather than
                            // creating it.
                            string targetFile = Path.ChangeExtension(path, "." + language + ".resx");

                            this.AddTranslation(targetFile, rawKey, value);
                        }
                    }

                    if (doSave)
                    {
                        baseFileDoc.Save(path);
                    }
                }
            }
        }

        private void AddTranslation(string targetFile, string rawKey, string translatedValue)
        {
            //meta@mimedetails2.title
            //meta.mimedetails2.title@META-Title
            XmlDocument fileDoc = new XmlDocument();
            fileDoc.Load(targetFile);

            XmlNode node = null;
            foreach (XmlNode candidate in fileDoc.SelectNodes("//data"))
            {
                if (candidate.Attributes?["name"]?.Value == rawKey)
                {
                    node = candidate;
                    break;
                }
            }
            if (node != null)
            {
                XmlElement valueElement = node["value"];
                if (valueElement == null)
                {
                    // The whitespace nodes only keep the saved entry indented the way resx files
                    // usually are.
                    node.AppendChild(fileDoc.CreateSignificantWhitespace("  "));
                    XmlElement valElement = fileDoc.CreateElement("value");
                    valElement.InnerText = translatedValue;
                    node.AppendChild(valElement);

                    node.AppendChild(fileDoc.CreateSignificantWhitespace("\r\n  "));
                }
                else
                {
                    // An empty <value/> has no text node, so InnerText creates one; otherwise the
                    // existing text is replaced in place.
                    if (valueElement.FirstChild == null)
                    {
                        valueElement.InnerText = translatedValue;
                    }
                    else
                    {
                        valueElement.FirstChild.Value = translatedValue;
                    }
                }

                XmlElement commentElement = node["comment"];
                if (commentElement == null)
                {
                    node.AppendChild(fileDoc.CreateSignificantWhitespace("  "));

                    XmlElement commElement = fileDoc.CreateElement("comment");
                    // The language file's comment holds the hash of the translated text, not the
                    // hash of the base value.
                    commElement.InnerText = _hasher.Create(translatedValue);
                    node.AppendChild(commElement);

                    node.AppendChild(fileDoc.CreateSignificantWhitespace("\r\n  "));
                }
                else
                {
                    if (commentElement.FirstChild == null)
                    {
                        commentElement.InnerText = _hasher.Create(translatedValue);
                    }
                    else
                    {
                        commentElement.FirstChild.Value = _hasher.Create(translatedValue);
                    }
                }
            }
            else
            {
                // No entry with this name exists, so a full data element is built with a value and
                // a hash comment.
                XmlElement mainElement = fileDoc.CreateElement("data");

                XmlAttribute attr = fileDoc.CreateAttribute("name");
                attr.Value = rawKey;
                mainElement.Attributes.Append(attr);

                attr = fileDoc.CreateAttribute("xml:space");
                attr.Value = "preserve";
                mainElement.Attributes.Append(attr);

                XmlElement valElement = fileDoc.CreateElement("value");
                valElement.InnerText = translatedValue;
                mainElement.AppendChild(valElement);
                mainElement.AppendChild(fileDoc.CreateSignificantWhitespace("\r\n    "));
                XmlElement commElement = fileDoc.CreateElement("comment");
                commElement.InnerText = _hasher.Create(translatedValue);
                mainElement.AppendChild(commElement);
                mainElement.AppendChild(fileDoc.CreateSignificantWhitespace("\r\n  "));

                // Appended as the last child of the top-level "root" element.
                fileDoc.SelectSingleNode("root").AppendChild(mainElement);
            }

            fileDoc.Save(targetFile);
        }

        /// <summary>
        /// Returns true only when it changed the base entry's comment, which tells Import to save
        /// the base file.
        /// </summary>
        private bool UpdateHash(XmlDocument baseFileDoc, XmlNode baseNode)
        {
            XmlElement commentElement = baseNode["comment"];
            string value = baseNode["value"].FirstChild?.Value ?? string.Empty;

            string hash = _hasher.Create(value);
            if (commentElement == null)
            {
                //no comment? create comment with hash and exit
                baseNode.AppendChild(baseFileDoc.CreateSignificantWhitespace("  "));

                XmlElement commElement = baseFileDoc.CreateElement("comment");
                commElement.InnerText = hash;
                baseNode.AppendChild(commElement);

                baseNode.AppendChild(baseFileDoc.CreateSignificantWhitespace("\r\n  "));

                return true;
            }
            else
            {
                //comment is present so update comment if the hash is different
                string comment = commentElement.FirstChild?.Value;

                // An empty <comment/> or one with no text gets the hash as its only text.
                if (string.IsNullOrEmpty(comment))
                {
                    //no inner text in comment
                    commentElement.InnerText = hash;
                    return true;
                }

                // A comment that contains the hash anywhere, case-insensitively, counts as
                // current; otherwise its whole text is replaced by the hash, and any other wording
                // is lost.
                if (comment.IndexOf(hash, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // comment does not contain hash value. update comment
                    commentElement.FirstChild.Value = hash;
                    return true;
                }

                //already valid, no change!
                return false;
            }
        }
    }
}
