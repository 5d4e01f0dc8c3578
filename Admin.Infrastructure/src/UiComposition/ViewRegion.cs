using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Views;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public static class ViewRegion
  {
    public static readonly DependencyProperty NameProperty =
      DependencyProperty.RegisterAttached("Name", typeof(string), typeof(ViewRegion), new PropertyMetadata(null, OnRegionNameProperty));

    public static void SetName(DependencyObject element, string name)
    {
      element.SetValue(NameProperty, name);
    }

    public static string GetName(DependencyObject element)
    {
      return element.GetValue(NameProperty) as string;
    }
    /// <summary>
    /// Setting the name registers the element. Clearing it does not unregister it.
    /// </summary>
    private static void OnRegionNameProperty(DependencyObject element, DependencyPropertyChangedEventArgs args)
    {
      // Ignore all callbacks because it will be raised before loading 
      // the assembly (an infinite loop will be occured)
      if (DesignerProperties.GetIsInDesignMode(element))
        return;

      // Resolve ViewRegionManager instance 
      IViewRegionManager manager = CompositionResolver.Instance.Resolve<IViewRegionManager>();
      // Register the new view region name when property is set
      if (args.NewValue != null)
        manager.Register(GetName(element), element);
    }
  }

  [Export(typeof(IViewRegionManager)), PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class ViewRegionManager : IViewRegionManager
  {
    /// <summary>
    /// Stores view regions by name.
    /// </summary>
    private readonly Dictionary<string, Region> _regions = new Dictionary<string, Region>();

    public void Register(string name, DependencyObject element)
    {
      // Registering a name again replaces the earlier element.
      _regions[name] = new Region(element);
    }

    /// <summary>
    /// Storage for weak reference to view region panel
    /// </summary>
    private sealed class Region
    {
      /// <summary>
      /// A weak reference, so a closed view's panel can be collected. Element then returns null.
      /// </summary>
      private WeakReference _refElement;
      public DependencyObject Element
      {
        get { return _refElement.IsAlive ? _refElement.Target as DependencyObject : null; }
        set { _refElement = new WeakReference(value); }
      }

      public Region(DependencyObject element)
      {
        Element = element;
      }
    }

    /// <summary>
    /// Walks the visual tree without recursion and descends only through panels, content controls,
    /// decorators and presenters. It collects named region panels below d, not d itself.
    /// </summary>
    private static IList<Panel> GetRegions(DependencyObject d)
    {
      Stack<DependencyObject> stack = new Stack<DependencyObject>();
      stack.Push(d);
      List<Panel> ret = new List<Panel>();

      while (stack.Count > 0)
      {
        d = stack.Pop();
        {
          int childs = VisualTreeHelper.GetChildrenCount(d);
          for (int i = 0; i < childs; i++)
          {
            DependencyObject child = VisualTreeHelper.GetChild(d, i);
            Panel panel = child as Panel;
            if (panel != null && child.GetValue(ViewRegion.NameProperty) != null)
              ret.Add(panel);
            if (panel != null || child is ContentControl || child is Decorator || child is ContentPresenter)
              stack.Push(child);
          }
        }
      }

      return ret;
    }
    /// <summary>
    /// Only the first child is told to detach, through its DataContext and through the child
    /// itself. All children are then removed.
    /// </summary>
    private static void Dettach(Panel element)
    {
      if (element.Children.Count < 1) return;
      if ((element.Children[0] as Control) != null)
      {
        if ((element.Children[0] as Control)?.DataContext is IAttachable)
        {
          (((element.Children[0] as Control)?.DataContext) as IAttachable)?.Dettach();
        }
      }

      // If child implements IAttachable call Dettach method
      if ((element.Children[0] as IAttachable) != null)
      {
        (element.Children[0] as IAttachable)?.Dettach();
      }

      element.Children.Clear();
    }

    public void DettachActive()
    {
      foreach (var region in _regions)
      {
        if (region.Value.Element as Panel != null)
          Dettach(region.Value.Element as Panel);
      }
    }

    public void Dettach(string name)
    {
      if (_regions.ContainsKey(name) && _regions[name].Element as Panel != null)
        Dettach(_regions[name].Element as Panel);
    }
    /// <summary>
    /// Unknown names throw, and a collected panel is ignored. Nested regions are detached before
    /// the outer panel is cleared, so inner views get Dettach first. A view that is not a UIElement
    /// leaves the region empty.
    /// </summary>
    public void Set(string name, object view)
    {
      // Try to get region by name
      if (!_regions.ContainsKey(name))
        throw new KeyNotFoundException(name);
      Panel panel = _regions[name].Element as Panel;
      if (panel == null) return;
      var panels = GetRegions(panel);

      for (int i = 0; i < panels.Count; i++)
      {
        Dettach(panels[i]);
      }

      // Clear old child
      Dettach(panel);

      // Check if element is UIElement
      UIElement elem = view as UIElement;
      if (elem == null) return;
      // Add elemnt as child
      panel.Children.Add(elem);
      // Check if child is control
      Control ctrl = view as Control;
      if (ctrl != null)
      {        // Check if the control has an IAttachable data context
        IAttachable attachable = ctrl.DataContext as IAttachable;
        if (attachable != null)
          // Call IAttachable.Attach to attach an object to the visual tree
          attachable.Attach();
      }
      // If new child implements IAttachable call Attach method
      {
        IAttachable attachable = view as IAttachable;
        if (attachable != null)
          attachable.Attach();
        // If new child implements IViewManager then focus the underlying element.
        IViewManager vm = view as IViewManager;
        // For an IViewManager, focus goes to its underlying View instead of the wrapper.
        if (vm != null)
          elem = vm.View as UIElement;
        // Focus the new UIElement.
        elem.Focusable = true;
        // Focus is deferred to Input priority so it runs after the element is in the tree.
        // Focusable is set first so Keyboard.Focus can take it.
        elem.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() => Keyboard.Focus(elem)));
      }

    }
  }
}
