/*
 * Trigger actions that turn a routed event into an ICommand call carrying a wrapper of that event.
 * MapEventToCommandBase creates the wrapper type given as TEventArgsType and fills in the event
 * args, the element the action is attached to, and the bound CommandParameter. The wrapper
 * subclasses expose typed views, such as the pressed key or the selection lists, by probing the
 * sender and event args for known WPF and Telerik types. MapSelectorEventCommand also filters
 * events by their original source before building a MapSelectorEventArgs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;

using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Misc;

using Telerik.Windows;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions
{
    #region EventArgs classes

    /// <summary>
    /// Wraps one event occurrence for a command. Each typed property probes EventArgs or Sender and
    /// returns null or a default value when the type does not match.
    /// </summary>
    public class MapEventArgs : IMapEventArgs
    {
        public object Sender { get; set; }
        public RoutedEventArgs EventArgs { get; set; }
        /// <summary>
        /// Reads and writes Handled through the most specific known args type:
        /// RoutedHandledEventArgs first, then RadRoutedEventArgs seen as RoutedEventArgs, then the
        /// plain RoutedEventArgs.
        /// </summary>
        public bool Handled
        {
            get
            {
                RoutedHandledEventArgs handledArgs = EventArgs as RoutedHandledEventArgs;
                if (handledArgs != null) return handledArgs.Handled;

                RadRoutedEventArgs radArgs = EventArgs as RadRoutedEventArgs;
                if (radArgs != null) return ((RoutedEventArgs) radArgs).Handled;

                return EventArgs.Handled;
            }
            set
            {
                RoutedHandledEventArgs handledArgs = EventArgs as RoutedHandledEventArgs;
                if (handledArgs != null)
                {
                    handledArgs.Handled = value;
                    return;
                }

                RadRoutedEventArgs radArgs = EventArgs as RadRoutedEventArgs;
                if (radArgs != null)
                {
                    ((RoutedEventArgs) radArgs).Handled = value;
                    return;
                }

                EventArgs.Handled = value;
            }
        }
        public object OriginalSource
        {
            get
            {
                RadRoutedEventArgs radArgs = EventArgs as RadRoutedEventArgs;
                if (radArgs != null) return ((RoutedEventArgs) radArgs).OriginalSource;
                return EventArgs.OriginalSource;
            }
        }
        public object CommandArgument { get; set; }

        /// <summary>
        /// Both tree-view helpers return null unless the original source is a RadTreeViewItem; this
        /// one returns its Item and the next its DataContext.
        /// </summary>
        public object RadTreeViewItemItem
        {
            get
            {
                RadTreeViewItem item = OriginalSource as RadTreeViewItem;
                return item != null ? item.Item : null;
            }
        }

        public object RadTreeViewItemDataContext
        {
            get
            {
                RadTreeViewItem item = OriginalSource as RadTreeViewItem;
                return item != null ? item.DataContext : null;
            }
        }
    }

    public class MapKeyboardEventArgs : MapEventArgs
    {
        /// <summary>
        /// Returns Key.None when the event is not a KeyEventArgs, so commands can test Key without
        /// a type check.
        /// </summary>
        public Key Key
        {
            get
            {
                KeyEventArgs eventArgs = EventArgs as KeyEventArgs;
                return eventArgs != null ? eventArgs.Key : Key.None;
            }
        }
    }

    public class MapMouseEventArgs : MapEventArgs
    {
        /// <summary>
        /// True when the original source is a dependency object with a ListBox or RadListBox among
        /// its parents.
        /// </summary>
        public bool IsSourceListBox
        {
            get
            {
                DependencyObject element = OriginalSource as DependencyObject;
                return (element != null && (element.ParentOfType<ListBox>() != null || element.ParentOfType<RadListBox>() != null));
            }
        }
    }

    public class MapSelectorEventArgs : MapEventArgs
    {
        /// <summary>
        /// Checks the sender as DataControl, then ListBox, then RadListBox; any other sender yields
        /// null.
        /// </summary>
        public IList SelectedItems
        {
            get
            {
                 DataControl dataControl = Sender as DataControl;
                 if (dataControl != null) return dataControl.SelectedItems;

                 ListBox listBox = Sender as ListBox;
                 if (listBox != null) return listBox.SelectedItems;

                 RadListBox radlistBox = Sender as RadListBox;
                 if (radlistBox != null) return radlistBox.SelectedItems;

                 return null;
            }
        }

        /// <summary>
        /// Takes added items from either SelectionChangedEventArgs or SelectionChangeEventArgs and
        /// returns null for any other event.
        /// </summary>
        public IList AddedItems
        {
            get
            {
                 SelectionChangedEventArgs netSelectionChange = EventArgs as SelectionChangedEventArgs;
                if (netSelectionChange != null) return netSelectionChange.AddedItems;

                  SelectionChangeEventArgs selectionChange = EventArgs as SelectionChangeEventArgs;
                 if (selectionChange != null) return selectionChange.AddedItems;

                 return null;
            }
        }

        /// <summary>
        /// Uses the same probing as AddedItems, for removed items.
        /// </summary>
        public IList RemovedItems
        {
            get
            {
                 SelectionChangedEventArgs netSelectionChange = EventArgs as SelectionChangedEventArgs;
                 if (netSelectionChange != null) return netSelectionChange.RemovedItems;

                 SelectionChangeEventArgs selectionChange = EventArgs as SelectionChangeEventArgs;
                 if (selectionChange != null) return selectionChange.RemovedItems;

                return null;
            }
        }

        /// <summary>
        /// DataControl is tested before RadListBox and both before the general Selector, so the
        /// first matching sender type decides the result.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                DataControl dataControl = Sender as DataControl;
                if (dataControl != null) return dataControl.SelectedItem;

                RadListBox radListBox = Sender as RadListBox;
                if (radListBox != null) return radListBox.SelectedItem;

                Selector listBox = Sender as Selector;
                if (listBox != null) return listBox.SelectedItem;

                return null;
            }
        }
    }
#endregion

    /// <summary>
    /// The new() constraint lets Invoke create a fresh wrapper for each event.
    /// </summary>
    public abstract class MapEventToCommandBase<TEventArgsType, TElement> : TriggerAction<TElement>
        where TEventArgsType : IMapEventArgs, new()
        where TElement : DependencyObject
    {
        /// <summary>
        /// The owner is the closed generic type, so each closed form of the base registers its own
        /// Command and CommandParameter properties.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(MapEventToCommandBase<TEventArgsType, TElement>), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(MapEventToCommandBase<TEventArgsType, TElement>), new PropertyMetadata(null));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        /// <summary>
        /// Does nothing without a command. CanExecute receives the bound CommandParameter itself,
        /// while Execute receives the new wrapper, whose CommandArgument holds that same value. The
        /// wrapper's EventArgs is null when the trigger parameter is not a RoutedEventArgs.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (Command == null) return;
            if (Command.CanExecute(CommandParameter))
            {
                Command.Execute(new TEventArgsType {EventArgs = parameter as RoutedEventArgs, 
                                                    Sender = AssociatedObject,
                                                    CommandArgument = GetValue(CommandParameterProperty)

                });
            }
        }
    }
    public class MapEventToCommand : MapEventToCommandBase<MapEventArgs, FrameworkElement>
    {
    }

    public class MapKeyboardEventToCommand : MapEventToCommandBase<MapKeyboardEventArgs, FrameworkElement>
    {
    }

    public class MapMouseEventToCommand : MapEventToCommandBase<MapMouseEventArgs, FrameworkElement>
    {
    }
    public class MapSelectorEventCommand : MapEventToCommandBase<MapEventArgs, FrameworkElement>
    {
        /// <summary>
        /// Events whose original source is null or a Selector always pass. Any other source passes
        /// only if it sits inside a ListBoxItem or is a RadListBox, RadGridView or RadTreeView, or
        /// if the event's Source is a RadListBox.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            RoutedEventArgs routedEventArgs = parameter as RoutedEventArgs;

            bool shouldCommandBeInvoked = true;
            if (routedEventArgs.OriginalSource != null && !(routedEventArgs.OriginalSource is Selector))
            {
                shouldCommandBeInvoked = (routedEventArgs.OriginalSource as DependencyObject).GetVisualAncestor<ListBoxItem>() != null 
                    || routedEventArgs.Source is RadListBox 
                    || routedEventArgs.OriginalSource is RadListBox
                    || routedEventArgs.OriginalSource is RadGridView 
                    || routedEventArgs.OriginalSource is RadTreeView ;
            }

            if (shouldCommandBeInvoked && Command != null)
            {
                MapSelectorEventArgs mapSelectorEventArgs = new MapSelectorEventArgs
                                                            {
                                                                EventArgs = routedEventArgs,
                                                                Sender = AssociatedObject,
                                                                CommandArgument = GetValue(CommandParameterProperty)
                                                            };
                // Here CanExecute receives the same MapSelectorEventArgs that Execute gets, unlike
                // in the base class.
                if (Command.CanExecute(mapSelectorEventArgs)) Command.Execute(mapSelectorEventArgs);
            }
        }
    }
}
