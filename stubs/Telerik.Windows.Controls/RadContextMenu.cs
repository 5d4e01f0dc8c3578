// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A context menu that raises Opening before it shows and remembers the element that was
    /// clicked to open it. RadContextMenu.ContextMenu attaches it to an element.
    /// </summary>
    public class RadContextMenu : ContextMenu
    {
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
            new PropertyMetadata(null, OnContextMenuChanged));

        public static readonly RoutedEvent OpeningEvent = EventManager.RegisterRoutedEvent(
            nameof(Opening), RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(RadContextMenu));

        private DependencyObject _clickedElement;

        public event EventHandler<RadRoutedEventArgs> Opening
        {
            add => AddHandler(OpeningEvent, value);
            remove => RemoveHandler(OpeningEvent, value);
        }

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        /// <summary>
        /// The clicked element itself or its nearest ancestor of type T, or null.
        /// </summary>
        public T GetClickedElement<T>() where T : FrameworkElement
        {
            return _clickedElement as T ?? _clickedElement?.ParentOfType<T>();
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            _clickedElement = Mouse.DirectlyOver as DependencyObject ?? PlacementTarget;
            RaiseEvent(new RadRoutedEventArgs(OpeningEvent, this));
            base.OnOpened(e);
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
            {
                element.ContextMenu = e.NewValue as ContextMenu;
            }
        }
    }
}
