/*
 * Holds the bindable surface of the clients overview grid: page size, column visibility flags,
 * command slots, a context menu, and settings that apply to every client in the current selection.
 * A page size change resets paging to the first page, reloads and stores the new size in the
 * settings. The selection-wide properties read and write each item in _selectedItems, and the two
 * auto-update flags also update matching checked tags on CurrentMenu. Attach subscribes to module
 * select requests and publishes CurrentMenu before the base attach, and Dettach removes the
 * subscription after the base detach.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Telerik.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
    public sealed partial class OverviewViewModel : PagingGridViewModel<ClientItemViewModel>, IOverviewViewModel, IAttachable
    {
        public override int PageSize
        {
            // 1000 is passed to GetValue as the fallback page size.
            get { return GetValue( "PageSize", 1000 ); }
            set
            {
                // The block runs only when SetValue returns true, so assigning the same size again
                // causes no reload.
                if ( SetValue( "PageSize", value ) )
                {
                    // The page index is reset before the refresh so the reload asks for page one;
                    // an index valid for the old size may be past the end under the new size.
                    PageIndex = 1;
                    OnRefresh( null );
                    // The size is written to the settings only after the grid has been reloaded
                    // with it.
                    _settings.ClientsOverviewPageSize = value;
                }
            }
        }


        #region used column lists
        /// <summary>
        /// The extra true argument is passed only for LastAccess, ProgramDataState,
        /// IsRebootRequired and SysSecVersion; its effect is decided inside IsColumnVisible.
        /// </summary>
        public bool SecondaryWinsVisible => IsColumnVisible<ClientItemViewModel>( x => x.SecondaryWins );
        public bool IPv6Visible => IsColumnVisible<ClientItemViewModel>( x => x.IPv6 );
        public bool DomainVisible => IsColumnVisible<ClientItemViewModel>( x => x.Domain );
        public bool LastAccessVisible => IsColumnVisible<ClientItemViewModel>( x => x.LastAccess, true );
        public bool SignatureStateVisible => IsColumnVisible<ClientItemViewModel>( x => x.SignatureState );
        public bool LanguageVisible => IsColumnVisible<ClientItemViewModel>( x => x.LanguageString );
        public bool ProgramDataStateVisible => IsColumnVisible<ClientItemViewModel>( x => x.ProgramDataState, true );
        public bool IsRebootRequiredVisible => IsColumnVisible<ClientItemViewModel>( x => x.IsRebootRequired, true );
        public bool IsOsSpFeatureVersionVisible => IsColumnVisible<ClientItemViewModel>( x => x.OsSpFeatureVersion );
        public bool IsLastHeartbeatVisible => IsColumnVisible<ClientItemViewModel>( x => x.LastHeartbeat );
        public bool IsSysSecVersionVisible => IsColumnVisible<ClientItemViewModel>( x => x.SysSecVersion, true );
        public ObservableCollectionEx<string> UsedColumns { get; }
        #endregion


        #region commands
        /// <summary>
        /// Get-only commands can be assigned only during construction, while
        /// InstallLinuxClientCommand, ActivateCommand and SelectAllCommand also have private
        /// setters and can be replaced later inside this class.
        /// </summary>
        public ICommand InstallClientCommand { get; }
        public ICommand UninstallClientCommand { get; }
        public ICommand InstallLinuxClientCommand { get; private set; }
        public ICommand MoveClientCommand { get; }
        public ICommand AssignSubnetServerCommand { get; }
        public ICommand UpdateSignaturesNowCommand { get; }
        public ICommand UpdateSignaturesAutoCommand { get; }
        public ICommand UpdateProgramDataNowCommand { get; }
        public ICommand UpdateProgramDataAutoCommand { get; }
        public ICommand ChangeRebootModeCommand { get; }
        public ICommand PropertiesCommand { get; }
        public ICommand ShowClientInstallStatusCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand ResetToGroupDefaultsCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand SelectionChangedCommand { get; }
        public ICommand AuthorizeCommand { get; }
        public ICommand UnauthorizeCommand { get; }
        public ICommand ActivateCommand { get; private set; }
        public ICommand SelectAllCommand { get; private set; }
        public ICommand PrintCommand { get; }
        #endregion


        #region CurrentMenu property
        public MenuItemModel CurrentMenu { get; private set; }
        #endregion


        #region ContextMenu property
        public IEnumerable<MenuItemModel> ContextMenu
        {
            get
            {
                // Every read clears and refills the same _contextMenu list, so a caller holding an
                // earlier result sees it change on the next read.
                _contextMenu.Clear();
                _contextMenu.Add( new MenuItemModel( "Id-Common.Refresh", Controls.Resources.Res.Get("Common.Refresh"), RefreshCommand ) );
                // The empty entry is placed before the CurrentMenu children when
                // IsWinLinuxMacAndroid is true and after them otherwise, so exactly one empty
                // entry borders that block.
                if ( IsWinLinuxMacAndroid )
                    _contextMenu.Add( new MenuItemModel() );
                // CurrentMenu must be set before this getter runs, since its Children are read
                // without a null check.
                _contextMenu.AddRange( CurrentMenu.Children );
                if ( !IsWinLinuxMacAndroid )
                    _contextMenu.Add( new MenuItemModel() );
                // Delete is left out of the menu while IsInSquidOrPostix is true.
                if ( !IsInSquidOrPostix )
                    _contextMenu.Add( new MenuItemModel( "Id-Common.Delete", Controls.Resources.Res.Get("Common.Delete"), DeleteCommand ) );
                _contextMenu.Add( new MenuItemModel( "Id-Common.btnAuthorize", Controls.Resources.Res.Get("Common.btnAuthorize"), AuthorizeCommand ) );
                _contextMenu.Add( new MenuItemModel( "Id-Common.btnUnauthorize", Controls.Resources.Res.Get("Common.btnUnauthorize"), UnauthorizeCommand ) );
                _contextMenu.Add( new MenuItemModel() );
                _contextMenu.Add( new MenuItemModel( "Id-Common.SelectAll", Res.Get("Common.mnuItemSelectAll"), SelectAllCommand ) );
                _contextMenu.Add( new MenuItemModel( "Id-Common.CopyToClipboard", Res.Get( "Common.mnuItemCopyToClipboard" ), RadGridViewCommands.Copy ) );
                _contextMenu.Add( new MenuItemModel( "Id-Common.Print", Controls.Resources.Res.Get("Common.Print"), PrintCommand ) );
                // All returns true for an empty selection, so Properties is also offered when
                // nothing is selected.
                if ( _selectedItems.All( item => item.Type.IsAgent() ) )
                {
                    _contextMenu.Add( new MenuItemModel() );
                    _contextMenu.Add( new MenuItemModel( "Id-Common.Properties", Controls.Resources.Res.Get("Common.Properties"), PropertiesCommand ) );
                }
                return _contextMenu;
            }
        }
        #endregion


        #region properties bool AutoUpdateProgram, bool AutoUpdateSigs, RebootModeType? RebootMode
        public bool AutoUpdateProgram
        {
            // Returns false for a null or empty selection and true only if every item has the
            // flag; with three items of which two have it, the result is false.
            get { return _selectedItems != null && _selectedItems.Any() && _selectedItems.All(item => item.AutoUpdateProgram); }
            set
            {
                // Items are written only if at least one differs from the new value, so setting
                // the value they already share raises no notification and leaves the menu tag
                // alone.
                if ( _selectedItems != null && _selectedItems.Any( item => item.AutoUpdateProgram != value ) )
                {
                    foreach ( var item in _selectedItems )
                        item.AutoUpdateProgram = value;
                    NotifyPropertyChanged( nameof(AutoUpdateProgram) );
                    // The checked tag is keyed by the property name, so renaming the property
                    // changes which menu tag is updated.
                    CurrentMenu.SetCheckedTag( nameof(AutoUpdateProgram), value );
                }
            }
        }
        public bool AutoUpdateSigs
        {
            // Same aggregation as AutoUpdateProgram, but it reads each item's AutoUpdateVirusDB
            // flag.
            get { return _selectedItems != null && _selectedItems.Any() && _selectedItems.All(item => item.AutoUpdateVirusDB); }
            set
            {
                if ( _selectedItems != null && _selectedItems.Any( item => item.AutoUpdateVirusDB != value ) )
                {
                    foreach ( var item in _selectedItems )
                        item.AutoUpdateVirusDB = value;
                    NotifyPropertyChanged( nameof(AutoUpdateSigs) );
                    CurrentMenu.SetCheckedTag( nameof(AutoUpdateSigs), value );
                }
            }
        }
        public RebootModeType? RebootMode
        {
            get
            {
                // The checks run in order, so an empty selection returns Force. A client without
                // a mode counts as default(RebootModeType) in the Force and DisplayMessageWindow
                // checks, but it never matches the Report check.
                if ( _selectedItems != null && _selectedItems.All( item => item.RebootMode.GetValueOrDefault() == RebootModeType.Force ) )
                    return RebootModeType.Force;
                if ( _selectedItems != null && _selectedItems.All( item => item.RebootMode == RebootModeType.Report ) )
                    return RebootModeType.Report;
                if ( _selectedItems != null && _selectedItems.All( item => item.RebootMode.GetValueOrDefault() == RebootModeType.DisplayMessageWindow ) )
                    return RebootModeType.DisplayMessageWindow;
                // A mixed selection ends here: with one Force item and one Report item, the Force
                // check fails on the Report item, and the Report and DisplayMessageWindow checks
                // both fail on the Force item.
                return null;
            }
            set
            {
                // The value may be null, which clears the mode of every selected item; unlike the
                // auto-update setters, no menu tag is updated here.
                if ( _selectedItems != null && _selectedItems.Any( item => item.RebootMode != value ) )
                {
                    foreach ( var item in _selectedItems )
                        if ( item.RebootMode != value )
                            item.RebootMode = value;
                    NotifyPropertyChanged( nameof(RebootMode) );
                }
            }
        }
        #endregion


        #region attach
        public override void Attach()
        {
            // The handler is registered before the menu is published and before the base attach
            // runs.
            _messenger.Subscribe<RequestModuleSelectEvent>( OnNotificationBarRequestEvent );

            // CurrentMenu is sent over the messenger as the DynamicClient custom menu each time
            // the view model is attached.
            _messenger.Publish( new CustomMenuChangeEvent( CustomMenuType.DynamicClient, CurrentMenu ) );

            base.Attach();
        }
        // On Dettach: Remove messenger registrations
        public override void Dettach()
        {
            // The order reverses Attach: the base detach runs first, then the subscription added
            // in Attach is removed.
            base.Dettach();
            _messenger.Unsubscribe<RequestModuleSelectEvent>( OnNotificationBarRequestEvent );
        }
        #endregion
    }
}
