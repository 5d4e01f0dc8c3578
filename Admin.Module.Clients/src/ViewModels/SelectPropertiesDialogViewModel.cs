/*
 * Holds the values for a dialog that edits the product, publisher and version of a software
 * inventory entry, plus a description and a flag mask over Product, Vendor and Version. The
 * constructor creates the dialog view and binds it to this instance. Init then copies Publisher,
 * Version and ProgramName from a SoftwareInventoryItemViewModel into the editable properties. Each
 * property lives in the base class value store and reads back its fallback until first set.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs;
using System.Windows.Controls;
using System.ComponentModel;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
  /// <summary>
  /// With NonShared, each import gets its own instance, so values typed in one dialog do not carry
  /// over to the next.
  /// </summary>
  [Export(typeof(ISelectPropertiesDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class SelectPropertiesDialogViewModel : ValidationViewModel, ISelectPropertiesDialogViewModel
  {
    //--------------------------------------------------------------------------
    #region - ViewModelBase implementation -
    //--------------------------------------------------------------------------
    public Control View { get; private set; }

    public SoftwareMatchMask MatchMask
    {
      get
      {
        // With nothing stored, the Product, Vendor and Version flags are combined, so a new dialog
        // starts with all three set.
        return GetValue<SoftwareMatchMask>("MatchMask", SoftwareMatchMask.Product | SoftwareMatchMask.Vendor | SoftwareMatchMask.Version);
      }
      set
      {
        SetValue("MatchMask", value);
      }
    }
    //--------------------------------------------------------------------------
    #endregion
    //--------------------------------------------------------------------------

    private readonly IAdminServiceProvider _adminService;
    private readonly IUIVisualizerService _uiVisualizer;
    private readonly IAdminServiceSettings _serviceSettings;

    [ImportingConstructor]
    public SelectPropertiesDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings)
    {
      _adminService = adminService;
      _uiVisualizer = uiVisualizer;
      _serviceSettings = serviceSettings;

      View = new SelectPropertiesDialog();
      View.DataContext = this; // set view model as data context
    }

    /// <summary>
    /// Overwrites the three fields from the item but leaves Description as it is; a null item
    /// throws on the first property read.
    /// </summary>
    public void Init(SoftwareInventoryItemViewModel inventoryItem)
    {
      Publisher = inventoryItem.Publisher;
      Version = inventoryItem.Version;
      Product = inventoryItem.ProgramName;
    }

    public string Publisher
    {
      // string.Empty is passed as the fallback, so before anything is stored a binding reads an
      // empty string rather than null.
      get { return GetValue<string>("Publisher", string.Empty); }
      set { SetValue("Publisher", value); }
    }

    public string Version
    {
      get { return GetValue<string>("Version", string.Empty); }
      set { SetValue("Version", value); }
    }

    public string Product
    {
      get { return GetValue<string>("Product", string.Empty); }
      set { SetValue("Product", value); }
    }

    public string Description
    {
      get { return GetValue<string>("Description", string.Empty); }
      set { SetValue("Description", value); }
    }
  }
}
