/*
 * Attaches to a RadGridView and, once the grid has loaded, adds a context menu to its header row
 * and wires the group panel's filter-clearing button. The menu's column chooser opens a dialog
 * model listing the grid's string-headed columns that are not locked by the IsLocked attached
 * property and, when UsedColumns is set, are named in it. On OK, the chosen visibility is applied
 * back by header text. The button is shown only while the grid has filter descriptors, kept
 * current by the Filtered and FilterDescriptors change handlers, and OnDetaching removes only the
 * handlers that InitializeButton added.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Collections.Specialized;
using System.Windows.Interactivity;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using System.Collections.Generic;
using System;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public class GridViewHeaderMenu : Behavior<RadGridView>
    {
        /// <summary>
        /// Attached to columns: a column with this set to true is left out of the column chooser,
        /// so its visibility can't be changed there.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.RegisterAttached("IsLocked", typeof(bool), typeof(GridViewHeaderMenu),
                new PropertyMetadata(false));

        /// <summary>
        /// Executed with a null parameter after the chooser is committed, but only when at least
        /// one column went from hidden to visible.
        /// </summary>
        public static readonly DependencyProperty RefreshCommandProperty =
            DependencyProperty.Register("RefreshCommand", typeof(ICommand), typeof(GridViewHeaderMenu),
                new PropertyMetadata(null));

        /// <summary>
        /// Optional list of column names for the chooser; null offers every non-locked column with
        /// a string header. A column matches by UniqueName, or by Name when UniqueName is null.
        /// </summary>
        public static readonly DependencyProperty UsedColumnsProperty =
            DependencyProperty.Register("UsedColumns", typeof(ObservableCollection<string>), typeof(GridViewHeaderMenu),
                new PropertyMetadata(null));

        /// <summary>
        /// Set only when the group panel is visible and holds a DeleteFiltersButton; the filter
        /// handlers below use it and are subscribed only when it was found.
        /// </summary>
        private RadButton _button;

        public static void SetIsLocked(DependencyObject dp, bool value)
        {
            dp.SetValue(IsLockedProperty, value);
        }

        public static bool GetIsLocked(DependencyObject dp)
        {
            return (bool) dp.GetValue(IsLockedProperty);
        }

        public ICommand RefreshCommand
        {
            get => (ICommand) GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public ObservableCollection<string> UsedColumns
        {
            get => (ObservableCollection<string>) GetValue(UsedColumnsProperty);
            set => SetValue(UsedColumnsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Setup waits for Loaded because the header row and group panel are looked up in the
            // grid's visual tree.
            AssociatedObject.Loaded += OnLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= OnLoaded;
            // Filter handlers were added only when the button was found, so they are removed under
            // the same condition.
            if (_button != null)
            {
                AssociatedObject.Filtered -=AssociatedObject_Filtered;
                AssociatedObject.FilterDescriptors.CollectionChanged -= FilterDescriptors_CollectionChanged;
                _button.Click -= _button_Click;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var row = AssociatedObject.ChildrenOfType<GridViewHeaderRow>().FirstOrDefault();
            if (row != null)
            {
                InitializeMenus(row);
            }

            var panel = AssociatedObject.ChildrenOfType<GridViewGroupPanel>().FirstOrDefault();
            // The clear-filters button is wired only if the group panel is currently visible.
            if (panel != null && panel.Visibility == Visibility.Visible) InitializeButton(panel);
        }

        private void InitializeMenus(GridViewHeaderRow row)
        {
            var menu = new RadContextMenu();
            // Copies the grid's Telerik theme onto the menu so both share the same look.
            StyleManager.SetTheme(menu, StyleManager.GetTheme(AssociatedObject));

            // This item is added only while the group panel is hidden; with the panel visible,
            // InitializeButton offers clearing through the panel's button, if it exists.
            if (AssociatedObject.IsFilteringAllowed && !AssociatedObject.ShowGroupPanel)
                menu.Items.Add(new RadMenuItem
                {
                    Header = ResHelper<Res>.Get("Common.RemoveAllFilters"),
                    Command = new DelegateCommand(o =>
                    {
                        AssociatedObject.FilterDescriptors.Clear();
                    })
                });
            menu.Items.Add(new RadMenuItem
            {
                Header = ResHelper<Res>.Get("Common.SelectColumns"),
                Command = new DelegateCommand(o =>
                {
                    // The dialog service is resolved each time the item is clicked, not when the
                    // menu is built.
                    var svc = CompositionResolver.Instance.Resolve<IUIVisualizerService>();
                    // Init fills the dialog with (header, visible) pairs for the columns that pass
                    // the IsLocked and UsedColumns checks, and Click reads the edited pairs back.
                    svc.ShowDialogModel<IChooseColumnDialogViewModel>(this,
                        new DialogOptions
                        {
                            IsGlobalScrollViewerEnabled = false, AllowResize = true,
                            Title = ResHelper<Res>.Get("Common.SelectColumns"),
                            Buttons = new[] {DialogButton.Ok, DialogButton.Cancel}, Click = (m, b) =>
                            {
                                // Changes are applied only for a commit button; the callback
                                // returns true for every button.
                                if (b.IsCommit())
                                {
                                    var refresh = false;
                                    foreach (var column in AssociatedObject.Columns)
                                    {
                                        // Columns are matched to dialog items by header text, so
                                        // only columns with a non-empty string header can change,
                                        // and with duplicate headers each such column takes the
                                        // first matching item.
                                        if (!string.IsNullOrEmpty(column.Header as string))
                                        {
                                            var col = (m as ChooseColumnDialogViewModel).Items.Find(c =>
                                                c.Key == column.Header as string);
                                            // Example: a visible column headed Size with the item
                                            // (Size, false) has its filters cleared and is hidden,
                                            // leaving refresh false; the item (Size, true) for a
                                            // hidden column sets Auto width, shows it and sets
                                            // refresh to true.
                                            if (col != null && column.IsVisible != col.Value)
                                            {
                                                if (col.Value)
                                                {
                                                    refresh = true;
                                                    column.Width = GridViewLength.Auto;
                                                }
                                                else
                                                {
                                                    // Hiding a column clears its filters, so it no
                                                    // longer restricts rows while its header isn't
                                                    // shown.
                                                    column.ClearFilters();
                                                }

                                                column.IsVisible = col.Value;
                                            }
                                        }

                                    }

                                    if (RefreshCommand != null && refresh) RefreshCommand.Execute(null);
                                }

                                return true;
                            }, Init = m =>
                            {
                                (m as ChooseColumnDialogViewModel)?.Init(AssociatedObject.Columns.Cast<GridViewColumn>()
                                    .Where(c => (bool) c.GetValue(IsLockedProperty) == false)
                                    .Where(c => (UsedColumns == null || UsedColumns.Contains(c.UniqueName)  || (c.UniqueName == null && UsedColumns.Contains(c.Name))) && 
                                                string.IsNullOrEmpty(c.Header as string) == false)
                                    .Select(column => new ItemPair<string, bool>(column.Header as string, column.IsVisible))
                                    .ToList());
                            }
                        });
                })
            });
            // The menu is attached to the header row only, so it opens when a column header is
            // right-clicked.
            RadContextMenu.SetContextMenu(row, menu);
        }

        private void InitializeButton(GridViewGroupPanel panel)
        {
            // Looks the button up by name inside the panel; if it isn't there, nothing is wired
            // and _button stays null.
            _button = panel.FindVisualChildByName<RadButton>("DeleteFiltersButton");
            if (_button != null)
            {
                AssociatedObject.Filtered +=AssociatedObject_Filtered;

                AssociatedObject.FilterDescriptors.CollectionChanged += FilterDescriptors_CollectionChanged;
                // The initial visibility reflects filters already present when the grid loaded.
                _button.Visibility = AssociatedObject.FilterDescriptors.Any() ? Visibility.Visible : Visibility.Collapsed;
                _button.Click += _button_Click;
            }
        }

        private void FilterDescriptors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _button.Visibility = AssociatedObject.FilterDescriptors.Any() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void _button_Click(object sender, RoutedEventArgs e)
        {
            // The old descriptors are copied before clearing so that the Filtered event raised
            // afterwards can report them.
            var oldFilterDescriptors = AssociatedObject.FilterDescriptors.ToList();
            // Suspending notifications keeps ClearFilters on each column and the Clear below from
            // raising a change notification for each removal while this runs.
            AssociatedObject.FilterDescriptors.SuspendNotifications();
            foreach (var column in AssociatedObject.Columns)
            {
                column.ClearFilters();
            }

            AssociatedObject.FilterDescriptors.Clear();
            AssociatedObject.FilterDescriptors.ResumeNotifications();
            // Filtered is raised by hand, with an empty new list and the saved old list, so
            // Filtered listeners, including AssociatedObject_Filtered, see the whole clear as one
            // filter change.
            AssociatedObject.RaiseEvent(new GridViewFilteredEventArgs( new List<IFilterDescriptor>(), oldFilterDescriptors));
            _button.Visibility = Visibility.Hidden;
        }

        private void AssociatedObject_Filtered(object sender, GridViewFilteredEventArgs e)
        {
            _button.Visibility = AssociatedObject.FilterDescriptors.Any() ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
