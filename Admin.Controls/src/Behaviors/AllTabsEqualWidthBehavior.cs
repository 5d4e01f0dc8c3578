/*
 * Keeps a Telerik tab control from becoming narrower than its widest tab content. Once the control
 * has loaded, it measures every tab's content at unconstrained size and raises MinWidth to that
 * width or to the current width, whichever is larger. On every later resize it only ever raises
 * MinWidth further.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Interactivity;
    using Telerik.Windows.Controls;

    public class AllTabsEqualWidthBehavior : Behavior<RadTabControl>
    {
        #region Method(s)

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += OnLoaded;
            AssociatedObject.SizeChanged += OnSizeChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.SizeChanged -= OnSizeChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var maxTabItemWidth = 0d;

            foreach (var tab in (AssociatedObject as Telerik.Windows.Controls.RadTabControl).Items)
            {
                var item = (tab as RadTabItem).Content as UIElement;

                if (item != null)
                {
                    // Measuring with infinite space gives the content's natural width rather than
                    // the width the tab currently allows. Each item is expected to be a
                    // RadTabItem, and its content is measured only when it is a UIElement.
                    item.Measure(new Size(width: double.PositiveInfinity, height: double.PositiveInfinity));
                    item.UpdateLayout();
                    maxTabItemWidth = System.Math.Max(maxTabItemWidth, item.DesiredSize.Width);
                }
            }

            AssociatedObject.MinWidth = System.Math.Max(maxTabItemWidth, AssociatedObject.ActualWidth);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MinWidth never shrinks here: with MinWidth 300, a new width of 250 leaves it at 300,
            // while a new width of 400 raises it to 400.
            AssociatedObject.MinWidth = System.Math.Max(AssociatedObject.MinWidth, e.NewSize.Width);
        }

        #endregion
    }
}
