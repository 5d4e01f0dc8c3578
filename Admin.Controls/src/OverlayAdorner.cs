/*
 * Lets any element show a UIElement over itself through the attached OverlayContent property. Each
 * change of the value runs OnAdornerLayerChanged. That handler adorns the nearest ScrollViewer
 * ancestor, or the element itself when there is none, removes the ContentAdorners already on that
 * target, and adds a new ContentAdorner that hosts the content. ContentAdorner holds at most one
 * visual child and spreads it over all the space it is given.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    public class OverlayAdorner : FrameworkElement
    {
        /// <summary>
        /// OverlayContentProperty
        /// </summary>
        public static readonly DependencyProperty OverlayContentProperty =
            DependencyProperty.RegisterAttached("OverlayContent", typeof(UIElement), typeof(FrameworkElement),
                new PropertyMetadata(null, OnAdornerLayerChanged));

        /// <summary>
        /// Static accessor pair that lets XAML set and read the attached property.
        /// </summary>
        public static UIElement GetOverlayContent(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(OverlayContentProperty);
        }

        public static void SetOverlayContent(DependencyObject obj, UIElement value)
        {
            obj.SetValue(OverlayContentProperty, value);
        }

        /// <summary>
        /// Each change replaces the overlay adorners on the adorned element. If the element has no
        /// adorner layer yet, the change is dropped and is not retried.
        /// </summary>
        private static void OnAdornerLayerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The adorner layer is looked up from the element that carries the property, not from
            // the adorned target chosen below.
            var layer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(d as UIElement);

            if (layer != null)
            {
                var adornedElement = d as UIElement;
                // The ScrollViewer search walks the logical Parent chain. When it reaches a Window
                // or a missing parent, it returns null and the element itself is adorned.
                adornedElement = FindParentElement<System.Windows.Controls.ScrollViewer>(adornedElement as FrameworkElement) ?? (d as UIElement);

                // Only ContentAdorners are removed, so other adorners on the target stay in place.
                var existing = layer.GetAdorners(adornedElement);
                if (existing != null)
                {
                    foreach (var old in existing)
                    {
                        var oldContent = old as ContentAdorner;
                        if (oldContent != null)
                        {
                            // Clearing Child detaches the content from the old adorner's visuals.
                            // A visual can have only one visual parent, so the same content can
                            // then be hosted by the new adorner.
                            oldContent.Child = null;
                            layer.Remove(oldContent);
                        }
                    }
                }

                // An adorner is added even when the new value is null. It then simply has no
                // visual children.
                layer.Add(new ContentAdorner(adornedElement)
                {
                    Child = GetOverlayContent(d)
                });
            }
        }

        public static FrameworkElement FindParentElement<T>(FrameworkElement source)
        {
            var parent = source.Parent as FrameworkElement;

            // Returns null rather than searching past a Window or the top of the logical tree.
            if (parent is Window || parent == null) return null;

            if (parent is T)
            {
                return parent;
            }
            else
            {
                return FindParentElement<T>(parent);
            }
        }

        /// <summary>
        /// Adorner that hosts one UIElement as its only visual child.
        /// </summary>
        public class ContentAdorner : Adorner
        {
            public ContentAdorner(UIElement adornedElement) : base(adornedElement) { }

            private UIElement _child;
            public UIElement Child
            {
                get
                {
                    return _child;
                }
                set
                {
                    // The old child leaves the visual tree before the new one is added, which
                    // keeps VisualChildrenCount consistent with _child.
                    if (_child != null)
                    {
                        RemoveVisualChild(_child);
                    }

                    _child = value;

                    if (_child != null)
                    {
                        AddVisualChild(_child);
                    }
                }
            }

            /// <summary>
            /// Index 0 is the only valid index, because VisualChildrenCount is never above 1.
            /// </summary>
            protected override Visual GetVisualChild(int index)
            {
                if (index != 0)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
                return _child;
            }

            protected override int VisualChildrenCount
            {
                get
                {
                    return _child == null ? 0 : 1;
                }
            }

            protected override Size MeasureOverride(Size constraint)
            {
                // Here's the secret to getting the adorner to cover the whole control
                return constraint;
            }

            /// <summary>
            /// The child is arranged at the origin across the full final size, so it covers the
            /// whole adorned area.
            /// </summary>
            protected override Size ArrangeOverride(Size finalSize)
            {
                Point location = new Point(0, 0);
                Rect newSize = new Rect(location, finalSize);
                if (_child != null)
                {
                    _child.Arrange(newSize);
                }

                return finalSize;
            }
        }
    }
}
