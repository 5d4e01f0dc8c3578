/*
 * Runs a bound command when a chosen key, or an alternate key, is pressed or released within the
 * associated element. TriggerOnDown decides whether key-down or key-up is watched, and SetHandled
 * optionally stops further handling of a matching key.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public class InputKeyBinding : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InputKeyBinding),
                new PropertyMetadata(null));

        public static readonly DependencyProperty SetHandledProperty =
            DependencyProperty.Register("SetHandled", typeof(bool), typeof(InputKeyBinding),
                new PropertyMetadata(false));

        public static readonly DependencyProperty TriggerOnDownProperty =
            DependencyProperty.Register("TriggerOnDown", typeof(bool), typeof(InputKeyBinding),
                new PropertyMetadata(false));

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool SetHandled
        {
            get => (bool) GetValue(SetHandledProperty);
            set => SetValue(SetHandledProperty, value);
        }

        public bool TriggerOnDown
        {
            get => (bool) GetValue(TriggerOnDownProperty);
            set => SetValue(TriggerOnDownProperty, value);
        }

        /// <summary>
        /// These are plain properties, not dependency properties, so they can't be bound; a key
        /// left unset is Key.None.
        /// </summary>
        public Key Key { get; set; }
        public Key AlternateKey { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            // TriggerOnDown is read once here. Preview events tunnel, so the element sees the key
            // before the focused descendant it contains does.
            if (TriggerOnDown)
                AssociatedObject.PreviewKeyDown += OnKey;
            else
                AssociatedObject.PreviewKeyUp += OnKey;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Unhooks whichever event the current TriggerOnDown names, which matches the one
            // hooked in OnAttached only if the value hasn't changed since.
            if (TriggerOnDown)
                AssociatedObject.PreviewKeyDown -= OnKey;
            else
                AssociatedObject.PreviewKeyUp -= OnKey;
        }

        private void OnKey(object sender, KeyEventArgs e)
        {
            // The command runs with a null parameter, and only if CanExecute allows it.
            if (e.Key == Key || e.Key == AlternateKey)
                if (Command != null && Command.CanExecute(null))
                {
                    Command.Execute(null);
                    // Marking the preview event handled also keeps the paired KeyDown or KeyUp
                    // from reaching ordinary handlers.
                    if (SetHandled) e.Handled = true;
                }
        }
    }
}
