/*
 * Persists the layout of a Telerik RadGridView into the shared IAdminSettings.GridSettings
 * dictionary under the key in SettingsName, and restores it when the grid first loads or when the
 * name changes. On attach it hooks the grid's column, sort, group, filter, resize and
 * row-expansion events, and each of them calls SaveSettings. SaveSettings snapshots the grid
 * through GetSettings and writes the snapshot back only once a restore has finished. Restoring
 * runs LoadSettings() and then LoadSettings(gridSettings, disabled columns), which sets _loaded at
 * the end and so allows saving. Expanded detail rows are reopened one by one as rows load;
 * expanded group rows are tracked in memory only, reapplied after each data load and forgotten
 * when a ClientTreeSelectedEvent arrives.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
   public class RadGridViewSettings : Behavior<Telerik.Windows.Controls.RadGridView>
   {
      /// <summary>
      /// Gate for SaveSettings. It stays false until a restore, or the finding that there is
      /// nothing to restore, completes. Until then the many grid events raised while settings are
      /// being applied cannot overwrite the stored entry with a half-restored layout.
      /// </summary>
      private bool _loaded = false;
      /// <summary>
      /// Cleared only around the programmatic expansion in AssociatedObject_RowLoaded, so that
      /// reopening a stored expanded row does not trigger a save from RowIsExpandedChanged.
      /// </summary>
      private bool _saveOnExpanded = true;
      /// <summary>
      /// Last known expanded state of each group row, keyed by the group's Key; it lives only in
      /// memory and is never written into GridViewSettings.
      /// </summary>
      private readonly Dictionary<object, bool> groupsExpandedState = new Dictionary<object, bool>();

      /// <summary>
      /// Unique names of columns whose stored IsVisible is not reapplied on restore; the default is
      /// an empty list.
      /// </summary>
      public List<string> IgnoreVisibility
      {
         get
         {
            return (List<string>)GetValue(IgnoreVisibilityProperty);
         }
         set
         {
            SetValue(IgnoreVisibilityProperty, value);
         }
      }
      /// <summary>
      /// Key into IAdminSettings.GridSettings. When it is null or empty nothing is restored, and
      /// SaveSettings stores nothing.
      /// </summary>
      public string SettingsName
      {
         get
         {
            return (string)GetValue(SettingsNameProperty);
         }
         set
         {
            SetValue(SettingsNameProperty, value);
         }
      }
      /// <summary>
      /// Group descriptors that are added only when no stored entry exists for SettingsName.
      /// </summary>
      public GroupDescriptorCollection DefaultGroups
      {
         get
         {
            return (GroupDescriptorCollection)GetValue(DefaultGroupsProperty);
         }
         set
         {
            SetValue(DefaultGroupsProperty, value);
         }
      }

      /// <summary>
      /// Changing SettingsName triggers a reload through OnSettingsNamePropertyChanged.
      /// IgnoreVisibility and DefaultGroups have no change callback and are read each time they are
      /// needed.
      /// </summary>
      public static readonly DependencyProperty SettingsNameProperty = DependencyProperty.Register("SettingsName", typeof(string), typeof(RadGridViewSettings), new PropertyMetadata(new PropertyChangedCallback(OnSettingsNamePropertyChanged)));
      public static readonly DependencyProperty IgnoreVisibilityProperty = DependencyProperty.Register("IgnoreVisibility", typeof(List<string>), typeof(RadGridViewSettings), new PropertyMetadata(new List<string>()));
      public static readonly DependencyProperty DefaultGroupsProperty = DependencyProperty.Register("DefaultGroups", typeof(GroupDescriptorCollection), typeof(RadGridViewSettings));

      /// <summary>
      /// Reacts only when a previous non-null name is replaced; the first assignment, whose old
      /// value is null, is left to OnLoaded for the initial restore. Resetting _loaded first is
      /// required because LoadSettings() does nothing once _loaded is true.
      /// </summary>
      public static void OnSettingsNamePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
      {
         var behavior = dependencyObject as RadGridViewSettings;
         if (e.OldValue != null && e.OldValue != e.NewValue)
         {
            behavior._loaded = false;
            behavior.LoadSettings();
         }
      }

      /// <summary>
      /// Every subscription made here is mirrored in OnDetaching. The per-column PropertyChanged
      /// handlers are added later, in OnLoaded, rather than here.
      /// </summary>
      protected override void OnAttached()
      {
         base.OnAttached();
         AssociatedObject.Loaded += OnLoaded;
         // register events
         AssociatedObject.ColumnDisplayIndexChanged += AssociatedObject_ColumnDisplayIndexChanged;
         AssociatedObject.ColumnReordered += AssociatedObject_ColumnReordered;
         AssociatedObject.ColumnWidthChanged += AssociatedObject_ColumnWidthChanged;
         AssociatedObject.Filtered += AssociatedObject_Filtered;
         AssociatedObject.Grouped += AssociatedObject_Grouped;
         AssociatedObject.RowResized += AssociatedObject_RowResized;
         AssociatedObject.Sorted += AssociatedObject_Sorted;
         AssociatedObject.RowLoaded += AssociatedObject_RowLoaded;
         AssociatedObject.RowIsExpandedChanged += AssociatedObject_RowIsExpandedChanged;
         AssociatedObject.GroupRowIsExpandedChanged += AssociatedObject_GroupRowIsExpandedChanged;
         AssociatedObject.DataLoaded += AssociatedObject_DataLoaded;
         // Through this messenger subscription, every remembered group expansion state is dropped
         // whenever a ClientTreeSelectedEvent is published.
         CompositionResolver.Instance.Resolve<IMessenger>().Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
      }

      /// <summary>
      /// With the dictionary empty, the next DataLoaded re-expands no groups.
      /// </summary>
      public void OnClientTreeSelected(ClientTreeSelectedEvent e)
      {
         groupsExpandedState.Clear();
      }

      /// <summary>
      /// Re-expands every group whose remembered state is true and which exists in the reloaded
      /// data, matching groups by Equals on their Key. Example: the user expanded the group with
      /// key "A", so groupsExpandedState["A"] is true; after new data arrives, the group whose Key
      /// equals "A" is found and expanded again.
      /// </summary>
      private void AssociatedObject_DataLoaded(object sender, EventArgs e)
      {
         if (AssociatedObject.Items.Groups != null)
         {
            foreach (var key in groupsExpandedState.Keys)
            {
               if (groupsExpandedState[key])
               {
                  var group = AssociatedObject.Items.Groups.Find(g => g is IGroup && Equals((g as IGroup).Key, key));
                  if (group != null && group is IGroup iGroup)
                  {
                     // The expansion is queued on the dispatcher instead of done inline, so it
                     // runs after this DataLoaded handler has returned.
                     this.Dispatcher.BeginInvoke(new Action(() =>
                     {
                        AssociatedObject.ExpandGroup(iGroup);
                     }));
                  }
               }
            }
         }
      }

      /// <summary>
      /// Records collapsing (false) as well as expanding (true), but only true entries are acted on
      /// in AssociatedObject_DataLoaded. Groups with a null Key are not tracked, since a Dictionary
      /// cannot hold a null key.
      /// </summary>
      private void AssociatedObject_GroupRowIsExpandedChanged(object sender, GroupRowEventArgs e)
      {
         var group = e.Row.Group;
         if (group != null && group.Key != null)
         {
            groupsExpandedState[group.Key] = e.Row.IsExpanded;
         }
      }

      /// <summary>
      /// Undoes the subscriptions from OnAttached and the per-column handlers from OnLoaded.
      /// OnLoaded's own handler is removed here too, which covers a grid that never raised Loaded.
      /// </summary>
      protected override void OnDetaching()
      {
         base.OnDetaching();
         AssociatedObject.Loaded -= OnLoaded;
         // unregister events
         AssociatedObject.ColumnDisplayIndexChanged -= AssociatedObject_ColumnDisplayIndexChanged;
         AssociatedObject.ColumnReordered -= AssociatedObject_ColumnReordered;
         AssociatedObject.ColumnWidthChanged -= AssociatedObject_ColumnWidthChanged;
         AssociatedObject.Filtered -= AssociatedObject_Filtered;
         AssociatedObject.Grouped -= AssociatedObject_Grouped;
         AssociatedObject.RowResized -= AssociatedObject_RowResized;
         AssociatedObject.Sorted -= AssociatedObject_Sorted;
         AssociatedObject.RowIsExpandedChanged -= AssociatedObject_RowIsExpandedChanged;
         AssociatedObject.GroupRowIsExpandedChanged -= AssociatedObject_GroupRowIsExpandedChanged;
         AssociatedObject.DataLoaded -= AssociatedObject_DataLoaded;
         AssociatedObject.RowLoaded -= AssociatedObject_RowLoaded;
         CompositionResolver.Instance.Resolve<IMessenger>().Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);

         foreach (var item in AssociatedObject.Columns)
         {
            item.PropertyChanged -= Column_PropertyChanged;
         }
      }

      /// <summary>
      /// Detail-row expansion is part of the snapshot's ExpandedRows, so each expand or collapse by
      /// the user saves. The exception is while AssociatedObject_RowLoaded is reopening a stored
      /// row.
      /// </summary>
      private void AssociatedObject_RowIsExpandedChanged(object sender, RowEventArgs e)
      {
         if (_saveOnExpanded)
         {
            SaveSettings();
         }
      }

      /// <summary>
      /// Only IsVisible changes on a column trigger a save, and only after the first restore has
      /// set _loaded; width and order changes arrive through the grid's own events instead.
      /// </summary>
      private void Column_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (_loaded)
         {
            if (e.PropertyName == "IsVisible")
            {
               SaveSettings();
            }
         }
      }

      /// <summary>
      /// Sorting, row resizing, grouping, filtering, and column width and order changes each save
      /// the whole snapshot; SaveSettings ignores them until _loaded is true.
      /// </summary>
      private void AssociatedObject_Sorted(object sender, GridViewSortedEventArgs e)
      {
         SaveSettings();
      }

      private void AssociatedObject_RowResized(object sender, RowResizedEventArgs e)
      {
         SaveSettings();
      }

      private void AssociatedObject_Grouped(object sender, GridViewGroupedEventArgs e)
      {
         SaveSettings();
      }

      private void AssociatedObject_Filtered(object sender, GridViewFilteredEventArgs e)
      {
         SaveSettings();
      }

      private void AssociatedObject_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
      {
         SaveSettings();
      }

      private void AssociatedObject_ColumnReordered(object sender, GridViewColumnEventArgs e)
      {
         SaveSettings();
      }

      private void AssociatedObject_ColumnDisplayIndexChanged(object sender, GridViewColumnEventArgs e)
      {
         SaveSettings();
      }

      /// <summary>
      /// Runs for each row the grid realizes and reopens the row if its data item's UniqueID is in
      /// this grid's stored ExpandedRows. Rows whose item does not implement IUniqueID are left
      /// alone, as is every row when no stored entry exists.
      /// </summary>
      private void AssociatedObject_RowLoaded(object sender, RowLoadedEventArgs e)
      {
         var settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
         if (string.IsNullOrEmpty(SettingsName) || settings.GridSettings == null ||
             !settings.GridSettings.ContainsKey(SettingsName))
            return;
         var gridSettings = settings.GridSettings[SettingsName];
         IUniqueID gridRowItem = null;
         if (gridSettings.ExpandedRows != null && e.DataElement is IUniqueID gridRowItemTemp)
         {
            gridRowItem = gridRowItemTemp;
            if (gridSettings.ExpandedRows.Contains(gridRowItem.UniqueID))
            {
               // The matching GridViewRow is looked up among the grid's visual children by
               // UniqueID; if none is found, nothing is expanded.
               GridViewRow gridRow = AssociatedObject.ChildrenOfType<GridViewRow>().ToList().Find(row =>
                  row.Item is IUniqueID &&
                  (row.Item as IUniqueID)?.UniqueID == gridRowItem.UniqueID);
               if (gridRow != null)
               {
                  // Suppressing the save keeps the stored ExpandedRows intact. GetSettings sees
                  // only rows realized at that moment, so saving partway through loading could
                  // store a shorter list than the one being restored.
                  _saveOnExpanded = false;
                  gridRow.IsExpanded = true;
                  _saveOnExpanded = true;
               }
            }
         }
      }

      /// <summary>
      /// Runs once. It hooks IsVisible tracking on every current column, performs the initial
      /// restore, then unsubscribes itself so later Loaded events do not restore again.
      /// </summary>
      private void OnLoaded(object sender, EventArgs e)
      {
         foreach (var item in AssociatedObject.Columns)
         {
            item.PropertyChanged += Column_PropertyChanged;
         }
         LoadSettings();
         AssociatedObject.Loaded -= OnLoaded;
      }

      /// <summary>
      /// Adds only those default descriptors not already contained in the grid, so repeated
      /// application does not duplicate them. Notifications are suspended so the whole batch is
      /// announced at once rather than per descriptor.
      /// </summary>
      private void ApplyDefaultGrouping()
      {
         AssociatedObject.GroupDescriptors.SuspendNotifications();
         AssociatedObject.GroupDescriptors.AddRange(DefaultGroups.Where(g => !AssociatedObject.GroupDescriptors.Contains(g)).ToList());
         AssociatedObject.GroupDescriptors.ResumeNotifications();
      }

      /// <summary>
      /// Restores the stored entry for SettingsName once per _loaded cycle. Repeated calls do
      /// nothing until a SettingsName change resets _loaded.
      /// </summary>
      public void LoadSettings()
      {
         if (!_loaded)
         {
            var settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
            var adminServiceSettings = CompositionResolver.Instance.Resolve<IAdminServiceSettings>();
            // With no name, no dictionary or no entry there is nothing to restore, so saving is
            // enabled at once and DefaultGroups, if set, become the starting grouping.
            if (string.IsNullOrEmpty(SettingsName) || settings.GridSettings == null ||
                !settings.GridSettings.ContainsKey(SettingsName))
            {
               _loaded = true;
               if (DefaultGroups != null)
               {
                  ApplyDefaultGrouping();
               }
               return;
            }

            // If any entry in adminServiceSettings.Server has ShowLastActiveUser off, the
            // LastActiveUser column keeps its current visibility instead of the stored one. An
            // empty server collection disables nothing.
            var columnsDisabledByServer = new List<string>();
            if (adminServiceSettings.Server.Any(x => !x.Value.ShowLastActiveUser))
            {
               columnsDisabledByServer.Add("LastActiveUser");
            }

            LoadSettings(settings.GridSettings[SettingsName], columnsDisabledByServer);
         }
      }

      /// <summary>
      /// Applies a stored snapshot in a fixed order: frozen columns, per-column layout, sorting,
      /// column grouping, member grouping, filters, and finally _loaded. When it is reached from
      /// LoadSettings(), _loaded is still false, so grid events raised along the way do not save.
      /// </summary>
      public void LoadSettings(GridViewSettings gridSettings, List<string> columnsDisabledByServer)
      {
         var grid = AssociatedObject;
         grid.FrozenColumnCount = gridSettings.FrozenColumnCount;
         GridViewDataColumn column = null;
         if (gridSettings.ColumnSettings != null)
         {
            foreach (var temp in gridSettings.ColumnSettings)
            {
               // Each column is restored inside its own try block, so an exception skips only the
               // remaining steps for that column and the loop moves on.
               try
               {
                  column = grid.Columns.OfType<GridViewDataColumn>().FirstOrDefault(item => item.UniqueName == temp.UniqueName);
                  if (column == null)
                     continue;
                  // A stored index that is negative, or at or beyond the current column count, leaves
                  // the column where it is.
                  if (grid.Columns.Count > temp.DisplayIndex && temp.DisplayIndex >= 0)
                     column.DisplayIndex = temp.DisplayIndex;
                  // Auto-width columns are restored as Auto rather than with the pixel width saved
                  // alongside them.
                  if (temp.IsAutoWidth)
                  {
                     column.Width = GridViewLength.Auto;
                  }
                  else
                  {
                     column.Width = new GridViewLength(temp.Width);
                  }

                  // Visibility is restored only when the column is not disabled by the server, not
                  // listed in IgnoreVisibility and not locked via GridViewHeaderMenu.GetIsLocked;
                  // otherwise it keeps its current visibility.
                  if (columnsDisabledByServer == null || !columnsDisabledByServer.Contains(column.UniqueName))
                  {
                     if (!IgnoreVisibility.Contains(column.UniqueName) && !GridViewHeaderMenu.GetIsLocked(column))
                     {
                        column.IsVisible = temp.IsVisible;
                     }
                  }
               }
               catch (Exception)
               {
                  // ignored
               }
            }
         }

         if (gridSettings.SortSettings != null)
         {
            // DeferRefresh batches the clear and all the additions into one refresh when the using
            // block ends. Stored sort entries whose column no longer exists are dropped.
            using (grid.DeferRefresh())
            {
               grid.SortDescriptors.Clear();
               foreach (var temp in gridSettings.SortSettings)
               {
                  var columnToSort = grid.Columns.OfType<GridViewColumn>().FirstOrDefault(item => item.UniqueName == temp.UniqueName);
                  if (columnToSort != null)
                  {
                     // The stored int is cast straight to ListSortDirection, where 0 is Ascending
                     // and 1 is Descending, mirroring the int cast in GetSettings.
                     grid.SortDescriptors.Add(new ColumnSortDescriptor { Column = columnToSort, SortDirection = (ListSortDirection)temp.SortDirection });
                  }
               }
            }
         }

         if (gridSettings.ColumnGroupSettings != null)
         {
            using (grid.DeferRefresh())
            {
               // Clears every existing group descriptor, then adds the stored column-based groups
               // in their stored order.
               grid.GroupDescriptors.Clear();
               foreach (var temp in gridSettings.ColumnGroupSettings)
               {
                  var columnToSort = grid.Columns.OfType<GridViewColumn>().FirstOrDefault(item => item.UniqueName == temp.UniqueName);
                  if (columnToSort != null)
                  {
                     grid.GroupDescriptors.Add(new ColumnGroupDescriptor { Column = columnToSort, SortDirection = temp.SortDirection != null ? (ListSortDirection?)temp.SortDirection : null });
                  }
               }
            }
         }

         // Member-based groups are appended without clearing, so they follow the column-based
         // groups added just above; a null stored direction becomes a null SortDirection.
         if (gridSettings.GroupSettings != null)
         {
            using (grid.DeferRefresh())
            {
               foreach (var temp in gridSettings.GroupSettings)
               {
                  grid.GroupDescriptors.Add(new GroupDescriptor { Member = temp.Member, SortDirection = temp.SortDirection != null ? (ListSortDirection?)temp.SortDirection : null });
               }
            }
         }

         // Filter notifications stay suspended for the whole pass. Every currently active column
         // filter is cleared first, so that afterwards only the stored filters are applied.
         if (gridSettings.FilterSettings != null)
         {
            grid.FilterDescriptors.SuspendNotifications();
            foreach (var item in grid.Columns)
            {
               if (item.ColumnFilterDescriptor.IsActive)
               {
                  item.ClearFilters();
               }
            }

            // Entries for columns that no longer exist are skipped. The logical operator is set
            // even when neither Filter1 nor Filter2 was stored.
            foreach (var setting in gridSettings.FilterSettings)
            {
               var filterColumn = grid.Columns.OfType<GridViewDataColumn>().FirstOrDefault(c => c.UniqueName == setting.ColumnUniqueName);
               if (filterColumn != null)
               {
                  var columnFilterDescriptor = filterColumn.ColumnFilterDescriptor;
                  columnFilterDescriptor.FieldFilter.LogicalOperator = setting.LogicalOperator;
                  if (setting.Filter1 != null)
                  {
                     columnFilterDescriptor.FieldFilter.Filter1.Operator = (FilterOperator)setting.Filter1.Operator;
                     // A stored date takes precedence; otherwise ValueString is used as it stands.
                     columnFilterDescriptor.FieldFilter.Filter1.Value = setting.Filter1.ValueDate.HasValue ? (object)setting.Filter1.ValueDate.Value : setting.Filter1.ValueString;
                     columnFilterDescriptor.FieldFilter.Filter1.IsCaseSensitive = setting.Filter1.IsCaseSensitive;
                  }

                  if (setting.Filter2 != null)
                  {
                     columnFilterDescriptor.FieldFilter.Filter2.Operator = (FilterOperator)setting.Filter2.Operator;
                     columnFilterDescriptor.FieldFilter.Filter2.Value = setting.Filter2.ValueDate.HasValue ? (object)setting.Filter2.ValueDate.Value : setting.Filter2.ValueString;
                     columnFilterDescriptor.FieldFilter.Filter2.IsCaseSensitive = setting.Filter2.IsCaseSensitive;
                  }

                  foreach (var value in setting.SelectedDistinctValues)
                  {
                     columnFilterDescriptor.DistinctFilter.AddDistinctValue(value);
                  }
               }
            }
            grid.FilterDescriptors.ResumeNotifications();
         }

         // From here on, grid events persist the layout through SaveSettings.
         _loaded = true;
      }

      /// <summary>
      /// Builds a new snapshot of the grid's current layout, in the same shape that LoadSettings
      /// reads. Only GridViewDataColumn columns contribute column settings, and sort entries are
      /// taken only from ColumnSortDescriptor instances.
      /// </summary>
      private GridViewSettings GetSettings()
      {
         var result = new GridViewSettings();
         var grid = AssociatedObject;
         result.FrozenColumnCount = grid.FrozenColumnCount;
         if (grid.Columns != null)
         {
            result.ColumnSettings = new List<GridViewSettings.Column>();
            foreach (var column in grid.Columns.OfType<GridViewDataColumn>())
            {
               // Width records ActualWidth, the rendered width, while IsAutoWidth records whether
               // the declared width is Auto; on restore the flag wins. Example: an Auto column
               // rendered at 120 saves Width 120 with IsAutoWidth true and comes back as Auto.
               result.ColumnSettings.Add(new GridViewSettings.Column
               {
                  UniqueName = column.UniqueName,
                  Width = column.ActualWidth,
                  DisplayIndex = column.DisplayIndex,
                  IsVisible = column.IsVisible,
                  IsAutoWidth = column.Width.IsAuto
               });
            }
         }
         if (grid.SortDescriptors != null)
         {
            result.SortSettings = new List<GridViewSettings.Sort>();
            var sortDescriptors = grid.SortDescriptors.OfType<ColumnSortDescriptor>();
            foreach (var sortDescriptor in sortDescriptors)
            {
               result.SortSettings.Add(new GridViewSettings.Sort { UniqueName = sortDescriptor.Column.UniqueName, SortDirection = (int)sortDescriptor.SortDirection });
            }
         }
         // Expanded rows are gathered from the GridViewRow elements in the visual tree at this
         // moment, so rows not realized now are not included; items without IUniqueID are skipped.
         var hierarchyRows = grid.ChildrenOfType<GridViewRow>();
         result.ExpandedRows = hierarchyRows.Where(row => row.IsExpanded && row.Item is IUniqueID).Select(row => (row.Item as IUniqueID)?.UniqueID).ToList();
         // Column-based and member-based group descriptors go into two separate lists.
         // LoadSettings restores the column-based list first and appends the member-based list
         // after it.
         if (grid.GroupDescriptors != null)
         {
            result.ColumnGroupSettings = new List<GridViewSettings.ColumnGroup>();
            var groupDescriptors = grid.GroupDescriptors.OfType<ColumnGroupDescriptor>();
            foreach (var groupDescriptor in groupDescriptors)
            {
               result.ColumnGroupSettings.Add(new GridViewSettings.ColumnGroup { UniqueName = groupDescriptor.Column.UniqueName, SortDirection = groupDescriptor.SortDirection != null ? (int?)groupDescriptor.SortDirection : null });
            }
            result.GroupSettings = new List<GridViewSettings.Group>();
            var groups = grid.GroupDescriptors.OfType<GroupDescriptor>();
            foreach (var group in groups)
            {
               result.GroupSettings.Add(new GridViewSettings.Group { Member = group.Member, SortDirection = group.SortDirection != null ? (int?)group.SortDirection : null });
            }
         }
         if (grid.FilterDescriptors != null)
         {
            result.FilterSettings = new List<FilterSetting>();
            // Only columns whose filter descriptor is active are written, one FilterSetting per
            // column.
            var columns = grid.Columns.OfType<GridViewDataColumn>().Where(column => column.ColumnFilterDescriptor.IsActive).ToList();
            foreach (var column in columns)
            {
               var fs = new FilterSetting();
               fs.ColumnUniqueName = column.UniqueName;
               // The logical operator is recorded only when Filter1 is active. A value equal to
               // UnsetValue leaves both ValueDate and ValueString unset; a DateTime goes to
               // ValueDate, and any other value is stored through an "as string" cast.
               if (column.ColumnFilterDescriptor.FieldFilter.Filter1.IsActive)
               {
                  fs.LogicalOperator = column.ColumnFilterDescriptor.FieldFilter.LogicalOperator;
                  fs.Filter1 = new FilterDescriptorProxy();
                  fs.Filter1.Operator = (int)column.ColumnFilterDescriptor.FieldFilter.Filter1.Operator;
                  if (column.ColumnFilterDescriptor.FieldFilter.Filter1.Value != OperatorValueFilterDescriptorBase.UnsetValue)
                  {
                     if (column.ColumnFilterDescriptor.FieldFilter.Filter1.Value is DateTime)
                     {
                        fs.Filter1.ValueDate = (DateTime)column.ColumnFilterDescriptor.FieldFilter.Filter1.Value;
                     }
                     else
                     {
                        fs.Filter1.ValueString = column.ColumnFilterDescriptor.FieldFilter.Filter1.Value as string;
                     }
                  }
                  fs.Filter1.IsCaseSensitive = column.ColumnFilterDescriptor.FieldFilter.Filter1.IsCaseSensitive;
               }

               // Filter2 follows the same rules as Filter1, except that it never records the
               // logical operator.
               if (column.ColumnFilterDescriptor.FieldFilter.Filter2.IsActive)
               {
                  fs.Filter2 = new FilterDescriptorProxy();
                  fs.Filter2.Operator = (int)column.ColumnFilterDescriptor.FieldFilter.Filter2.Operator;
                  if (column.ColumnFilterDescriptor.FieldFilter.Filter2.Value != OperatorValueFilterDescriptorBase.UnsetValue)
                  {
                     if (column.ColumnFilterDescriptor.FieldFilter.Filter2.Value is DateTime)
                     {
                        fs.Filter2.ValueDate = (DateTime)column.ColumnFilterDescriptor.FieldFilter.Filter2.Value;
                     }
                     else
                     {
                        fs.Filter2.ValueString = column.ColumnFilterDescriptor.FieldFilter.Filter2.Value as string;
                     }
                  }
                  fs.Filter2.IsCaseSensitive = column.ColumnFilterDescriptor.FieldFilter.Filter2.IsCaseSensitive;
               }
               // Copies every selected distinct value of the column's filter, in the filter's own
               // order.
               foreach (var item in column.ColumnFilterDescriptor.DistinctFilter.DistinctValues)
               {
                  fs.SelectedDistinctValues.Add(item);
               }
               result.FilterSettings.Add(fs);
            }
         }
         return result;
      }

      /// <summary>
      /// Does nothing before the first restore completes. Otherwise it makes sure GridSettings
      /// exists and snapshots the grid. It replaces the entry for SettingsName only when that entry
      /// is missing or Equals reports a difference, so an unchanged layout leaves the stored object
      /// in place; with an empty name the snapshot is discarded.
      /// </summary>
      public void SaveSettings()
      {
         if (!_loaded)
            return;
         var settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
         if (settings.GridSettings == null)
         {
            settings.GridSettings = new Dictionary<string, GridViewSettings>();
         }
         var currentSettings = GetSettings();
         if (!string.IsNullOrEmpty(SettingsName))
         {
            if (!settings.GridSettings.ContainsKey(SettingsName) || !currentSettings.Equals(settings.GridSettings[SettingsName]))
               settings.GridSettings[SettingsName] = currentSettings;
         }
      }
   }
}
