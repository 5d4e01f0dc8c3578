/*
 * Wraps a ReportDefinition record for data binding and exposes its fields as properties that write
 * straight through to the wrapped record. Most setters raise a change notification only when the
 * new value differs from the stored one. Language is stored on the record as a hyphenated culture
 * string and surfaced as the LanguageCode enum by swapping hyphens and underscores. The Modules
 * collection is built from the record's modules on first access, and every later change to that
 * collection rewrites the record's module list.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
   public class ReportDefinitionViewModel : ViewModel, IUniqueID
   {
      private ReportDefinition _reportDefinition;
      private ObservableCollectionEx<ReportModuleDefinitionViewModel> _modules;
      private string _selectedTenantName;

      public ReportDefinition ReportDefinition
      {
         get => _reportDefinition;
         set
         {
            if (_reportDefinition != value)
            {
               _reportDefinition = value;
               NotifyPropertyChanged(nameof(ReportDefinition));
            }
         }
      }

      /// <summary>
      /// Concatenates the record's ID and server name with no separator, so ID 12 on server "srv"
      /// yields "12srv".
      /// </summary>
      public string UniqueID => _reportDefinition.ID.ToString() + _reportDefinition.ServerName.ToString();

      public LanguageCode Language
      {
         get
         {
            // A stored "de-DE" becomes "de_DE" before parsing; any string that does not parse to a
            // LanguageCode reads as en_US.
            if (Enum.TryParse(_reportDefinition.Language.Replace('-', '_'), out LanguageCode language))
            {
               return language;
            }

            return LanguageCode.en_US;
         }
         set
         {
            // Compares against the parsed getter, so if the stored string is unparseable (read as
            // en_US), assigning en_US writes nothing and raises no notification.
            if (Language != value)
            {
               // The enum name is turned back into the record's format, so en_US is stored as
               // "en-US".
               _reportDefinition.Language = value.ToString().Replace('_', '-');
               NotifyPropertyChanged(nameof(Language));
            }
         }
      }

      public string LanguageString => LanguageCodeConverter.Convert(Language);

      public ObservableCollectionEx<ReportModuleDefinitionViewModel> Modules
      {
         get
         {
            // Built once on first access; reassigning ReportDefinition afterwards does not rebuild
            // this collection.
            if (_modules == null)
            {
               _modules = new ObservableCollectionEx<ReportModuleDefinitionViewModel>();
               // The initial fill happens before the handler below is attached, so loading the
               // wrappers does not write back to the record.
               _modules.ReplaceRange(_reportDefinition.Modules.Select(item => new ReportModuleDefinitionViewModel(item)));
               _modules.CollectionChanged += (o, e) =>
               {
                  // Each change rebuilds the record's whole module list from the wrappers in their
                  // current order, so reordering, adding or removing wrappers is reflected on the
                  // record.
                  _reportDefinition.Modules = _modules.Select(item => item.ReportModuleDefinition).ToList();
               };
            }

            return _modules;
         }
      }

      public string ServerName
      {
         get => _reportDefinition.ServerName;
         set
         {
            if (_reportDefinition.ServerName != value)
            {
               _reportDefinition.ServerName = value;
               NotifyPropertyChanged(nameof(ServerName));
            }
         }
      }

      public TabReportschedule.Type ScheduleType
      {
         get => _reportDefinition.ScheduleType;
         set
         {
            if (_reportDefinition.ScheduleType != value)
            {
               _reportDefinition.ScheduleType = value;
               // ScheduleString is derived from ScheduleType, so both names are raised together to
               // refresh its text.
               NotifyPropertyChanged(nameof(ScheduleType), nameof(ScheduleString));
            }
         }
      }

      public string ScheduleString
      {
         get
         {
            // Maps each schedule type to its localized resource text; any value not listed falls
            // through to the "Common.Unknown" text.
            switch (ScheduleType)
            {
               case TabReportschedule.Type.Once:
                  return ResHelper<Res>.Get("Common.Oncely");
               case TabReportschedule.Type.Daily:
                  return ResHelper<Res>.Get("Common.Daily");
               case TabReportschedule.Type.HalfYearly:
                  return ResHelper<Res>.Get("Common.HalfYearly");
               case TabReportschedule.Type.Yearly:
                  return ResHelper<Res>.Get("Common.Yearly");
               case TabReportschedule.Type.Monthly:
                  return ResHelper<Res>.Get("Common.Monthly");
               case TabReportschedule.Type.Quarterly:
                  return ResHelper<Res>.Get("Common.Quarterly");
               case TabReportschedule.Type.Weekly:
                  return ResHelper<Res>.Get("Common.Weekly");
               default:
                  return ResHelper<Res>.Get("Common.Unknown");
            }
         }
      }

      public string Title
      {
         get => _reportDefinition.Title;
         set
         {
            if (_reportDefinition.Title != value)
            {
               _reportDefinition.Title = value;
               NotifyPropertyChanged(nameof(Title));
            }
         }
      }

      public long? TenantId
      {
         get => _reportDefinition.TenantId;
         set
         {
            if (_reportDefinition.TenantId != value)
            {
               _reportDefinition.TenantId = value;
               NotifyPropertyChanged(nameof(TenantId));
            }
         }
      }

      public string SelectedTenantName
      {
         get => _selectedTenantName;
         set
         {
            // Held only in this view model, not on the record, and raises a notification on every
            // assignment, even when the value is unchanged.
            _selectedTenantName = value;
            NotifyPropertyChanged(nameof(SelectedTenantName));
         }
      }

      private ObservableCollectionEx<ReportHistoryItem> _details = new ObservableCollectionEx<ReportHistoryItem>();

      public ReportDefinitionViewModel(ReportDefinition item)
      {
         _reportDefinition = item;
      }

      public bool HasDetails
      {
         get => _reportDefinition.HasDetails;
         set
         {
            if (_reportDefinition.HasDetails != value)
            {
               _reportDefinition.HasDetails = value;
               NotifyPropertyChanged(nameof(HasDetails));
            }
         }
      }

      /// <summary>
      /// Returns the field created at declaration and recreates it on access only if the field is
      /// null.
      /// </summary>
      public ObservableCollectionEx<ReportHistoryItem> Details => _details ?? (_details = new ObservableCollectionEx<ReportHistoryItem>());

      public IDParam IDParam => _reportDefinition.IDParam;

      /// <summary>
      /// Plain auto-property kept on the view model and not written to the record.
      /// </summary>
      public string Alias { get; set; }

      public bool IsEnabled
      {
         get => _reportDefinition.IsEnabled;
         // Writes through to the record without raising a change notification.
         set => _reportDefinition.IsEnabled = value;
      }

      public bool IsReadOnly => _reportDefinition.IsReadOnly;
   }
}
