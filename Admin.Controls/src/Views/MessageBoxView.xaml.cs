/*
 * Content of the application's message box, exported through MEF as a new instance per import. A
 * caller sets the message and icon, can optionally receive a localized title that matches the
 * icon, and can add a help link. The icon is drawn as a font glyph from application resources, in
 * a colour chosen by severity. Clicking the link opens it outside the application.
 */
using UIVisualizerService = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Views;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Views
{
    [Export(typeof (IMessageBoxView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MessageBoxView : IMessageBoxView
    {
        public MessageBoxView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The title comes from the same icon value: Information, Question, Error and Warning map
        /// to localized captions, and any other value gives an empty title.
        /// </summary>
        public void Set(string message, UIVisualizerService.CustomDialogIcons icon, out string title)
        {
            title = this.GetTitle(icon);
            this.Set(message, icon);
        }

        public void Set(string message, UIVisualizerService.CustomDialogIcons icon)
        {
            this._tb.Text = message ?? string.Empty;
            this.SetImage(icon);
        }

        /// <summary>
        /// Icon values without a case leave the placeholder's glyph and colour as they were set in
        /// markup or by an earlier call.
        /// </summary>
        private void SetImage(UIVisualizerService.CustomDialogIcons icon)
        {
            switch (icon)
            {
                case UIVisualizerService.CustomDialogIcons.Information:
                    // FindResource throws if the key is absent, so every glyph key used here must
                    // be defined in the application resources.
                    this.ImagePlaceholder.Text = Application.Current.FindResource("Vellenia-Glyph-Info").ToString();
                    this.ImagePlaceholder.Foreground = Brushes.Blue;
                    break;

                case UIVisualizerService.CustomDialogIcons.Question:
                    this.ImagePlaceholder.Text = Application.Current.FindResource("Vellenia-Glyph-Question").ToString();
                    this.ImagePlaceholder.Foreground = Brushes.Blue;
                    break;

                case UIVisualizerService.CustomDialogIcons.Error:
                    this.ImagePlaceholder.Text = Application.Current.FindResource("Vellenia-Glyph-Prohibited").ToString();
                    this.ImagePlaceholder.Foreground = Brushes.Red;
                    break;

                case UIVisualizerService.CustomDialogIcons.Warning:
                    this.ImagePlaceholder.Text = Application.Current.FindResource("Vellenia-Glyph-Warning_Alert").ToString();
                    this.ImagePlaceholder.Foreground = Brushes.Yellow;
                    break;
            }
        }

        private string GetTitle(UIVisualizerService.CustomDialogIcons icon)
        {
            switch (icon)
            {
                case UIVisualizerService.CustomDialogIcons.Information:
                    return ResHelper<Resources.Res>.Get("Common.Information");
                case UIVisualizerService.CustomDialogIcons.Question:
                    return ResHelper<Resources.Res>.Get("Common.Confirm");
                case UIVisualizerService.CustomDialogIcons.Error:
                    return ResHelper<Resources.Res>.Get("Common.Error");
                case UIVisualizerService.CustomDialogIcons.Warning:
                    return ResHelper<Resources.Res>.Get("Common.Warning");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A null or blank link leaves the additional-info area hidden. A non-blank value must be
        /// an absolute URI, because the Uri constructor throws otherwise.
        /// </summary>
        public void SetLink(string link)
        {
            if (string.IsNullOrWhiteSpace(link))
            {
                return;
            }
            this.AdditionalInfo.Visibility = Visibility.Visible;
            this.AdditionalInfoLink.NavigateUri = new Uri(link);
            this.AdditionalInfoLink.DataContext = link;
            this.AdditionalInfoLink.RequestNavigate += this.AdditionalInfoLink_RequestNavigate;
        }

        private void AdditionalInfoLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Process.Start with a URI string hands it to the shell, which opens it in the
            // system's default handler for that scheme.
            Process.Start(e.Uri.ToString());
        }
    }
}
