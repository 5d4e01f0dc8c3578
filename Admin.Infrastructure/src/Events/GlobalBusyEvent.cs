/*
 * Describes a busy state, with optional Message and Source text that can be set after
 * construction.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class GlobalBusyEvent
    {
        public bool IsBusy { get; private set; }
        public Guid TaskId { get; private set; }

        public string Message { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Always marks the state as busy and ties it to the given task id.
        /// </summary>
        public GlobalBusyEvent(Guid taskId)
        {
            IsBusy = true;
            TaskId = taskId;
        }

        /// <summary>
        /// Uses Guid.Empty as the task id, so this form names no specific task.
        /// </summary>
        public GlobalBusyEvent(bool isBusy)
        {
            IsBusy = isBusy;
            TaskId = Guid.Empty;
        }
    }
}
