/*
 * Dashboard tile that adds settings, busy and refresh properties to RadTileViewItem and wires two
 * template buttons to one click handler. The template's settings button turns ShowSettingsView on.
 * The close button turns it off and then runs CommandRefresh when that command can execute. Button
 * handlers are reattached each time the template is applied, so the control works with any
 * template that supplies PART_Settings and PART_Close.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status
{
    [TemplatePart(Name = "PART_Settings", Type = typeof(Button))]
    [TemplatePart(Name = "PART_Close", Type = typeof(Button))]
    public class DashboardItem : RadTileViewItem
    {
        public static readonly DependencyProperty SettingsViewProperty = DependencyProperty.Register("SettingsView", typeof(object), typeof(DashboardItem), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowSettingsViewProperty = DependencyProperty.Register("ShowSettingsView", typeof(bool), typeof(DashboardItem), new PropertyMetadata(false));
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(DashboardItem), new PropertyMetadata(false));
        public static readonly DependencyProperty CommandRefreshProperty = DependencyProperty.Register("CommandRefresh", typeof(System.Windows.Input.ICommand), typeof(DashboardItem), new PropertyMetadata(null));
        /// <summary>
        /// Holds the current template's buttons so OnApplyTemplate can detach their Click handlers
        /// when the template is applied again. _btnPartOk holds the PART_Close button.
        /// </summary>
        private Button _btnPartSettings, _btnPartOk;

        public object SettingsView
        {
            get { return GetValue(SettingsViewProperty); }
            set { SetValue(SettingsViewProperty, value); }
        }

        public bool ShowSettingsView
        {
            get { return (bool)GetValue(ShowSettingsViewProperty); }
            set { SetValue(ShowSettingsViewProperty, value); }
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public System.Windows.Input.ICommand CommandRefresh
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandRefreshProperty); }
            set { SetValue(CommandRefreshProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // Detaching from the previous template's button first stops a reapplied template from
            // leaving the old button wired or attaching the handler twice.
            if (_btnPartSettings != null)
            {
                _btnPartSettings.Click -= this.OnButtonClick;
            }
            // The part is optional: if the template lacks it or it is not a Button, the field
            // becomes null and no handler is attached.
            _btnPartSettings = this.GetTemplateChild("PART_Settings") as Button;
            if (_btnPartSettings != null)
            {
                _btnPartSettings.Click += this.OnButtonClick;
            }

            if (_btnPartOk != null)
            {
                _btnPartOk.Click -= this.OnButtonClick;
            }
            _btnPartOk = this.GetTemplateChild("PART_Close") as Button;
            if (_btnPartOk != null)
            {
                _btnPartOk.Click += this.OnButtonClick;
            }
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            
            // Every click resets the flag from the button's Tag. A Tag of "Settings" shows the
            // settings view, and any other Tag, such as "Close", hides it.
            ShowSettingsView = (btn.Tag as string) == "Settings";

            // Only the "Close" button refreshes, and only when a command is bound and reports that
            // it can run with a null parameter.
            if ((btn.Tag as string) == "Close"
                && CommandRefresh != null
                && CommandRefresh.CanExecute(null))
            {
                CommandRefresh.Execute(null);
            }
        }
    }
}
