// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// An image inside a paragraph.
    /// </summary>
    public class ImageInline : Inline
    {
        public ImageInline(WriteableBitmap image)
        {
            ImageSource = image;
        }

        public WriteableBitmap ImageSource { get; }
    }
}
