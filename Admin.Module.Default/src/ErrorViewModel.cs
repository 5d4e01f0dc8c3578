/*
 * Shared view model that holds the error text shown in an ErrorView. Between Attach and Dettach it
 * listens on the messenger for client tree selection events. Each selection stores the selected
 * item and clears the error text.
 */
using System.ComponentModel.Composition;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using Dalnolio.AntiVirus.Business.Admin.Module.Default.Views;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
    /// <summary>
    /// Shared means MEF hands out one instance per container, so every importer sees the same
    /// ErrorText.
    /// </summary>
    [Export(typeof(IErrorViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ErrorViewModel : ViewModel, IErrorViewModel
    {
        private protected readonly IMessenger _messenger;
        private protected readonly IAdminServiceSettings _serviceSettings;

        private ClientTreeSelectEventParam _currentTreeItem;

        public ErrorView View { get; }


        public string ErrorText
        {
            get { return GetValue<string>(nameof(ErrorText), string.Empty); }
            set { SetValue(nameof(ErrorText), value); }
        }

        [ImportingConstructor]
        public ErrorViewModel(IMessenger messenger, IAdminServiceSettings serviceSettings)
        {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            View = new ErrorView { DataContext = this };
        }

        /// <summary>
        /// Must be paired with Dettach, because the messenger keeps a reference to the handler
        /// until then.
        /// </summary>
        public void Attach()
        {
            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void Dettach()
        {
            _messenger.Unsubscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }
        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // A null event is ignored and leaves both the stored item and the text unchanged.
            if (e == null)
            {
                return;
            }
            _currentTreeItem = e.Param;
            // A new selection wipes any error left over from the previous tree item.
            this.ErrorText = string.Empty;
        }

    }
}
