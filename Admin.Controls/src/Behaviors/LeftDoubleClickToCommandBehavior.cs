/*
 * Turns a double click on a ContentControl into a parameterless command call, and marks the double
 * click handled whether or not the command runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    public class LeftDoubleClickToCommandBehavior : Behavior<ContentControl>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(LeftDoubleClickToCommandBehavior), new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttached()
        {
            // Removing before adding keeps a repeated OnAttached from subscribing the handler
            // twice.
            this.AssociatedObject.PreviewMouseDoubleClick -= this.AssociatedObjectOnPreviewMouseDoubleClick;
            this.AssociatedObject.PreviewMouseDoubleClick += this.AssociatedObjectOnPreviewMouseDoubleClick;

            base.OnAttached();
        }

        private void AssociatedObjectOnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A null command counts as not executable; CanExecute and Execute both get a null
            // parameter.
            if (this.Command?.CanExecute(null) ?? false)
            {
                this.Command.Execute(null);
            }

            // Set unconditionally, so the double click is consumed even when there is no command
            // or it cannot run.
            e.Handled = true;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewMouseDoubleClick -= this.AssociatedObjectOnPreviewMouseDoubleClick;

            base.OnDetaching();
        }
    }
}
