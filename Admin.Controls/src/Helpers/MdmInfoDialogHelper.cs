/*
 * Shows a read-only text dialog titled from the "Common.MdmTitle" resource and holding the
 * "Common.NoLongerSupportedMsg" text, and can ask the client tree to select a given node. The Init
 * callback initialises the dialog view model with the prepared parameters, and the Click callback
 * decides what each button does.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
    public static class MdmInfoDialogHelper
    {
        public static void ShowDialog(IUIVisualizerService uiVisualizer, IMessenger messenger, ClientTreeItem mdmNode, object owner)
        {
            string mdmInfoText = ResHelper<Res>.Get("Common.NoLongerSupportedMsg");

            ShowTextContentDialogViewModelParams dialogParams = new ShowTextContentDialogViewModelParams
            {
                Text = mdmInfoText,
                IsReadOnly = true,
                MinHeight = 200,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                BorderThickness = 1
            };

            // Init casts with as, so a view model of another type skips initialisation instead of
            // throwing.
            uiVisualizer.ShowDialogModel<IShowTextContentDialogViewModel>(
                owner: owner, 
                options: new DialogOptions
                {
                    Title = ResHelper<Res>.Get("Common.MdmTitle"),
                    Init = o =>
                    {
                        (o as IShowTextContentDialogViewModel)?.Init(dialogParams);
                    },
                    Buttons = new[] {
                        DialogButton.Custom1,
                        DialogButton.Cancel
                    },
                    ButtonText = new string[] {
                        ResHelper<Res>.Get("Common.Cancel"),
                        ResHelper<Res>.Get("Common.ToMDMNode")
                    },
                    ButtonsCanExecute = new[] {
                        true,
                        true
                    },
                    Click = (_, button) =>
                    {
                        // Only the DialogButton.Cancel button, and only with a non-null node,
                        // publishes SelectClientTreeItemEvent for that node's IDParam. Every
                        // button, Custom1 included, returns true.
                        if (button == DialogButton.Cancel && mdmNode != null)
                        {
                            messenger.Publish(new SelectClientTreeItemEvent(mdmNode.IDParam), false);
                        }
                        return true;
                    }
                }
            );

        }
    }
}
