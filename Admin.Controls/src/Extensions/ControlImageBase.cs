/*
 * Shows an icon adorner on an element through two attached properties, Visibility and Tooltip,
 * with one closed generic class per icon type. Changing either property runs ImageChanged, which
 * reads both current values, hooks the element's Loaded and SizeChanged events and calls
 * UpdateImage. UpdateImage looks in the element's adorner layer for an IconAdorner<T>. It updates
 * an existing one in place; otherwise it adds a new one, but only when Visibility is Visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Extensions
{
    /// <summary>
    /// Attached properties for an ExclamationIcon adorner; each subclass below does the same for
    /// its own icon type.
    /// </summary>
    public class ControlExclamationImage : ControlImageBase<ExclamationIcon>
    {
    }

    /// <summary>
    /// Static fields exist per closed generic type, so each T registers its own Visibility and
    /// Tooltip and handles only IconAdorner&lt;T&gt; adorners. Several icon kinds can therefore be
    /// set on one element independently.
    /// </summary>
    public abstract class ControlImageBase<T> : Visual where T : ContentControl
    {
        /// <summary>
        /// Defaults to Collapsed, so no adorner is created until Visibility is set to Visible.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty
            = DependencyProperty.RegisterAttached("Visibility", typeof(Visibility), typeof(ControlImageBase<T>),
                                                  new FrameworkPropertyMetadata(Visibility.Collapsed,
                                                                                ImageChanged)
                                                  {
                                                      BindsTwoWayByDefault = false
                                                  }
                );

        public static readonly DependencyProperty TooltipProperty
            = DependencyProperty.RegisterAttached("Tooltip", typeof(string), typeof(ControlImageBase<T>),
                                                new PropertyMetadata(null, ImageChanged));

        public static string GetTooltip(DependencyObject obj)
        {
            return (string)obj.GetValue(TooltipProperty);
        }

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(VisibilityProperty);
        }

        public static void SetTooltip(DependencyObject obj, string value)
        {
            obj.SetValue(TooltipProperty, value);
        }

        public static void SetVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(VisibilityProperty, value);
        }

        private static void ImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var visibility = (Visibility)d.GetValue(VisibilityProperty);
            var tooltip = (string)d.GetValue(TooltipProperty);

            var frameworkElement = d as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded -= (sender, eventArgs) => UpdateImage(frameworkElement, visibility, tooltip);
                // These handlers capture the values read at this change and apply them again when
                // the element loads or resizes, which keeps the icon height in step with
                // ActualHeight.
                frameworkElement.Loaded += (sender, eventArgs) => UpdateImage(frameworkElement, visibility, tooltip);
                frameworkElement.SizeChanged -= (sender, eventArgs) => UpdateImage(frameworkElement, visibility, tooltip);
                frameworkElement.SizeChanged += (sender, eventArgs) => UpdateImage(frameworkElement, visibility, tooltip);
                // Also applies the values now. Before the element sits in a tree with an adorner
                // layer this does nothing, and the Loaded handler does the work.
                UpdateImage(frameworkElement, visibility, tooltip);
            }
        }

        private static void UpdateImage(FrameworkElement frameworkElement, Visibility visibility, string tooltip)
        {
            // Null when no AdornerDecorator lies above the element; in that case nothing happens.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(frameworkElement);
            if (layer != null)
            {
                Adorner[] adorners = layer.GetAdorners(frameworkElement);
                if (adorners != null)
                {
                    foreach (var adorner in adorners)
                    {
                        var iconAdorner = adorner as IconAdorner<T>;
                        if (iconAdorner != null)
                        {
                            iconAdorner.Visibility = visibility;
                            // The icon height follows the element's current ActualHeight. The
                            // tooltip follows the current Tooltip value; a null or empty one
                            // removes it, as in the adorner's constructor.
                            iconAdorner.IconControl.Height = frameworkElement.ActualHeight;
                            iconAdorner.IconControl.ToolTip = string.IsNullOrEmpty(tooltip) ? null : tooltip;
                            // Only the first matching adorner is updated, and returning here keeps
                            // a second one from being added.
                            return;
                        }
                    }
                }
                // When there is no adorner yet, a Collapsed or Hidden value needs none, so only
                // Visible creates one, sized to the element's current ActualHeight.
                if (visibility == Visibility.Visible)
                {
                    layer.Add(new IconAdorner<T>(frameworkElement, tooltip, frameworkElement.ActualHeight));
                }
            }
        }
    }

    public class ControlInfoImage : ControlImageBase<InfoIcon>
    {
    }

    public class ControlConflictImage : ControlImageBase<ConflictIcon>
    {
    }

    public class ControlErrorImage : ControlImageBase<ErrorIcon>
    {
    }

    public class ControlSuccessImage : ControlImageBase<SuccessIcon>
    {
    }

    public class ControlUndefImage : ControlImageBase<UndefIcon>
    {
    }

    public class ControlWarningImage : ControlImageBase<WarningIcon>
    {
    }
}
