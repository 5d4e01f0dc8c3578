/*
 * Gives every FrameworkElement a handler for the Help command, which opens the online help address
 * from the admin settings, optionally with a topic anchor. Whether the command is enabled depends
 * on HelpNamespace being non-empty. The topic comes from the ContextId attached property, which
 * inherits down the element tree.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public static class HelpProvider
    {
        /// <summary>
        /// Inherits, so a value set on a container applies to all its descendants unless one of
        /// them sets its own.
        /// </summary>
        public static readonly DependencyProperty ContextIdProperty = DependencyProperty.RegisterAttached("ContextId",
            typeof(HelpContextId?), typeof(HelpProvider),
            new FrameworkPropertyMetadata((HelpContextId?)null, FrameworkPropertyMetadataOptions.Inherits));

        static HelpProvider()
        {
            // The binding is registered for the whole FrameworkElement class when HelpProvider is
            // first used, so Help raised from any element reaches these handlers.
            CommandManager.RegisterClassCommandBinding(
                typeof(FrameworkElement),
                new CommandBinding(
                    ApplicationCommands.Help,
                    Executed,
                    CanExecute));
        }

        public static string HelpNamespace { get; set; }

        public static HelpContextId? GetContextId(DependencyObject d)
        {
            return (HelpContextId?)d.GetValue(ContextIdProperty);
        }

        public static void SetContextId(DependencyObject d, HelpContextId? value)
        {
            d.SetValue(ContextIdProperty, value);
        }

        private static void CanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            if (sender is FrameworkElement)
            {
                // Help is enabled only once HelpNamespace has been set to a non-empty string.
                args.CanExecute = !string.IsNullOrEmpty(HelpNamespace);
            }
        }

        private static void Executed(object sender, ExecutedRoutedEventArgs args)
        {
            // The id is read from the element where the command originated; if that element has
            // none of its own, the value is inherited from its nearest ancestor.
            var contextId = GetContextId(args.OriginalSource as DependencyObject);
            var settings = CompositionResolver.Instance.Resolve<Infrastructure.Services.IAdminSettings>();
            ShowHelp(settings.OnlineHelpUrl, settings.OnlineHelpUseTopic, contextId); 
        }

        public static void ShowHelp(System.Uri uri, bool useTopic, HelpContextId? id = null)
        {
            var help = uri?.OriginalString ?? string.Empty;
            if (useTopic && id.HasValue)
            {
                // With useTopic and an id, the id's string form is appended after #topicId=; with
                // useTopic false or no id, the address is opened unchanged.
                help += $"#topicId={id.Value}";
            }

            // Nothing is started when uri is null or its original string is empty.
            if (uri!= null && help.Length > 0)
            {
                Process.Start(help);
            }
        }
    }
}
