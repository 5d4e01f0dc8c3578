/*
 * Supplies a Spacing attached property that copies one Thickness onto the Margin of each direct
 * child of a Panel. Setting the property applies it at once and also hooks Loaded and SizeChanged,
 * so children present at load time or at a later resize get it too. A zero Thickness, which is the
 * default, makes both handlers do nothing, so margins already set stay as they are.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public static class PanelChildSpacingBehavior
    {
        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.RegisterAttached("Spacing", typeof(Thickness), typeof(PanelChildSpacingBehavior), new PropertyMetadata(new Thickness(), SpacingChanged));

        public static Thickness GetSpacing(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(SpacingProperty);
        }

        public static void SetSpacing(DependencyObject obj, Thickness value)
        {
            obj.SetValue(SpacingProperty, value);
        }

        private static void SpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Panel panel)
            {
                // Removing each handler before adding it keeps repeated changes to Spacing from
                // stacking subscriptions on the same panel.
                panel.Loaded -= Panel_Loaded;
                panel.Loaded += Panel_Loaded;
                panel.SizeChanged -= Panel_SizeChanged;
                panel.SizeChanged += Panel_SizeChanged;
                // to get started
                Panel_Loaded(panel, new RoutedEventArgs());
            }
        }

        private static void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is Panel panel)
            {
                if (GetSpacing(panel) != new Thickness())
                {
                    SetSpacingForAlleChildren(panel, GetSpacing(panel));
                }
            }
        }

        private static void Panel_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is Panel panel)
            {
                if (GetSpacing(panel) != new Thickness())
                {
                    SetSpacingForAlleChildren(panel, GetSpacing(panel));
                }
            }
        }

        /// <summary>
        /// Only direct children that are a Control, Panel or TextBlock get the margin, and any
        /// margin set on them individually is overwritten; for Spacing "0,0,8,0" every such child
        /// gets an 8-unit right margin.
        /// </summary>
        private static void SetSpacingForAlleChildren(Panel panel, Thickness spacing)
        {
            foreach (var child in panel.Children)
            {
                if (child is Control)
                {
                    ((Control)child).Margin = spacing;
                }
                else if (child is Panel)
                {
                    ((Panel)child).Margin = spacing;
                }
                else if (child is TextBlock)
                {
                    ((TextBlock)child).Margin = spacing;
                }
            }
        }
    }
}
