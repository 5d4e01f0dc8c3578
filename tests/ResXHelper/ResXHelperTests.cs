/*
 * Runs the Admin.ResXHelper program in process through its entry point. It works on a temporary
 * tree of resx files. Export writes the untranslated source strings to an XML file with keys of
 * the form subfolder.file@name. Import writes translations into the language files and stamps a
 * hash comment on the source entry, so a later export skips that entry. Each test gets its own
 * folder, removed again on dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ResXHelper
{
    public class ResXHelperTests : IDisposable
    {
        /// <summary>
        /// Every language file is created and imported in the round-trip test, so all of these get
        /// the translation.
        /// </summary>
        private static readonly string[] Languages = { "en", "es", "fr", "it", "pl", "pt-BR", "zh-CN", "zh-TW" };
        /// <summary>
        /// A new folder per instance, since xUnit builds one instance for each test, so tests never
        /// share files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "resx-" + Guid.NewGuid().ToString("N"));

        public ResXHelperTests()
        {
            // The sub-folder becomes the "meta." prefix of each exported key.
            Directory.CreateDirectory(Path.Combine(_root, "meta"));
        }

        public void Dispose()
        {
            // Deletes recursively, taking the resx files and the export files with it.
            Directory.Delete(_root, true);
        }

        private static int Main(params string[] args)
        {
            // Loads the tool by assembly name and calls its entry point through reflection. The
            // args array is wrapped in an object array so it arrives as one string[] parameter.
            MethodInfo main = Assembly.Load("Admin.ResXHelper").EntryPoint;
            // The entry point's int return value is its exit code, so the tests can check it
            // directly.
            return (int)main.Invoke(null, new object[] { args });
        }

        private static void WriteResx(string path, params (string Name, string Value)[] entries)
        {
            // Writes only a root with data/value pairs and no resx header. Called with no entries,
            // it makes an empty language file.
            new XDocument(new XElement("root", entries.Select(e =>
                new XElement("data", new XAttribute("name", e.Name), new XElement("value", e.Value))))).Save(path);
        }

        /// <summary>
        /// The neutral source file. Language files add the culture code before ".resx".
        /// </summary>
        private string Source => Path.Combine(_root, "meta", "mimedetails2.resx");

        [Fact]
        public void ExportListsUntranslatedStringsUnderTheSubPathKey()
        {
            WriteResx(Source, ("title", "Title"));
            string output = Path.Combine(_root, "export.xml");

            Assert.Equal(0, Main("export", _root, output));

            XElement entry = XDocument.Load(output).Root.Elements("string").Single();
            // Folder "meta", file base name "mimedetails2" and entry "title" make
            // "meta.mimedetails2@title".
            Assert.Equal("meta.mimedetails2@title", entry.Attribute("name").Value);
            Assert.Equal("Title", entry.Value);
        }

        [Fact]
        public void ImportWritesTheTranslationAndStampsTheHashSoExportSkipsIt()
        {
            WriteResx(Source, ("title", "Title"));
            foreach (string lang in Languages)
            {
                // Empty language files must exist before import, since the tests only check what
                // import writes into them.
                WriteResx(Path.Combine(_root, "meta", "mimedetails2." + lang + ".resx"));
            }
            string exportFile = Path.Combine(_root, "export.xml");
            Assert.Equal(0, Main("export", _root, exportFile));

            XDocument translated = XDocument.Load(exportFile);
            // The only string element is replaced, standing for a translator's work on the export
            // file.
            translated.Root.Element("string").Value = "Titre";
            translated.Save(exportFile);
            foreach (string lang in Languages)
            {
                // Import runs once per language with the same export file, so every language
                // receives "Titre".
                Assert.Equal(0, Main("import", _root, exportFile, lang));
            }

            XElement fr = XDocument.Load(Path.Combine(_root, "meta", "mimedetails2.fr.resx")).Root.Element("data");
            Assert.Equal("Titre", fr.Element("value").Value);
            // The source entry gains a comment starting with "md5:", which marks it as translated.
            Assert.StartsWith("md5:", XDocument.Load(Source).Root.Element("data").Element("comment").Value);

            string again = Path.Combine(_root, "again.xml");
            Assert.Equal(0, Main("export", _root, again));
            // The second export must find every entry stamped and list nothing.
            Assert.Empty(XDocument.Load(again).Root.Elements("string"));
        }

        [Fact]
        public void AnEmptySourceValueIsExportedAndImportedWithoutAbortingTheRun()
        {
            // The empty value comes first, so a failure on it would stop the export before
            // "title".
            WriteResx(Source, ("empty", ""), ("title", "Title"));
            foreach (string lang in Languages)
            {
                WriteResx(Path.Combine(_root, "meta", "mimedetails2." + lang + ".resx"));
            }
            string exportFile = Path.Combine(_root, "export.xml");

            Assert.Equal(0, Main("export", _root, exportFile));

            XDocument exported = XDocument.Load(exportFile);
            Assert.Equal(new[] { "meta.mimedetails2@empty", "meta.mimedetails2@title" },
                exported.Root.Elements("string").Select(e => e.Attribute("name").Value).ToArray());
            Assert.Equal(0, Main("import", _root, exportFile, "fr"));
            // Both entries, the empty one included, must reach the French file as data elements.
            Assert.Equal(2, XDocument.Load(Path.Combine(_root, "meta", "mimedetails2.fr.resx")).Root.Elements("data").Count());
        }

        [Fact]
        public void UsageErrorsGiveTheirExitCodes()
        {
            // A known command with a missing argument returns 1.
            Assert.Equal(1, Main("export", _root));
            Assert.Equal(1, Main("import", _root, "file.xml"));
            // No arguments at all, or an unknown command, returns -1.
            Assert.Equal(-1, Main());
            Assert.Equal(-1, Main("translate", _root, "file.xml"));
        }
    }
}
