/*
 * Reads the first argument and runs either the export or the import of resx translations. It
 * returns 1 when a known command has too few arguments, -1 when the command is missing or unknown,
 * and 0 after the work finishes.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.ResXHelper
{
    class Program
    {
        static int Main(string[] args)
        {
            // Commands are matched case-sensitively, so "Export" falls through to the general
            // usage message.
            if ((args.Length > 0) && (args[0] == "export"))
            {
                if (args.Length < 3)
                {
                    Console.Error.WriteLine("No valid export param provided. Usage: export \"base folder of all resx files\" export.xml");
                    return 1;
                }

                string basePath = args[1];
                string outputFile = args[2];

                ExportNotTranslated exportNotTranslated = new ExportNotTranslated();
                exportNotTranslated.Export(basePath, outputFile);
                return 0;
            }

            if ((args.Length > 0) && (args[0] == "import"))
            {
                if (args.Length < 4)
                {
                    Console.Error.WriteLine("No valid import param provided. Usage: import \"base folder of all resx files\" import.xml language");
                    return 1;
                }

                string basePath = args[1];
                string importFile = args[2];
                // Used as the culture suffix of target files, e.g. "de" writes to "name.de.resx".
                string language = args[3];

                ImportTranslated importTranslated = new ImportTranslated();
                importTranslated.Import(basePath, importFile, language);

                return 0;
            }

            Console.Error.WriteLine("No valid param provided. Usage: export|import \"base folder of all resx files\" file.xml [language]");
            return -1;
        }
    }
}
