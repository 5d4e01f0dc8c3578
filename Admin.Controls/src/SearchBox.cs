/*
 * A text box that delays reporting its text. Each edit restarts a one-second dispatcher timer, and
 * when the timer fires the control raises a bubbling DelayedTextChanged event with the last
 * reported text and the current text. The template's cancel button, or Escape with non-empty text,
 * clears the box and reports at once. Return with non-empty text reports at once without clearing.
 * _timerEnabled lets ResetInput clear the text without the resulting TextChanged starting a new
 * timer. _oldText holds the text last reported, so it starts as null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    [TemplatePart(Name = "PART_Description", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Cancel", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CancelIcon", Type = typeof(Path))]
    [TemplatePart(Name = "PART_Icon", Type = typeof(Path))]
    public class SearchBox : TextBox
    {
        static SearchBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox), new FrameworkPropertyMetadata(typeof(SearchBox)));
        }

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(
                "Description", 
                typeof(string),
                typeof(SearchBox),
                new PropertyMetadata("Search...")
            );

        public static readonly RoutedEvent DelayedTextChangedEvent =
            EventManager.RegisterRoutedEvent("DelayedTextChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<string>), typeof(SearchBox));

        public event RoutedPropertyChangedEventHandler<string> DelayedTextChanged
        {
            add => AddHandler(DelayedTextChangedEvent, value);
            remove => RemoveHandler(DelayedTextChangedEvent, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        private Button _btnPartCancel;
        private readonly DispatcherTimer _timer;
        private bool _timerEnabled = true;
        private string _oldText;

        public SearchBox()
        {
            TextChanged += OnTextChangedHandler;
            _timer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(1)};
            _timer.Tick += TimerTick;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unhooks the previous cancel button when the template is applied again, so one click
            // is not handled twice.
            if (_btnPartCancel != null)
                _btnPartCancel.Click -= OnCancelClick;

            _btnPartCancel = GetTemplateChild("PART_Cancel") as Button;
            if (_btnPartCancel != null)
                _btnPartCancel.Click += OnCancelClick;
        }


        /// <summary>
        /// ResetInput sets Text while the flag is false, so its TextChanged stops the timer without
        /// restarting it. The flag is then set back for the next edit.
        /// </summary>
        protected void OnTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            _timer.Stop();
            if (_timerEnabled) _timer.Start();
            _timerEnabled = true;
        }

        private void RaiseDelayedTextChangedEvent()
        {
            // The old value is the last reported text, not the text before the latest keystroke.
            // For example, typing "ab" and then pausing reports null to "ab", not "a" to "ab".
            RaiseEvent(new RoutedPropertyChangedEventArgs<string>(_oldText, Text, DelayedTextChangedEvent));
            _oldText = Text;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Stopping first makes each pause raise one event instead of one every second.
            _timer.Stop();
            RaiseDelayedTextChangedEvent();
        }

        private void ResetInput()
        {
            _timer.Stop();
            _timerEnabled = false;
            Text = string.Empty;
            RaiseDelayedTextChangedEvent();
        }

        private void OnCancelClick(object sender, RoutedEventArgs args)
        {
            ResetInput();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Escape on an empty box does nothing and is left unhandled.
            if (e.Key == Key.Escape && Text.Length > 0)
            {
                ResetInput();
                e.Handled = true;
            }

            if (e.Key == Key.Return && Text.Length > 0)
            {
                // Stops any pending tick so the same text is not reported a second time a moment
                // later.
                _timer.Stop();
                RaiseDelayedTextChangedEvent();
                e.Handled = true;
            }
        }
    }
}
