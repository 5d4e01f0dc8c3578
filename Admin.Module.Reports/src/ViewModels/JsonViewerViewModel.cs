/*
 * Turns a JSON document into a flat list of typed leaf values that can be grouped and filtered,
 * and also keeps an XML copy and a list of converted report items. UpdateView records the sender
 * and calls LoadData, which rebuilds Values and Reports from the JSON. The default collection view
 * over Values groups items by Category and filters them through Filter. Setting Query refreshes
 * that view, so the filter runs again on each item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers.Model;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Model;
using System.Xml;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export(typeof(IJsonViewerViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
	public class JsonViewerViewModel : ViewDialogModelBase, IJsonViewerViewModel
	{
        public JsonViewerViewModel()
        {
            Values = new ObservableCollection<DataItemBase>();
            Reports = new ObservableCollection<UnifiedReportViewModel>();

            // The default view is the one a binding to Values uses, so the grouping and filter set
            // here apply to the displayed list.
            ICollectionView view = CollectionViewSource.GetDefaultView(Values);
            view.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
            view.Filter += Filter;

            View = new JsonViewerDialog
            {
                DataContext = this
            };

            InitCommands();
        }

        public DelegateCommand CopyToClipboardCommand
        {
            get;
            private set;
        }

        public string Query
        {
            get => _query;
            set
            {
                _query = value;
                // Refresh makes the filter run again over all items with the new query.
                var view = CollectionViewSource.GetDefaultView(Values);
                view.Refresh();
            }
        }

        public ObservableCollection<DataItemBase> Values { get; }
        public ObservableCollection<UnifiedReportViewModel> Reports { get; }
        public Control View { get; }
		public XmlDocument XmlDoc { get; private set; }
        public Sender Sender { get; private set; }

        private string _query;

        public void UpdateView(string json, Sender sender)
        {
            Sender = sender;
            LoadData(json);
        }

        private void InitCommands()
        {
            CopyToClipboardCommand = new DelegateCommand(CopyToClipExecute);
        }

        private static void CopyToClipExecute(object obj)
        {
            if (obj == null) return;
            // Copies the bound value's text; a null parameter copies nothing.
            Clipboard.SetDataObject(obj.ToString());
        }

        private bool Filter(object item)
        {
            DataItemBase customer = item as DataItemBase;

            // A blank query shows everything, and items that are not DataItemBase always pass.
            // Otherwise an item passes on a case-insensitive substring match in Category or Key,
            // so "scan" matches category "SCAN".
            return string.IsNullOrWhiteSpace(Query)
                   || customer == null
                   || customer.Category.IndexOf(Query, StringComparison.OrdinalIgnoreCase) >= 0
                   || customer.Key.IndexOf(Query, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void LoadData(string json)
        {
            // Wrapping the content in a "root" element gives the XML a single document element.
            XmlDoc = JsonConvert.DeserializeXmlNode(json, @"root");
            // JObject.Parse requires a JSON object at the top level; any other JSON value throws
            // here.
            var jsonDoc = JObject.Parse(json);
            // "$..*" selects every descendant, and !HasValues keeps only leaves: primitive values
            // and empty arrays or objects.
            IEnumerable<JToken> tokens = jsonDoc.SelectTokens("$..*").Where(t => !t.HasValues);
            // Paths are upper-cased to form keys, so two paths differing only in case, such as "a"
            // and "A", collide and make ToDictionary throw.
            Dictionary<string, string> dictionary = tokens.ToDictionary(t => t.Path.ToUpper(), t => t.ToString());
            Values.Clear();
            foreach (var item in dictionary)
            {
                // The path "SCAN.RESULT.NAME" gives category "SCAN" and key "RESULT.NAME", while a
                // top-level "ID" gives category "Default" and key "ID".
                var split = item.Key.Split('.');
                string category = split.Length > 1 ? split.FirstOrDefault() : "Default";
                string key = split.Length > 1 ? string.Join(".", split.Skip(1)) : split.FirstOrDefault();

                // The check order matters: a value that parses as a date becomes a date item
                // before the URL and boolean checks are tried, and anything left over becomes
                // text.
                if (IsDateTime(item.Value))
                {
                    // Parse uses the same culture rules as TryParse in IsDateTime, so a value
                    // accepted there parses here.
                    Values.Add(new DateTimeItem(category, key, DateTime.Parse(item.Value)));
                }
                else if (IsUrl(item.Value))
                {
                    Values.Add(new UrlItem(category, key, item.Value));
                }
                else if (IsBoolean(item.Value))
                {
                    Values.Add(new BoolItem(category, key, bool.Parse(item.Value)));
                }
                else
                {
                    Values.Add(new TextItem(category, key, item.Value));
                }
            }

            // The report list is built separately from the raw JSON string, not from the flattened
            // values.
            IEnumerable<UnifiedReportViewModel> reportItems = UnifiedReportConverter.Convert(json);
            Reports.Clear();
            foreach (var reportItem in reportItems)
            {
                Reports.Add(reportItem);
            }
        }

        private static bool IsDateTime(string value)
        {
            DateTime datetime;
            return DateTime.TryParse(value, out datetime);
        }

        private static bool IsBoolean(string value)
        {
            bool boolean;
            return bool.TryParse(value, out boolean);
        }

        private static bool IsUrl(string value)
        {
            return Uri.IsWellFormedUriString(value, UriKind.Absolute);
        }
    }
}
