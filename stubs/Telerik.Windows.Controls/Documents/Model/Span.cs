// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A run of text.
    /// </summary>
    public class Span : Inline
    {
        public Span()
        {
        }

        public Span(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public double FontSize { get; set; } = 12;

        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
    }
}
