/*
 * A grid column with a localized tenant-name header whose visibility is decided each time
 * CurrentTreeItem changes. The constructor resolves the admin settings, turns off field filters
 * and sizes the column to its header. In the "Server" module the column is hidden and locked.
 * Unless the static IsTenantVisible flag is already set, visibility is then recomputed: the column
 * shows for a master admin, or in super-user mode when the current tree item has several tenants.
 */
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    ///     Interaction logic for TenantGridViewDataColumn.xaml
    /// </summary>
    public sealed partial class TenantGridViewDataColumn
    {
        public static readonly DependencyProperty CurrentTreeItemProperty =
            DependencyProperty.Register(
                nameof(CurrentTreeItem),
                typeof(ClientTreeSelectEventParam),
                typeof(TenantGridViewDataColumn),
                new PropertyMetadata(null, (column, _) =>
                {
                    if (column is TenantGridViewDataColumn tenantColumn)
                        tenantColumn.SetColumnVisibility();
                })
            );
        /// <summary>
        /// This field is static and so shared by every instance. Once any column sets it to true,
        /// later visibility checks on all columns return before recomputing.
        /// </summary>
        public static bool IsTenantVisible;
        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get => (ClientTreeSelectEventParam)GetValue(CurrentTreeItemProperty);
            set => SetValue(CurrentTreeItemProperty, value);
        }

        private readonly IAdminSettings _settings;
        public TenantGridViewDataColumn()
        {
            InitializeComponent();
            Header = ResHelper<Res>.Get("Common.TenantName");
            _settings = CompositionResolver.Instance
                .Resolve<IAdminSettings>();
            ShowFieldFilters = false;
            Width = GridViewLength.SizeToHeader;
        }

        private void SetColumnVisibility()
        {
            if (_settings.LastModule == "Server")
            {
                IsVisible = false;
                SetValue(GridViewHeaderMenu.IsLockedProperty, true);
            }
            if (IsTenantVisible) return;
            // && binds tighter than ||, so a master admin alone is enough. Otherwise the column
            // needs super-user mode and HasMultipleTenants true, and a null CurrentTreeItem counts
            // as false.
            var isTenantVisible = _settings.IsMasterAdmin || _settings.IsSuperUserMode && CurrentTreeItem?.HasMultipleTenants == true;
            IsTenantVisible = isTenantVisible;
            IsVisible = isTenantVisible;
            SetValue(GridViewHeaderMenu.IsLockedProperty, !isTenantVisible);
        }
    }
}
