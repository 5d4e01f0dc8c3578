/*
 * Draws one icon control of type T over an adorned element. The constructor creates T, sets its
 * height and an optional tooltip, and puts it in a visual collection that the adorner reports as
 * its only child. During layout the icon is measured against the given constraint and stretched
 * over the final size, so the adorner takes the icon's size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    internal class IconAdorner<T> : Adorner where T : ContentControl
    {
        public ContentControl IconControl { get; }

        private readonly VisualCollection _visuals;


        public IconAdorner(UIElement adornedElement, string tooltip, double height) : base(adornedElement)
        {
            _visuals = new VisualCollection(this);

            // Activator.CreateInstance<T> needs a public parameterless constructor on T and throws
            // without one.
            IconControl = Activator.CreateInstance<T>();
            IconControl.Height = height;
            if (!string.IsNullOrEmpty(tooltip))
                IconControl.ToolTip = tooltip;

            _visuals.Add(IconControl);
        }

        protected override int VisualChildrenCount => _visuals.Count;

        protected override Size MeasureOverride(Size constraint)
        {
            IconControl.Measure(constraint);

            return IconControl.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            IconControl.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));

            return IconControl.RenderSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }
    }
}
