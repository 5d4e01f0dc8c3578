/*
 * Tracks the current admin module and the last submodule chosen in each module, remembers the
 * latest client-tree selection, and puts a module switch behind an optional save prompt. The
 * constructor subscribes to ClientTreeSelectedEvent and keeps a deep copy of each selection. The
 * Activate methods publish that copy again when a view becomes active, so the newly shown view
 * gets the same selection. SaveSettingsIfNecessary publishes the change request first and only
 * then reads ChangeModuleMessage to choose between switching at once and asking the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    [Export(typeof(IModuleContextService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ModuleContextService : IModuleContextService
    {
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IMessenger _messenger;
        private readonly IViewSaveProxy _saveProxy;

        private string _changeModuleMessage;

        /// <summary>
        /// Remembers the last submodule per module, so returning to a module brings its submodule
        /// back.
        /// </summary>
        private readonly Dictionary<ModuleType, Enum> _modules = new Dictionary<ModuleType, Enum>();

        public object InstallClients { get; set; }

        public string ChangeModuleMessage
        {
            get { return _changeModuleMessage; }
            set { _changeModuleMessage = value; }
        }

        /// <summary>
        /// Static, so one flag covers every instance. A request that arrives while the prompt is
        /// open is dropped and its action never runs.
        /// </summary>
        private static bool _saveDlgIsOpen;
        private static readonly object _saveDlgLock = new object();

        public ClientTreeSelectEventParam SelectedClientTree { get; set; }

        public ModuleType CurrentModule { get; set; }

        public Enum CurrentSubModule
        {
            // Null when no module is current or the module never had a submodule; the setter
            // ignores ModuleType.None.
            get { return (CurrentModule != ModuleType.None) && _modules.ContainsKey(CurrentModule) ?  _modules[CurrentModule] : null; }
            set
            {
                if (CurrentModule != ModuleType.None)
                    _modules[CurrentModule] = value;
            }
        }

        [ImportingConstructor]
        public ModuleContextService(IUIVisualizerService uiVisualizer,
                                    IMessenger messenger,
                                    IViewSaveProxy saveProxy)
        {
            _uiVisualizer = uiVisualizer;
            _messenger = messenger;
            _saveProxy = saveProxy;

            _messenger.Subscribe<ClientTreeSelectedEvent>(OnClientTreeSelected);
        }

        public void OnClientTreeSelected(ClientTreeSelectedEvent e)
        {
            // A deep copy, so later changes to the publisher's object don't alter the stored
            // selection.
            SelectedClientTree = e.Param.DeepClone();
        }


        public void SaveSettingsIfNecessary(RequestModuleChangeEvent requestModuleChangeEvent, Action action)
        {
            lock (_saveDlgLock)
            {
                if (!_saveDlgIsOpen)
                {
                    _messenger.Publish(requestModuleChangeEvent, true);

                    if (string.IsNullOrEmpty(ChangeModuleMessage))
                    {
                        action();
                        return;
                    }

                    _saveDlgIsOpen = true;
                    // Yes saves and then switches in Save's callback. No clears the message so it
                    // isn't asked again, and switches at once. The flag is reset in the callback,
                    // which may run after the lock has been released.
                    _uiVisualizer.ShowYesNo(ChangeModuleMessage, CustomDialogIcons.Question, (r) =>
                    {
                        if (r == CustomDialogResults.Yes)
                        {
                            requestModuleChangeEvent.Cancel = false;

                            _saveProxy.Save(() =>
                            {
                                action();
                            });
                        }
                        else
                        {
                            ChangeModuleMessage = string.Empty;
                            action();
                        }

                        _saveDlgIsOpen = false;
                    });
                }
            }
        }

        public void ActivateCurrentModule(bool isActive, object tag)
        {
            if (CurrentModule != ModuleType.None)
            {
                _messenger.Publish(new ModuleActivateEvent(CurrentModule, isActive) { Tag = tag }, false);
            }

            if (CurrentSubModule != null)
            {
                _messenger.Publish(new ModuleActivateEvent(CurrentSubModule, isActive) { Tag = tag }, false);
            }

            // With no submodule current, the module itself receives the stored selection.
            if (isActive && SelectedClientTree != null && CurrentSubModule == null)
                _messenger.Publish(new ClientTreeSelectedEvent(SelectedClientTree), false);
        }

        

        /// <summary>
        /// Does nothing unless a submodule is current; the selection is republished only on
        /// activation.
        /// </summary>
        public void ActivateCurrentSubModule(bool isActive, object tag)
        {
            if (CurrentSubModule != null)
            {
                _messenger.Publish(new ModuleActivateEvent(CurrentSubModule, isActive) { Tag = tag}, false);

                if (isActive && SelectedClientTree != null)
                    _messenger.Publish(new ClientTreeSelectedEvent(SelectedClientTree), false);
            }
        }
    }
}
