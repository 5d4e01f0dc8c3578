/*
 * Shows an HTML string in a Windows Forms web browser that is hosted in the control's XAML. The
 * constructor takes the browser from the WfHost host. Setting the Document property on the control
 * writes the new string into that browser. Each change first navigates to about:blank and writes
 * an empty document, then assigns DocumentText. Any exception during these steps is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WebBrowser = System.Windows.Forms.WebBrowser;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    ///     Interaction logic for SimpleWebBrowser.xaml
    /// </summary>
    public partial class SimpleWebBrowser : UserControl
    {
        /// <summary>
        /// Registered as attached, so it can be set on any element, but only a SimpleWebBrowser
        /// target gets content.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.RegisterAttached("Document", typeof(string), typeof(SimpleWebBrowser),
                new UIPropertyMetadata(null, DocumentPropertyChanged));

        private WebBrowser _browser;

        public SimpleWebBrowser()
        {
            InitializeComponent();
            // Stays null if the host's child is not a WebBrowser, and every Document change is
            // then ignored.
            _browser = WfHost.Child as WebBrowser;
        }

        public static string GetDocument(DependencyObject element)
        {
            return (string)element.GetValue(DocumentProperty);
        }

        public static void SetDocument(DependencyObject element, string value)
        {
            element.SetValue(DocumentProperty, value);
        }

        public static void DocumentPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Nothing is shown until this instance has created the browser.
                var control = target as SimpleWebBrowser;
                if (control == null || control._browser == null) return;
                var browser = control._browser;
                // A null or non-string value gives null content.
                var content = e.NewValue as string;
                browser.Navigate("about:blank");
                if (browser.Document != null)
                    browser.Document.Write(string.Empty);
                browser.DocumentText = content;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
