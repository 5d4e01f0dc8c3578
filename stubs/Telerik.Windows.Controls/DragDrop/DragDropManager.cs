// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Windows;

namespace Telerik.Windows.DragDrop
{
    /// <summary>
    /// Adds and removes drag handlers on elements.
    /// </summary>
    public static class DragDropManager
    {
        private static readonly Dictionary<(UIElement, DragEventHandler), System.Windows.DragEventHandler> Handlers =
            new Dictionary<(UIElement, DragEventHandler), System.Windows.DragEventHandler>();

        public static void AddDragOverHandler(UIElement element, DragEventHandler handler)
        {
            System.Windows.DragEventHandler wrapper = (s, e) => handler(s, new DragEventArgs(e));
            Handlers[(element, handler)] = wrapper;
            element.DragOver += wrapper;
        }

        public static void RemoveDragOverHandler(UIElement element, DragEventHandler handler)
        {
            if (Handlers.TryGetValue((element, handler), out var wrapper))
            {
                element.DragOver -= wrapper;
                Handlers.Remove((element, handler));
            }
        }
    }
}
