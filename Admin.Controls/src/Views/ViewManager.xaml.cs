/*
 * Code-behind for a container that holds an inner view in its View dependency property and passes
 * attach and detach calls on to it. Attach and Dettach are implemented explicitly, so they are
 * reached only through an IAttachable reference. Both do nothing when the held view is null or
 * does not implement IAttachable.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Views
{
    /// <summary>
    /// Interaction logic for ViewManager.xaml
    /// </summary>
    public sealed partial class ViewManager : IAttachable, IViewManager
    {

        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(DependencyObject), typeof(ViewManager), new UIPropertyMetadata(null));

        public DependencyObject View
        {
            get { return (DependencyObject)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public ViewManager()
        {
            this.InitializeComponent();
        }

        private void ApplyTypes_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Closes the split button's drop-down once a type is picked. The null check skips this
            // when the element field is not set yet.
            if(this.splitBtn != null)
                this.splitBtn.IsOpen = false;            
        }

        void IAttachable.Attach()
        {
            var attachable = this.View as IAttachable;
            if (attachable != null)
            {
                attachable.Attach();
            }
        }

        void IAttachable.Dettach()
        {
            var attachable = this.View as IAttachable;
            if (attachable != null)
            {
                attachable.Dettach();
            }
        }
    }
}
