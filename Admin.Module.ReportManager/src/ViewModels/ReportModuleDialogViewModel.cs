/*
 * Drives the report module picker dialog: it creates its own dialog view, binds the view to itself
 * and groups the available modules by category. Init loads module infos asynchronously for the
 * given servers and UI language, keeps those allowed by the edition and selects either the
 * matching module or the first one. Selecting a module, or a change to its settings, builds a
 * temporary one-module report definition and requests an HTML preview that lands in Html. The
 * search Query filters the grouped view and adds the categories of matching items to
 * OpenCategories, which tracks the expanded groups.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
   [Export(typeof(IReportModuleDialogViewModel))]
   [PartCreationPolicy(CreationPolicy.NonShared)]
   public class ReportModuleDialogViewModel : ValidationViewModel, IReportModuleDialogViewModel
   {
      private readonly IAdminServiceProvider _adminService;
      private readonly IAdminServiceSettings _serviceSettings;
      private readonly IAdminSettings _settings;
      private readonly ICollectionView _defaultView;
      private List<string> _serverNames;
      private long? _tenantId;

      public Control View { get; }

      public ObservableCollectionEx<ReportModuleInfoViewModel> ModuleInfos { get; } = new ObservableCollectionEx<ReportModuleInfoViewModel>();

      public ObservableCollection<string> OpenCategories { get; } = new ObservableCollection<string>();

      [ImportingConstructor]
      public ReportModuleDialogViewModel(IAdminServiceProvider adminService, IAdminSettings settings, IAdminServiceSettings serviceSettings)
      {
         _adminService = adminService;
         _settings = settings;
         _serviceSettings = serviceSettings;
         View = new ReportModuleDialog();
         View.DataContext = this;

         ExpanderClickedCommand = new DelegateCommand(OnExpanderClicked);
         ScrollIntoView = true;

         // The default view of ModuleInfos is what the dialog displays, so grouping and filtering
         // are applied here rather than to the collection itself.
         _defaultView = CollectionViewSource.GetDefaultView(ModuleInfos);
         _defaultView.GroupDescriptions.Add(new PropertyGroupDescription { PropertyName = "Category" });
         // Besides deciding visibility, the filter adds the category of each matching item to
         // OpenCategories, so a search expands every group that holds a hit.
         _defaultView.Filter += (object item) =>
         {
            // Filter for search query.
            if (!(item is ReportModuleInfoViewModel model)) { return false; }
            if (string.IsNullOrWhiteSpace(Query)) { return true; }
            // Case-insensitive substring match on category, title or description; for example,
            // Query "virus" includes a module titled "Virus findings".
            bool include = model.Category.IndexOf(Query, StringComparison.OrdinalIgnoreCase) >= 0
                        || model.Title.IndexOf(Query, StringComparison.OrdinalIgnoreCase) >= 0
                        || model.Description.IndexOf(Query, StringComparison.OrdinalIgnoreCase) >= 0;

            if (include)
            {
               string category = model.Category;
               if (!OpenCategories.Contains(category))
               {
                  OpenCategories.Add(category);
               }
            }

            return include;
         };
         // Refresh raises a Reset; if filtering has left no current item, the first visible item
         // becomes current.
         _defaultView.CollectionChanged += (_, e) =>
         {
            // After filter and reset -> first.
            if (_defaultView.CurrentItem == null && e.Action == NotifyCollectionChangedAction.Reset)
            {
               _defaultView.MoveCurrentToFirst();
            }
         };
      }

      /// <summary>The busy state of the dialog gets updated to disable the UI when loading.</summary>
      public bool IsBusy
      {
         get => GetValue<bool>(nameof(IsBusy), false);
         set => SetValue(nameof(IsBusy), value);
      }

      public string Query
      {
         get => GetValue<string>(nameof(Query));
         set
         {
            SetValue(nameof(Query), value);

            // Clearing the search collapses every group and then reopens only the selected
            // module's category, or selects the first module if none is selected.
            if (string.IsNullOrWhiteSpace(value))
            {
               // Collapse categories.
               OpenCategories.Clear();
               if (SelectedModule == null)
               {
                  // Reselect first module if there is no selected module.
                  SelectedModule = ModuleInfos.FirstOrDefault();
               }
               else
               {
                  // Open only selected category.
                  OpenCategories.Add(SelectedModule.Category);
               }
            }

            // Re-runs the filter over all items, which also updates OpenCategories through the
            // filter's side effect.
            _defaultView.Refresh();
         }
      }

      public string Html
      {
         get => GetValue<string>(nameof(Html));
         set => SetValue(nameof(Html), value);
      }

      public bool ScrollIntoView
      {
         get => GetValue<bool>(nameof(ScrollIntoView));
         set => SetValue(nameof(ScrollIntoView), value);
      }

      public ReportModuleInfoViewModel SelectedModule
      {
         get => GetValue<ReportModuleInfoViewModel>(nameof(SelectedModule));
         set
         {
            SetValue(nameof(SelectedModule), value);
            // Runs before the null check below; OnPreview itself returns early when nothing is
            // selected.
            OnPreview();

            if (SelectedModule == null)
            {
               return;
            }

            // Open category of selected module.
            if (!OpenCategories.Contains(SelectedModule.Category))
            {
               OpenCategories.Add(SelectedModule.Category);
            }

            // Removing before adding keeps the handler attached once even when the same module is
            // selected again.
            SelectedModule.SettingsChangedHandler -= OnSettingsChanged;
            SelectedModule.SettingsChangedHandler += OnSettingsChanged;
         }
      }

      public DelegateCommand ExpanderClickedCommand { get; }

      private void OnSettingsChanged(object sender, EventArgs e)
      {
         OnPreview();
      }

      private void OnExpanderClicked(object value)
      {
         if (!(value is string category))
         {
            return;
         }

         // After a click the category is present exactly once, at the end of the list; a click
         // never removes an open category for good.
         if (OpenCategories.Contains(category))
         {
            OpenCategories.Remove(category);
         }

         OpenCategories.Add(category);
      }

      public void Init(List<string> serverNames, long? tenantId, ReportModuleDefinitionViewModel selectedReportModule = null)
      {
         // A tenant ID of -1 is treated as no tenant, so previews are requested with a null
         // TenantId.
         _tenantId = tenantId == -1 ? null : tenantId;
         _serverNames = serverNames;
         // Stays busy until the service callback has filled ModuleInfos and made a selection.
         IsBusy = true;

         _adminService.InvokeAsync<GetReportModuleInfosParam, List<ReportModuleInfo>>(service => service.BeginGetReportModuleInfos,
                                   service => service.EndGetReportModuleInfos,
                                   new GetReportModuleInfosParam { ServerNames = serverNames, Language = _settings.UiLanguage }, modules =>
         {
            ModuleInfos.ReplaceRange(modules.Where(m => m.AllowedDueToEdition).Select(reportInfo => new ReportModuleInfoViewModel(reportInfo)));
            if (ModuleInfos.Any())
            {
               if (selectedReportModule != null)
               {
                  // Matches on BaseQueryID; if no loaded module matches, SelectedModule becomes
                  // null and the settings step is skipped.
                  SelectedModule = ModuleInfos.Find(m => selectedReportModule.BaseQueryID == m.BaseQueryId);
                  SelectedModule?.InitSettings(selectedReportModule.ReportModuleDefinition.ModuleSettings.DeepClone());
               }
               else
               {
                  SelectedModule = ModuleInfos.First();
               }
            }
            IsBusy = false;
         });

         // Set right after the request is started, not inside the callback.
         ScrollIntoView = false;
      }

      private void OnPreview()
      {
         if (SelectedModule == null) { return; }
         // The preview uses a separate definition built from the selected module's info and a
         // DeepClone of its settings.
         var tempReportModuleDefintion = new ReportModuleDefinition
         {
            ModuleInfo = SelectedModule.GetReportModuleInfo(),
            ModuleSettings = SelectedModule.GetReportModuleSettings().DeepClone()
         };
         // Called after the settings snapshot above has been taken, so its effects do not reach
         // this preview's settings.
         SelectedModule.HandleClientTypesForNewModules();
         // TopCount is set on the temporary definition to the module's PreviewLimit, limiting the
         // preview rather than the module's own settings.
         tempReportModuleDefintion.ModuleSettings.TopCount = SelectedModule.PreviewLimit;
         RequestPreview(tempReportModuleDefintion);
      }

      private void RequestPreview(ReportModuleDefinition reportModuleDefinition)
      {
         // A default definition in the UI language holds just this module and the dialog's tenant,
         // so the preview shows one module's output.
         var tempReportDefintion = ReportDefinition.GetDefault(_settings.UiLanguage);
         tempReportDefintion.Modules.Add(reportModuleDefinition);
         tempReportDefintion.TenantId = _tenantId;

         _adminService.InvokeAsync<GetReportDefinitionPreviewParam, string>(service => service.BeginGetReportDefinitionPreview,
                                   service => service.EndGetReportDefinitionPreview,
                                   new GetReportDefinitionPreviewParam { ReportDefinition = tempReportDefintion, ServerNames = _serverNames }, html =>
         {
            // Each response replaces Html; when several requests are in flight, whichever response
            // arrives last is shown.
            Html = html;
         });
      }
   }
}
