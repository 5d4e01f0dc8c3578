// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A docking area: its DocumentHost fills the area, with its split containers and their panes
    /// below it. The stand-in has no panes that the user can move, so the layout it saves and loads
    /// holds nothing but its root element, and the pane events are never raised.
    /// </summary>
    public class RadDocking : ItemsControl
    {
        public static readonly DependencyProperty DocumentHostProperty = DependencyProperty.Register(
            nameof(DocumentHost), typeof(object), typeof(RadDocking));

        private static readonly ControlTemplate ShownTemplate = CreateTemplate();

        public RadDocking()
        {
            // Set on the control itself, so the theme's ItemsControl template does not replace it.
            Template = ShownTemplate;
        }

        public event EventHandler LayoutChangeEnded;

        public event EventHandler<RadRoutedEventArgs> PaneStateChange;

        public event EventHandler<StateChangeEventArgs> Pin;

        public event EventHandler<StateChangeEventArgs> Unpin;

        public event EventHandler<StateChangeEventArgs> Show;

        public event EventHandler<StateChangeEventArgs> Close;

        public event EventHandler<PreviewShowCompassEventArgs> PreviewShowCompass;

        /// <summary>
        /// The centre area that the panes dock around.
        /// </summary>
        public object DocumentHost
        {
            get => GetValue(DocumentHostProperty);
            set => SetValue(DocumentHostProperty, value);
        }

        public void SaveLayout(Stream destination)
        {
            using (var writer = XmlWriter.Create(destination, new XmlWriterSettings { CloseOutput = false }))
            {
                writer.WriteStartElement("RadDocking");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads a layout written by SaveLayout; anything else throws.
        /// </summary>
        public void LoadLayout(Stream source)
        {
            using (var reader = XmlReader.Create(source, new XmlReaderSettings { CloseInput = false }))
            {
                reader.MoveToContent();
                if (reader.Name != "RadDocking")
                {
                    throw new XmlException("The stream holds no docking layout.");
                }
            }
        }

        private static ControlTemplate CreateTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var containers = new FrameworkElementFactory(typeof(ItemsPresenter));
            containers.SetValue(DockPanel.DockProperty, Dock.Bottom);
            var host = new FrameworkElementFactory(typeof(ContentPresenter));
            host.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(DocumentHostProperty));
            panel.AppendChild(containers);
            panel.AppendChild(host);
            return new ControlTemplate(typeof(RadDocking)) { VisualTree = panel };
        }
    }
}
