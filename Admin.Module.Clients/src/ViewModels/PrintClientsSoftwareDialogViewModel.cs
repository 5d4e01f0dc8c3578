/*
 * Backs the dialog that prints or previews a software inventory list, letting the user choose all
 * items or only the selection, which columns to include and whether update details appear. A
 * caller first passes the selected and full lists to Update, which picks the print type; the Type
 * setter then decides whether the update-detail options are shown. Print chooses the list to
 * print. If any chosen item has details, it fetches their updates one request per item through the
 * admin service before building the paginator; otherwise it prints at once. Either way the dialog
 * is closed by raising a close request, not through Print's return value.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
  /// <summary>
  /// With NonShared, MEF builds a new instance for each import, so the lists, switches and fetched
  /// details of one dialog are never shared with another.
  /// </summary>
  [Export(typeof(IPrintClientsSoftwareDialogViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class PrintClientsSoftwareDialogViewModel : ViewDialogModelBase, IPrintClientsSoftwareDialogViewModel
  {
    /// <summary>
    /// Type of requested printing.
    /// </summary>
    public enum PrintType
    {
      All, //!< all items
      Selection, //!< selected items
    }

    public Control View { get; private set; }

    /// <summary>
    /// Reads back All until something is stored. The setter recomputes PrintDetailsVisible before
    /// storing the value. For All with a full list it checks every item; otherwise it checks the
    /// selection, if there is one. The detail options show only when some item in that list
    /// HasDetails. If neither list is set, the visibility is left as it was.
    /// </summary>
    public PrintType Type
    {
      get
      {
        return GetValue<PrintType>("Type", PrintType.All);
      }
      set
      {
        if (value == PrintType.All && _items != null)
        {
          if (_items.Any(i => i.HasDetails))
            PrintDetailsVisible = System.Windows.Visibility.Visible;
          else
            PrintDetailsVisible = System.Windows.Visibility.Collapsed;
        }
        else
        if (_selected != null)
        {
          if (_selected.Any(i => i.HasDetails))
            PrintDetailsVisible = System.Windows.Visibility.Visible;
          else
            PrintDetailsVisible = System.Windows.Visibility.Collapsed;
        }

        SetValue("Type", value);
      }
    }

    /// <summary>
    /// Set to true only while update details are being fetched in Print, and cleared in the
    /// completion callback after printing.
    /// </summary>
    public bool IsBusy
    {
      get { return GetValue<bool>(); }
      set { SetValue(value); }
    }

    #region internal properties

    /// <summary>
    /// Update rows for the items being printed, filled by the GetDetailsTask callbacks and read by
    /// the paginator; the same list instance is kept and is cleared rather than replaced before
    /// each fetch.
    /// </summary>
    IList<SoftwareInventoryItem> _detailsItems = new List<SoftwareInventoryItem>();

    /// <summary>
    /// The column switches start on, so every column prints until the user turns one off.
    /// </summary>
    bool _printServerName = true;
    bool _printDisplayName = true;
    bool _printInstallDate = true;
    bool _printVersion = true;
    bool _printPublisher = true;
    bool _printUserSid = true;
    bool _printDetailName = true;
    bool _printDetailVersion = true;
    bool _printDetailInstallDate = true;
    /// <summary>
    /// Stays collapsed until the Type setter finds an item with details.
    /// </summary>
    System.Windows.Visibility _printDetailsVisible = System.Windows.Visibility.Collapsed;

    readonly IAdminServiceProvider _adminService;
    readonly IUIVisualizerService _uiVisualizer;

    IList<SoftwareInventoryItem> _selected;
    IList<SoftwareInventoryItem> _items;

    /// <summary>
    /// The list Print chose; GetDetailsTask reads this field when its enumeration begins, not when
    /// the method is called.
    /// </summary>
    IList<SoftwareInventoryItem> _itemsToPrint;
    #endregion // internal properties

    #region constructors

    [ImportingConstructor]
    public PrintClientsSoftwareDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer)
    {
      _adminService = adminService;

      _uiVisualizer = uiVisualizer;

      // The view is created here and bound to this instance, so each dialog instance owns one
      // view.
      View = new PrintClientsSoftwareDialog();
      View.DataContext = this; // set view model as data context
    }

    #endregion // constructors

    #region IPrintClientsSoftwareDialogViewModel

    /// <summary>
    /// See <see cref="IPrintClientsSoftwareDialogViewModel.Print(bool)"/>
    /// </summary>
    /// <param name="preview"></param>
    /// <returns></returns>
    public bool Print(bool preview)
    {
      // Only a null _items takes this path; an empty list carries on and prints an empty report.
      if (_items == null)
        return true; // if there are no items - close view model

      // The selection is used only when Type is Selection and a selection list exists. For
      // example, Type Selection with _selected null falls back to _items.
      _itemsToPrint = (_selected != null && Type == PrintType.Selection) ? _selected : _items;

      // if there is any item with details, first process it
      if (_itemsToPrint.Any(i => i.HasDetails))
      {
        // Printing and the close request are placed in the callback handed to InvokeAsync with the
        // detail task sequence rather than being done here.
        IsBusy = true;
        _adminService.InvokeAsync(PrepareDetailsTask(), () =>
        {
          Print(preview, _itemsToPrint, _detailsItems);
          RaiseCloseRequest(true);
          IsBusy = false;
        });
      }
      else
      {
        Print(preview, _itemsToPrint, _detailsItems);
        RaiseCloseRequest(true);
      }

      // Both print paths return false; closing goes through RaiseCloseRequest(true) instead, which
      // on the detail path happens only once the callback runs.
      return false;
    }

    /// <summary>
    /// Fills <see cref="_detailsItems"/> with data.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<System.Threading.Tasks.Task> PrepareDetailsTask()
    {
      // Because this is an iterator, the Clear runs when the consumer starts enumerating, not when
      // the method is called, so rows from an earlier run are dropped just before the new requests
      // go out.
      _detailsItems.Clear();

      foreach (var task in GetDetailsTask())
        yield return task;
    }

    /// <summary>
    /// Yields one request per item that HasDetails; items without details produce nothing. Each
    /// request is issued only when the enumerator advances to it. Its result callback appends every
    /// returned update to _detailsItems, so rows accumulate across items in callback order.
    /// </summary>
    public IEnumerable<System.Threading.Tasks.Task> GetDetailsTask()
    {
      foreach (var item in _itemsToPrint)
      {
        if (item.HasDetails)
        {
          yield return _adminService.InvokeAsync<IDParam, GetSoftwareInventoryUpdatesResult>(s => s.BeginGetSoftwareInventoryUpdates, s => s.EndGetSoftwareInventoryUpdates, item.IDParam, r =>
          {
            foreach (var update in r.Updates)
              _detailsItems.Add(update);
          });
        }
      }
    }

    /// <summary>
    /// Shows print preview or prints.
    /// </summary>
    /// <param name="preview"></param>
    private void Print(bool preview, IList<SoftwareInventoryItem> items, IList<SoftwareInventoryItem> detailsItems)
    {
      // Builds a portrait print job titled with the module's default view title; the paginator
      // receives the item list, the _detailsItems field and this view model.
      PrintHelper printer = new PrintHelper(PageOrientation.Portrait, ResHelper<Module.Clients.Resources.Res>.Get("DefaultView.Title"), new ClientsSoftwarePaginator(items, _detailsItems, this));

      // Preview opens the preview dialog maximized, resizable and without buttons. Its Init
      // callback hands over this same PrintHelper, and is skipped if the created object is not an
      // ISimplePrintPreviewDialogViewModel. Without preview, printing starts directly.
      if (preview)
      {
        _uiVisualizer.ShowDialogModel<ISimplePrintPreviewDialogViewModel>(this, new DialogOptions()
        {
          AllowResize = true,
          OpenMaximized = true,
          Buttons = null,
          Title = ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.PrintPreview") + " - " + ResHelper<Module.Clients.Resources.Res>.Get("PrintClientsSoftwareDialog.ClientsSoftwareTitlePreview"),
          Init = (o) =>
          {
            (o as ISimplePrintPreviewDialogViewModel)?.Init(printer);
          }
        });
      }
      else
        printer.Print();
    }

    /// <summary>
    /// PrintServerName property.
    /// </summary>
    public bool PrintServerName
    {
      get { return _printServerName; }
      set
      {
        // Each Print* switch stores and notifies only on a real change, reusing the cached event
        // args declared below.
        if (_printServerName != value)
        {
          _printServerName = value;
          NotifyPropertyChanged(_printServerNameChangedArgs);
        }
      }
    }

    /// <summary>
    /// PrintDisplayName property.
    /// </summary>
    public bool PrintDisplayName
    {
      get { return _printDisplayName; }
      set
      {
        if (_printDisplayName != value)
        {
          _printDisplayName = value;
          NotifyPropertyChanged(_printDisplayNameChangedArgs);
        }
      }
    }

    /// <summary>
    /// PrintInstallDate property.
    /// </summary>
    public bool PrintInstallDate
    {
      get { return _printInstallDate; }
      set
      {
        if (_printInstallDate != value)
        {
          _printInstallDate = value;
          NotifyPropertyChanged(_printInstallDateChangedArgs);
        }
      }
    }

    /// <summary>
    /// PrintVersion property.
    /// </summary>
    public bool PrintVersion
    {
      get { return _printVersion; }
      set
      {
        if (_printVersion != value)
        {
          _printVersion = value;
          NotifyPropertyChanged(_printVersionChangedArgs);
        }
      }
    }

    /// <summary>
    /// PrintPublisher property.
    /// </summary>
    public bool PrintPublisher
    {
      get { return _printPublisher; }
      set
      {
        if (_printPublisher != value)
        {
          _printPublisher = value;
          NotifyPropertyChanged(_printPublisherChangedArgs);
        }
      }
    }

    /// <summary>
    /// PrintUserSid property.
    /// </summary>
    public bool PrintUserSid
    {
      get { return _printUserSid; }
      set
      {
        if (_printUserSid != value)
        {
          _printUserSid = value;
          NotifyPropertyChanged(_printUserSidChangedArgs);
        }
      }
    }

    bool _printOnlySelectionEnabled;
    public bool PrintOnlySelectionEnabled
    {
      get { return _printOnlySelectionEnabled; }
      set
      {
        // Unlike the switches, this notifies on every set, even when the value is unchanged;
        // Update sets it.
        _printOnlySelectionEnabled = value;
        NotifyPropertyChanged(nameof(PrintOnlySelectionEnabled));
      }
    }

    /// <summary>
    /// Starts off, unlike the other switches.
    /// </summary>
    bool _printUpdateDetails;
    public bool PrintUpdateDetails
    {
      get { return _printUpdateDetails; }
      set
      {
        if (_printUpdateDetails != value)
        {
          _printUpdateDetails = value;
          NotifyPropertyChanged(_printUpdateDetailsChangedArgs);
        }
      }
    }

    public bool PrintDetailName
    {
      get { return _printDetailName; }
      set
      {
        if (_printDetailName != value)
        {
          _printDetailName = value;
          NotifyPropertyChanged(_printDetailNameChangedArgs);
        }
      }
    }

    public bool PrintDetailVersion
    {
      get { return _printDetailVersion; }
      set
      {
        if (_printDetailVersion != value)
        {
          _printDetailVersion = value;
          NotifyPropertyChanged(_printDetailVersionChangedArgs);
        }
      }
    }

    public bool PrintDetailInstallDate
    {
      get { return _printDetailInstallDate; }
      set
      {
        if (_printDetailInstallDate != value)
        {
          _printDetailInstallDate = value;
          NotifyPropertyChanged(_printDetailInstallDateChangedArgs);
        }
      }
    }

    public System.Windows.Visibility PrintDetailsVisible
    {
      get { return _printDetailsVisible; }
      set
      {
        // Notifies on every set; the Type setter assigns it whenever one of the lists is
        // available.
        _printDetailsVisible = value;
        NotifyPropertyChanged(nameof(PrintDetailsVisible));
      }
    }

    #endregion // IPrintClientsSoftwareDialogViewModel

    /// <summary>
    /// Static readonly, so each set of args is built once per type and reused by every instance on
    /// each change.
    /// </summary>
    private static readonly PropertyChangedEventArgs _printServerNameChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintServerName);
    private static readonly PropertyChangedEventArgs _printDisplayNameChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintDisplayName);
    private static readonly PropertyChangedEventArgs _printInstallDateChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintInstallDate);
    private static readonly PropertyChangedEventArgs _printVersionChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintVersion);
    private static readonly PropertyChangedEventArgs _printPublisherChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintPublisher);
    private static readonly PropertyChangedEventArgs _printUserSidChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintUserSid);
    private static readonly PropertyChangedEventArgs _printUpdateDetailsChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintUpdateDetails);
    private static readonly PropertyChangedEventArgs _printDetailNameChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintDetailName);
    private static readonly PropertyChangedEventArgs _printDetailVersionChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintDetailVersion);
    private static readonly PropertyChangedEventArgs _printDetailInstallDateChangedArgs = Helper.CreateArgs<PrintClientsSoftwareDialogViewModel>(x => x.PrintDetailInstallDate);

    public void Update(IList<SoftwareInventoryItem> selected, IList<SoftwareInventoryItem> items)
    {
      // The lists are stored before Type is set, because the Type setter reads them to decide
      // PrintDetailsVisible. For example, if selected holds 2 items and one HasDetails, Type
      // becomes Selection, the detail options show and PrintOnlySelectionEnabled is true. With
      // selected null or empty, Type is All and the selection option is disabled.
      _selected = selected;
      _items = items;

      if (selected == null || !selected.Any())
      {
        Type = PrintType.All;
      }
      else
      {
        Type = PrintType.Selection;
      }

      PrintOnlySelectionEnabled = Type == PrintType.Selection;
    }
  }
}
