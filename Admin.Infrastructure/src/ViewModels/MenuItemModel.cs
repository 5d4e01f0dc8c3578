/*
 * Builds a bindable menu tree. Each node holds text, a command and its parameter, a check state
 * and children, plus a link to its parent that is set when children are passed to a constructor.
 * Checkable nodes that share a Group string act like radio buttons across the whole tree. Text and
 * IsChecked go through ViewModel's value store and raise change notifications; the other
 * properties are plain. The extension methods find nodes by Tag, Group or command parameter and
 * set their check state.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public sealed class MenuItemModel : ViewModel
  {
    private MenuItemModel Parent { get; set; }

    public string Text
    {
      get => this.GetValue<string>("Text");
      set
      {
        // SetValue returns true only on a real change. IsPlaceholder is computed from Text, so its
        // binding is refreshed as well.
        if (this.SetValue("Text", value))
        {
          this.NotifyPropertyChanged(nameof(this.IsPlaceholder));
        }
      }
    }

    public string Icon
    {
      get;
      set;
    }

    public string AutomationId
    {
      get;
      set;
    }

    public bool IsCheckable
    {
      get;
      set;
    }

    public bool IsChecked
    {
      get => this.GetValue<bool>("IsChecked");
      set
      {
        // Any change of a grouped item first clears the other checked items in its group. The item
        // itself is skipped there, and its own value is stored afterwards.
        if (value != this.IsChecked && !string.IsNullOrEmpty(this.Group))
          this.UncheckGroup();
        _ = this.SetValue("IsChecked", value);
      }
    }

    private void UncheckGroup()
    {
      // Group membership is tree-wide, so the search first climbs the Parent links to the root.
      var root = this;
      while (root.Parent != null)
      {
        root = root.Parent;
      }

      // Unchecking another item re-enters that item's setter, which repeats this search from the
      // root. Each item skips itself in its own search.
      foreach (var item in root.Children.Descendants(item => item.Children).Where(item => item.Group == this.Group && item.IsChecked))
      {
        if (item != this)
          item.IsChecked = false;
      }
    }

    public object Tag
    {
      get;
      set;
    }

    public ICommand Command
    {
      get;
      set;
    }

    public object CommandParameter
    {
      get;
      set;
    }

    public bool CommandParameterIsInstance
    {
      // Write-only switch. True makes the node its own command parameter, so a shared command
      // receives the clicked node. False clears the parameter.
      set => this.CommandParameter = value ? this : null;
    }

    /// <summary>
    /// With no text, Tag decides the role: no tag means a separator, and a tag marks a placeholder.
    /// </summary>
    public bool IsSeparator => string.IsNullOrEmpty(this.Text) && this.Tag == null;

    public bool IsPlaceholder => string.IsNullOrEmpty(this.Text) && this.Tag != null;

    public string Group
    {
      get;
      set;
    }

    public ObservableCollection<MenuItemModel> Children { get; private set; }

    /// <summary>
    /// A command is created only when an action is given; a null predicate leaves it always
    /// executable. Null children are skipped. Each added child gets this node as its parent, so
    /// group unchecking can reach the root.
    /// </summary>
    public MenuItemModel(string automationId, string item, System.Action<object> executeMethod, System.Func<object, bool> canExecuteMethod, params MenuItemModel[] children)
    {
      this.AutomationId = automationId;
      this.Text = item;
      if (executeMethod != null)
        this.Command = new DelegateCommand(executeMethod, canExecuteMethod);
      this.Children = new ObservableCollection<MenuItemModel>();
      if (children != null)
      {
        foreach (var child in children.Where(child => child != null))
        {
          child.Parent = this;
          this.Children.Add(child);
        }
      }
    }

    public MenuItemModel(string automationId, string item, System.Action<object> executeMethod, params MenuItemModel[] children)
         : this(automationId, item, executeMethod, null, children)
    {
    }

    /// <summary>
    /// Takes a ready-made command, which may be null. Children are linked as in the delegate
    /// overload.
    /// </summary>
    public MenuItemModel(string automationId, string item, ICommand command, params MenuItemModel[] children)
    {
      this.AutomationId = automationId;
      this.Text = item;
      this.Command = command;
      this.Children = new ObservableCollection<MenuItemModel>();
      if (children != null)
      {
        foreach (var child in children.Where(child => child != null))
        {
          child.Parent = this;
          this.Children.Add(child);
        }
      }
    }

    public MenuItemModel(string automationId, string item, params MenuItemModel[] children)
    {
      this.AutomationId = automationId;
      this.Text = item;
      this.Children = new ObservableCollection<MenuItemModel>();
      if (children != null)
      {
        foreach (var child in children.Where(child => child != null))
        {
          child.Parent = this;
          this.Children.Add(child);
        }
      }
    }

    /// <summary>
    /// Starts with no parent and an empty child list. Children added later through Children get no
    /// Parent link.
    /// </summary>
    public MenuItemModel()
    {
      this.Children = new ObservableCollection<MenuItemModel>();
    }

    /// <summary>
    /// Raises requery only for descendants whose Tag equals one of the given tags and whose command
    /// is a DelegateCommand. That raise is global, so any match re-evaluates all commands
    /// subscribed through CommandManager.
    /// </summary>
    public void RaiseCanExecuteChanged(params object[] tag)
    {
      foreach (var item in this.Children.Descendants(item => item.Children).Where(item => tag.Contains(item.Tag)))
      {
        (item.Command as DelegateCommand)?.RaiseCanExecuteChanged();
      }
    }
  }

  public static class Extensions
  {
    public static void SetCheckedTag(this System.Collections.Generic.IEnumerable<MenuItemModel> model, object tag, bool isChecked)
    {
      // Only the first node whose Tag matches is changed. tag must not be null, because Equals is
      // called on it.
      var match = model.Descendants(item => item.Children).FirstOrDefault(item => tag.Equals(item.Tag));
      if (match != null)
        match.IsChecked = isChecked;
    }

    public static void SetCheckedTag(this MenuItemModel model, object tag, bool isChecked)
    {
      SetCheckedTag(model.Children, tag, isChecked);
    }

    public static void SetCheckedGroup(this MenuItemModel model, string group, object commandParameter)
    {
      // A null parameter clears every member of the group. Otherwise the first group member whose
      // CommandParameter equals the argument is checked, and its setter clears the rest of the
      // group.
      if (commandParameter == null)
      {
        foreach (var item in model.Children.Descendants(item => item.Children).Where(item => group.Equals(item.Group)))
        {
          item.IsChecked = false;
        }

        return;
      }

      var match = model.Children.Descendants(item => item.Children).FirstOrDefault(item => group.Equals(item.Group) && commandParameter.Equals(item.CommandParameter));
      if (match != null)
        match.IsChecked = true;
    }
  }
}
