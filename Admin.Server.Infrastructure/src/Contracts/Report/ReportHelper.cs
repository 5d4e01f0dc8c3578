/*
 * Extracts the text between an opening and a closing tag of a given name by regex, returning an
 * empty string rather than null whenever nothing is extracted.
 */
using System;
using System.Text.RegularExpressions;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    public class ReportHelper
    {
        public static string GetPropertyFromXmlString(string property, string xmlString)
        {
            if (string.IsNullOrWhiteSpace(xmlString))
            {
                return string.Empty;
            }

            // Greedy .* runs from the first opening tag to the last closing tag on a line, so
            // repeated tags return everything between them; property is inserted unescaped and
            // read as regex syntax.
            var regex = new Regex("<" + property + ">.*</" + property + ">");
            Match match = regex.Match(xmlString);
            if (match.Success)
            {
                try
                {
                    string propertyValue = match.Value;
                    // Cuts the known tag lengths. For property "name" and the match
                    // "<name>abc</name>", skipping 6 characters and then dropping the last 7
                    // leaves "abc".
                    propertyValue = propertyValue.Substring(property.Length + 2);//cut first <property> tag
                    propertyValue = propertyValue.Substring(0, propertyValue.Length - (property.Length + 3));//cut last <\property> tag
                    return propertyValue;

                }
                catch (ArgumentOutOfRangeException)
                {
                    //empty match from substring
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
