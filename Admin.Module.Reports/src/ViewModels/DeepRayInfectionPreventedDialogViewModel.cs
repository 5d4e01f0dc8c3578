/*
 * Shows a prevented DeepRay infection from a report item. InitView decodes the item's base64
 * extended data as UTF-16 text, parses it as JSON, and fills a description and a multi-line
 * details text, which the view built in the constructor displays. The copy command puts the
 * details text on the clipboard, so InitView has to run first for there to be anything to copy.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Newtonsoft.Json.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// NonShared means every import gets a fresh instance with its own view, so two open dialogs
    /// never share their text.
    /// </summary>
    [Export(typeof(IDeepRayInfectionPreventedDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeepRayInfectionPreventedDialogViewModel : ViewModel, IDeepRayInfectionPreventedDialogViewModel
    {
        public string DeepRayDetails
        {
            get => GetValue<string>();
            private set => SetValue(value);
        }

        public string DeepRayDescription
        {
            get => GetValue<string>();
            private set => SetValue(value);
        }

        public ICommand CopyToClipBoardCommand { get; }

        public Control View { get; }

        [ImportingConstructor]
        public DeepRayInfectionPreventedDialogViewModel()
        {
            CopyToClipBoardCommand = new DelegateCommand(OnCopyToClipBoard);
            // The view's DataContext is this instance, so its bindings to both text properties and
            // the copy command resolve here.
            View = new DeepRayInfectionPreventedDialog { DataContext = this };
        }

        public void InitView(ReportItem reportItem)
        {
            try
            {
                // The JSON must hold "threat", "footer" and a "data.processes" array. A missing
                // key gives null, and indexing into null throws, which the catch swallows.
                var deepRayObject = JObject.Parse(reportItem.ExtendedData.DecodeBase64(Encoding.Unicode));
                // Select is lazy and only runs at string.Join, so a bad process entry fails after
                // DeepRayDescription is already assigned. Either way, properties not yet reached
                // keep their previous values.
                var processes = deepRayObject["data"]["processes"]
                                .Select(item =>
                                    $"{item["path"]} ({ResHelper<Res>.Get("ReportsView.tblPid")} {item["pid"]})");

                DeepRayDescription = string.Format(ResHelper<Res>.Get("ReportsView.DeepRayDescription"),
                                                   deepRayObject["threat"]);
                DeepRayDetails = string.Join("\n", processes);
                // Produces the process lines, then a blank line, then the localized
                // additional-info label and the footer.
                DeepRayDetails += "\n\n" + ResHelper<Res>.Get("ReportsView.lblAdditionalInfo") + " " + deepRayObject["footer"];
            }
            catch (Exception)
            {
            }
        }

        private void OnCopyToClipBoard(object obj)
        {
            Clipboard.SetDataObject(DeepRayDetails);
        }
    }
}
