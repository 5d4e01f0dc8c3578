/*
 * Wraps a ReportModuleDefinition and exposes its module info and settings for display, reading
 * them from the wrapped object on every access. Format and client type settings are turned into
 * display strings by converters, and NotifyChange lets callers refresh all bindings after the
 * wrapped data has been altered in place.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Converters;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
   public class ReportModuleDefinitionViewModel : ViewModel
   {
      private ReportModuleDefinition _reportModuleDefinition;

      public ReportModuleDefinition ReportModuleDefinition
      {
         get => _reportModuleDefinition;
         set
         {
            if (_reportModuleDefinition != value)
            {
               _reportModuleDefinition = value;
               NotifyPropertyChanged(nameof(ReportModuleDefinition));
            }
         }
      }

      public int BaseQueryID => _reportModuleDefinition.ModuleInfo.BaseQueryID;
      public string Description => _reportModuleDefinition.ModuleInfo.Description;
      public string Title => _reportModuleDefinition.ModuleInfo.Title;

      /// <summary>
      /// Computed on each read, so a changed ModuleFormat appears only after a notification such as
      /// NotifyChange prompts the binding to re-read it.
      /// </summary>
      public string ModuleFormatString => ModuleFormatConverter.Convert(_reportModuleDefinition.ModuleSettings.ModuleFormat);

      public string ClientTypeString => ClientTypeConverter.Convert(_reportModuleDefinition.ModuleSettings.ClientType);

      public bool AllowedDueToEdition => _reportModuleDefinition.ModuleInfo.AllowedDueToEdition;

      public void NotifyChange()
      {
         // An empty property name tells WPF bindings that all properties of this object changed,
         // so every bound value is re-read at once.
         NotifyPropertyChanged("");
      }

      public ReportModuleDefinitionViewModel(ReportModuleDefinition item)
      {
         _reportModuleDefinition = item;
      }
   }
}
