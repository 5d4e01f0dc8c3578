using System;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    public interface IDialogOptions
    {
        String Title { get; set; }

        DialogButton[] Buttons { get; set; }

        Boolean[] ButtonsCanExecute { get; set; }

        /// <summary>
        /// Receives the view model and the clicked button. Returning false keeps the dialog open.
        /// </summary>
        Func<Object, DialogButton, Boolean> Click { get; set; }

        /// <summary>
        /// Receives the view model before its view is created.
        /// </summary>
        Action<Object> Init { get; set; }

        /// <summary>
        /// Receives the view model once the dialog is loaded.
        /// </summary>
        Action<Object> Load { get; set; }

        Boolean AllowResize { get; set; }

        Boolean IsModal { get; set; }

        Boolean OpenMaximized { get; set; }

        Window Owner { get; set; }

        Boolean IsGlobalScrollViewerEnabled { get; set; }

        String[] ButtonText { get; set; }

        String AutomationId { get; set; }
    }
}
