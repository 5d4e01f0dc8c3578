// Stand-in for the Blend SDK library System.Windows.Interactivity: only what the project uses.
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Runs its actions when the element raises the event named by EventName, passing the event's
    /// arguments.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);

        private EventInfo _event;
        private Delegate _handler;

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            // With no EventName set this stub hooks nothing, whereas the Blend EventTrigger's
            // EventName defaults to Loaded.
            if (AssociatedObject == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }

            _event = AssociatedObject.GetType().GetEvent(EventName);
            if (_event == null)
            {
                throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event {EventName}.");
            }

            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, OnEventMethod);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null && AssociatedObject != null)
            {
                _event.RemoveEventHandler(AssociatedObject, _handler);
            }

            _event = null;
            _handler = null;
            base.OnDetaching();
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }
}
