/*
 * Holds settings for a dialog as plain properties with no logic of their own. The constructor
 * gives a modal, non-resizable, non-maximized dialog with OK and Cancel both enabled and the
 * global scroll viewer on. Title, Owner, ButtonText, AutomationId and the Click, Init and Load
 * callbacks start null.
 */
using System;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    public class DialogOptions : IDialogOptions
    {
        public String Title
        {
            get;
            set;
        }

        public DialogButton[] Buttons
        {
            get;
            set;
        }

        public Boolean[] ButtonsCanExecute
        {
            get;
            set;
        }

        public Func<Object, DialogButton, Boolean> Click
        {
            get;
            set;
        }

        public Action<Object> Init
        {
            get;
            set;
        }

        public Action<Object> Load
        {
            get;
            set;
        }

        public Boolean AllowResize
        {
            get;
            set;
        }

        public Boolean IsModal
        {
            get;
            set;
        }

        public Boolean OpenMaximized
        {
            get;
            set;
        }

        public Window Owner
        {
            get;
            set;
        }

        public Boolean IsGlobalScrollViewerEnabled
        {
            get;
            set;
        }
        
        public String[] ButtonText
        {
            get;
            set;
        }

        public String AutomationId { get; set; }

        public DialogOptions()
        {
            // Buttons and ButtonsCanExecute both start with two entries, so a caller that replaces
            // one array should keep the other the same length.
            Buttons = new[] { DialogButton.OK, DialogButton.Cancel };
            ButtonsCanExecute = new[] { true, true };
            AllowResize = false;
            IsModal = true;
            OpenMaximized = false;
            IsGlobalScrollViewerEnabled = true;
        }
    }
}
