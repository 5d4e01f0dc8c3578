/*
 * Backs a dialog that prints a hardware inventory of clients, either the whole list or only the
 * selected items, with one on/off flag per hardware column. Update copies the column flags from a
 * GetHardwareInventoryParam, picks the print scope from whether any items are selected, and stores
 * both lists. Print then chooses a list and passes it, together with this view model, to a
 * ClientsHardwarePaginator. It either opens a preview dialog or prints directly, and then asks the
 * dialog to close. Update must run before Print; until then the item list is null and Print
 * returns true without printing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
	/// <summary>
	/// Exported under its interface with NonShared creation, so MEF builds a new instance, and a
	/// new view, for each import; flags and lists set for one dialog are not seen by another.
	/// </summary>
	[Export(typeof(IPrintClientsHardwareDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]	
	public class PrintClientsHardwareDialogViewModel : ViewDialogModelBase, IPrintClientsHardwareDialogViewModel
	{
		#region Fields

		private readonly IAdminServiceProvider _adminService;
		private readonly IUIVisualizerService _uiVisualizer;
		/// <summary>
		/// Items the user picked, as passed to Update; Print reads them only when Type is
		/// Selection.
		/// </summary>
		private IList<HardwareInventoryItem> _selected;
		/// <summary>
		/// The full item list from Update; while it is null, Print does nothing and returns true.
		/// </summary>
		private IList<HardwareInventoryItem> _items;
		/// <summary>
		/// Parameters last passed to Update, kept only to be exposed through HardwareParam.
		/// </summary>
		private GetHardwareInventoryParam _hardwareParam;
		private bool _printOnlySelectionEnabled;

		#endregion

		#region Constructor

		/// <summary>
		/// The constructor creates the dialog view and sets its DataContext to this instance, so
		/// the view's bindings resolve against this view model.
		/// </summary>
		[ImportingConstructor]
		public PrintClientsHardwareDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService uiVisualizer)
		{
			_adminService = adminService;
			_uiVisualizer = uiVisualizer;

			View = new Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs.PrintClientsHardwareDialog();
			View.DataContext = this;
		}

		#endregion

		#region IViewDialogModel

		public Control View { get; private set; }

		#endregion

		#region IPrintClientsHardwareDialogViewModel

		/// <summary>
		/// Null until Update has been called.
		/// </summary>
		public GetHardwareInventoryParam HardwareParam
		{
			get { return _hardwareParam; }
		}

		#region Type

		/// <summary>
		/// Reads as All until something sets it, because All is the default passed to GetValue.
		/// </summary>
		public PrintType Type
		{
			get { return GetValue<PrintType>("Type", PrintType.All); }
			set { SetValue("Type", value); }
		}

		#endregion

		#region IsBusy

		public bool IsBusy
		{
			get { return GetValue<bool>("IsBusy"); }
			set { SetValue("IsBusy", value); }
		}

		#endregion


		/// <summary>
		/// Every column flag starts true, so all columns are on until Update replaces them with the
		/// values from the inventory parameters.
		/// </summary>
		private bool _printAllDisksFree = true;
		private bool _printBiosRelease = true;
		private bool _printBiosReleaseDate = true;
		private bool _printBiosVendor = true;
		private bool _printBiosVersion = true;
		private bool _printBoardManufacturer = true;
		private bool _printBoardProduct = true;
		private bool _printBoardVersion = true;
		private bool _printCpuIdentifier = true;
		private bool _printCpuName = true;
		private bool _printCpuSpeedMhz = true;
		private bool _printCpuVendor = true;
		private bool _printMemory = true;
		private bool _printSysDiskFree = true;
		private bool _printSystemFamily = true;
		private bool _printSystemManufacturer = true;
		private bool _printSystemProductName = true;
		private bool _printSystemVersion = true;
		private bool _printAllDisksFreeMBStatistic = true;
		private bool _printSysDiskFreeMBStatistic = true;

		/// <summary>
		/// Returns true only when Update has not supplied an item list; otherwise it prints or
		/// previews, requests closing and returns false.
		/// </summary>
		public bool Print(bool preview)
		{
			if (_items == null)
			{
				return true;
			}
			IList<HardwareInventoryItem> hardwareToPrint = null;
			// Selection prints _selected only when that list exists; otherwise the full list is
			// used. Example: Update with 3 selected out of 10 sets Type to Selection and prints 3;
			// if Type is switched to All, all 10 are printed.
			if (_selected != null && Type == PrintType.Selection)
			{
				hardwareToPrint = _selected;
			}
			else
			{
				hardwareToPrint = _items;
			}
			this.Print(preview, hardwareToPrint);

			// The close request is raised on both paths, after direct printing and after the
			// preview dialog call has returned.
			RaiseCloseRequest(true);

			return false;
		}

		/// <summary>
		/// Builds a portrait PrintHelper titled with the module's default view title; the paginator
		/// is given the chosen items and this view model.
		/// </summary>
		private void Print(bool preview, IList<HardwareInventoryItem> items)
		{
			var hardwarePrinter = new PrintHelper(
					PageOrientation.Portrait,
					ResHelper<Res>.Get("DefaultView.Title"),
					new ClientsHardwarePaginator(items, this));

			// Preview replaces direct printing: the printer is handed to a preview dialog instead
			// of being printed, and the method returns early.
			if (preview)
			{
				string title = ResHelper<Controls.Resources.Res>.Get("Common.PrintPreview") + " - " + ResHelper<Res>.Get("PrintClientsHardwareDialog.ClientsHardwareTitlePreview");
				// The preview opens maximized and resizable with no dialog buttons; its Init
				// callback passes the prepared printer to the preview view model, and the
				// null-conditional call skips Init when the created object is not that type.
				_uiVisualizer.ShowDialogModel<ISimplePrintPreviewDialogViewModel>(this, new DialogOptions() { AllowResize = true, OpenMaximized = true, Buttons = null, Title = title, Init = o => { (o as ISimplePrintPreviewDialogViewModel)?.Init(hardwarePrinter); } });
				return;
			}

			// Reached only when preview is false.
			hardwarePrinter.Print();
		}

		/// <summary>
		/// Like every column flag below, the setter compares before assigning, so writing the
		/// current value again raises no change notification; the event args come from a cached
		/// static instance.
		/// </summary>
		public bool PrintAllDisksFree
		{
			get { return _printAllDisksFree; }
			set
			{
				if (_printAllDisksFree != value)
				{
					_printAllDisksFree = value;
					NotifyPropertyChanged(_printAllDisksFreeChangedArgs);
				}
			}
		}

		public bool PrintBiosRelease
		{
			get { return _printBiosRelease; }
			set
			{
				if (_printBiosRelease != value)
				{
					_printBiosRelease = value;
					NotifyPropertyChanged(_printBiosReleaseChangedArgs);
				}
			}
		}

		public bool PrintBiosReleaseDate
		{
			get { return _printBiosReleaseDate; }
			set
			{
				if (_printBiosReleaseDate != value)
				{
					_printBiosReleaseDate = value;
					NotifyPropertyChanged(_printBiosReleaseDateChangedArgs);
				}
			}
		}

		public bool PrintBiosVendor
		{
			get { return _printBiosVendor; }
			set
			{
				if (_printBiosVendor != value)
				{
					_printBiosVendor = value;
					NotifyPropertyChanged(_printBiosVendorChangedArgs);
				}
			}
		}

		public bool PrintBiosVersion
		{
			get { return _printBiosVersion; }
			set
			{
				if (_printBiosVersion != value)
				{
					_printBiosVersion = value;
					NotifyPropertyChanged(_printBiosVersionChangedArgs);
				}
			}
		}

		public bool PrintBoardManufacturer
		{
			get { return _printBoardManufacturer; }
			set
			{
				if (_printBoardManufacturer != value)
				{
					_printBoardManufacturer = value;
					NotifyPropertyChanged(_printBoardManufacturerChangedArgs);
				}
			}
		}

		public bool PrintBoardProduct
		{
			get { return _printBoardProduct; }
			set
			{
				if (_printBoardProduct != value)
				{
					_printBoardProduct = value;
					NotifyPropertyChanged(_printBoardProductChangedArgs);
				}
			}
		}

		public bool PrintBoardVersion
		{
			get { return _printBoardVersion; }
			set
			{
				if (_printBoardVersion != value)
				{
					_printBoardVersion = value;
					NotifyPropertyChanged(_printBoardVersionChangedArgs);
				}
			}
		}

		public bool PrintCpuIdentifier
		{
			get { return _printCpuIdentifier; }
			set
			{
				if (_printCpuIdentifier != value)
				{
					_printCpuIdentifier = value;
					NotifyPropertyChanged(_printCpuIdentifierChangedArgs);
				}
			}
		}

		public bool PrintCpuName
		{
			get { return _printCpuName; }
			set
			{
				if (_printCpuName != value)
				{
					_printCpuName = value;
					NotifyPropertyChanged(_printCpuNameChangedArgs);
				}
			}
		}

		public bool PrintCpuSpeedMhz
		{
			get { return _printCpuSpeedMhz; }
			set
			{
				if (_printCpuSpeedMhz != value)
				{
					_printCpuSpeedMhz = value;
					NotifyPropertyChanged(_printCpuSpeedMhzChangedArgs);
				}
			}
		}

		public bool PrintCpuVendor
		{
			get { return _printCpuVendor; }
			set
			{
				if (_printCpuVendor != value)
				{
					_printCpuVendor = value;
					NotifyPropertyChanged(_printCpuVendorChangedArgs);
				}
			}
		}

		public bool PrintMemory
		{
			get { return _printMemory; }
			set
			{
				if (_printMemory != value)
				{
					_printMemory = value;
					NotifyPropertyChanged(_printMemoryChangedArgs);
				}
			}
		}

		public bool PrintSysDiskFree
		{
			get { return _printSysDiskFree; }
			set
			{
				if (_printSysDiskFree != value)
				{
					_printSysDiskFree = value;
					NotifyPropertyChanged(_printSysDiskFreeChangedArgs);
				}
			}
		}

		public bool PrintSystemFamily
		{
			get { return _printSystemFamily; }
			set
			{
				if (_printSystemFamily != value)
				{
					_printSystemFamily = value;
					NotifyPropertyChanged(_printSystemFamilyChangedArgs);
				}
			}
		}

		public bool PrintSystemManufacturer
		{
			get { return _printSystemManufacturer; }
			set
			{
				if (_printSystemManufacturer != value)
				{
					_printSystemManufacturer = value;
					NotifyPropertyChanged(_printSystemManufacturerChangedArgs);
				}
			}
		}

		public bool PrintSystemProductName
		{
			get { return _printSystemProductName; }
			set
			{
				if (_printSystemProductName != value)
				{
					_printSystemProductName = value;
					NotifyPropertyChanged(_printSystemProductNameChangedArgs);
				}
			}
		}

		public bool PrintSystemVersion
		{
			get { return _printSystemVersion; }
			set
			{
				if (_printSystemVersion != value)
				{
					_printSystemVersion = value;
					NotifyPropertyChanged(_printSystemVersionChangedArgs);
				}
			}
		}

		public bool PrintAllDisksFreeMBStatistic
		{
			get { return _printAllDisksFreeMBStatistic; }
			set
			{
				if (_printAllDisksFreeMBStatistic != value)
				{
					_printAllDisksFreeMBStatistic = value;
					NotifyPropertyChanged(_printAllDisksFreeMBStatisticChangedArgs);
				}
			}
		}

		public bool PrintSysDiskFreeMBStatistic
		{
			get { return _printSysDiskFreeMBStatistic; }
			set
			{
				if (_printSysDiskFreeMBStatistic != value)
				{
					_printSysDiskFreeMBStatistic = value;
					NotifyPropertyChanged(_printSysDiskFreeMBStatisticChangedArgs);
				}
			}
		}

		/// <summary>
		/// Each column flag has one PropertyChangedEventArgs, created once per type from an
		/// expression selecting the property and reused by its setter. Static field initializers
		/// run before any instance exists, so placing these below the properties is harmless.
		/// </summary>
		private static readonly PropertyChangedEventArgs _printAllDisksFreeChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintAllDisksFree);
		private static readonly PropertyChangedEventArgs _printBiosReleaseChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBiosRelease);
		private static readonly PropertyChangedEventArgs _printBiosReleaseDateChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBiosReleaseDate);
		private static readonly PropertyChangedEventArgs _printBiosVendorChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBiosVendor);
		private static readonly PropertyChangedEventArgs _printBiosVersionChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBiosVersion);
		private static readonly PropertyChangedEventArgs _printBoardManufacturerChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBoardManufacturer);
		private static readonly PropertyChangedEventArgs _printBoardProductChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBoardProduct);
		private static readonly PropertyChangedEventArgs _printBoardVersionChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintBoardVersion);
		private static readonly PropertyChangedEventArgs _printCpuIdentifierChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintCpuIdentifier);
		private static readonly PropertyChangedEventArgs _printCpuNameChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintCpuName);
		private static readonly PropertyChangedEventArgs _printCpuSpeedMhzChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintCpuSpeedMhz);
		private static readonly PropertyChangedEventArgs _printCpuVendorChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintCpuVendor);
		private static readonly PropertyChangedEventArgs _printMemoryChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintMemory);
		private static readonly PropertyChangedEventArgs _printSysDiskFreeChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintSysDiskFree);
		private static readonly PropertyChangedEventArgs _printSystemFamilyChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintSystemFamily);
		private static readonly PropertyChangedEventArgs _printSystemManufacturerChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintSystemManufacturer);
		private static readonly PropertyChangedEventArgs _printSystemProductNameChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintSystemProductName);
		private static readonly PropertyChangedEventArgs _printSystemVersionChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintSystemVersion);
		private static readonly PropertyChangedEventArgs _printAllDisksFreeMBStatisticChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintAllDisksFreeMBStatistic);
		private static readonly PropertyChangedEventArgs _printSysDiskFreeMBStatisticChangedArgs = Helper.CreateArgs<PrintClientsHardwareDialogViewModel>(x => x.PrintSysDiskFreeMBStatistic);
		#endregion
		/// <summary>
		/// Unlike the column flags, this setter raises a notification on every write, even when the
		/// value does not change. Update sets it to true only when a non-empty selection was
		/// passed.
		/// </summary>
		public bool PrintOnlySelectionEnabled
		{
			get { return _printOnlySelectionEnabled; }
			set
			{
				_printOnlySelectionEnabled = value;
				NotifyPropertyChanged(nameof(PrintOnlySelectionEnabled));
			}
		}		

		#region Methods

		/// <summary>
		/// Loads the dialog state. hardwareParam is dereferenced directly, so it must not be null.
		/// The scope and every flag are assigned before the lists are stored, which means change
		/// handlers that run during these assignments still see the previous lists.
		/// </summary>
		public void Update(GetHardwareInventoryParam hardwareParam, IList<HardwareInventoryItem> selected, IList<HardwareInventoryItem> items)
		{
			// A null or empty selection both lead to All. Example: selected is an empty list, so
			// Type becomes All and PrintOnlySelectionEnabled becomes false.
			if (selected == null || !selected.Any())
			{
				Type = PrintType.All;
			}
			else
			{
				Type = PrintType.Selection;
			}
			PrintOnlySelectionEnabled = Type == PrintType.Selection;
			// Each print flag takes the matching Show value, so the printout starts out with the
			// same columns that are currently shown.
			PrintAllDisksFree = hardwareParam.ShowAllDisksFree;
			PrintBiosRelease= hardwareParam.ShowBiosRelease;
			PrintBiosReleaseDate = hardwareParam.ShowBiosReleaseDate;
			PrintBiosVendor = hardwareParam.ShowBiosVendor;
			PrintBiosVersion = hardwareParam.ShowBiosVersion;
			PrintBoardManufacturer = hardwareParam.ShowBoardManufacturer;
			PrintBoardProduct = hardwareParam.ShowBoardProduct;
			PrintBoardVersion = hardwareParam.ShowBoardVersion;
			PrintCpuIdentifier = hardwareParam.ShowCpuIdentifier;
			PrintCpuName = hardwareParam.ShowCpuName;
			PrintCpuSpeedMhz = hardwareParam.ShowCpuSpeedMhz;
			PrintCpuVendor = hardwareParam.ShowCpuVendor;
			PrintMemory = hardwareParam.ShowMemory;
			PrintSysDiskFree = hardwareParam.ShowSysDiskFree;
			PrintSystemFamily = hardwareParam.ShowSystemFamily;
			PrintSystemManufacturer = hardwareParam.ShowSystemManufacturer;
			PrintSystemProductName = hardwareParam.ShowSystemProductName;
			PrintSystemVersion = hardwareParam.ShowSystemVersion;
			PrintAllDisksFreeMBStatistic = hardwareParam.ShowAllDisksFreeMBStatistic;
			PrintSysDiskFreeMBStatistic = hardwareParam.ShowSysDiskFreeMBStatistic;
			// Print reads only these three fields, so a later Update fully replaces what would be
			// printed.
			this._hardwareParam = hardwareParam;
			this._selected = selected;
			this._items = items;
		}

		#endregion

		#region Enums

		/// <summary>
		/// Chooses the list Print uses: All prints the full item list, and Selection prints the
		/// selected items when that list exists.
		/// </summary>
		public enum PrintType
		{
			All,
			Selection,
		}

		#endregion
	}
}
