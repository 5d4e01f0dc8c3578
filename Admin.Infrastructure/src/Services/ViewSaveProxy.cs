/*
 * Keeps weak references to views that can save themselves and, on request, saves them one after
 * another on a background task. It then drops all registrations and optionally runs a callback on
 * the caller's synchronization context. Register and Unregister prune entries whose view has been
 * collected, and every access to the list happens under one lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    [Export(typeof (IViewSaveProxy))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ViewSaveProxy : IViewSaveProxy
    {
        private readonly IUISyncContext _uiSync;
        /// <summary>
        /// Weak references let registered views be garbage collected without an Unregister call.
        /// </summary>
        private readonly List<WeakReference> _views = new List<WeakReference>();
        private readonly object _viewsLock = new object();

        [ImportingConstructor]
        public ViewSaveProxy(IUISyncContext uiSync)
        {
            _uiSync = uiSync;
        }

        public void Register(IViewSave view)
        {
            lock (_viewsLock)
            {
                _views.RemoveAll(v => v.Target == null);
                _views.Add(new WeakReference(view));
            }
        }

        /// <summary>
        /// Removes only the first entry whose target equals the view.
        /// </summary>
        public void Unregister(IViewSave view)
        {
            lock (_viewsLock)
            {
                _views.RemoveAll(v => v.Target == null);
                for (var i = 0; i < _views.Count; i++)
                {
                    if (!view.Equals(_views[i].Target))
                        continue;

                    _views.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns at once, without calling action, when nothing is registered. Views are saved
        /// from a snapshot, and each returned task is waited on before the next view starts;
        /// afterwards the list is cleared. A non-null action needs a current SynchronizationContext
        /// and runs even if a save throws.
        /// </summary>
        public void Save(Action action)
        {
            lock (_viewsLock)
            {
                if (_views.Count < 1)
                    return;
            }

            var saveTasks = Task.Factory.StartNew(
                () =>
                {
                    List<WeakReference> snapshot;
                    lock (_viewsLock)
                    {
                        snapshot = new List<WeakReference>(_views);
                    }

                    foreach (var v in snapshot)
                    {
                        var save = v.Target as IViewSave;
                        if (save == null)
                            continue;

                        var task = save.Save(null);
                        if (task != null)
                            task.Wait();
                    }
                    lock (_viewsLock)
                    {
                        _views.Clear();
                    }
                });

            if (action != null)
            {
                saveTasks
                    .ContinueWith(
                        t => action(),
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }
}
