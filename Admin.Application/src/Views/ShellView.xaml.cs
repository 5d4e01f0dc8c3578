/*
 * Top-level shell window. It subscribes to InitViewEvent before its XAML loads and then sets its
 * XAML language from the current culture, which Bootstrapper.Init chose. When loaded, it sizes
 * itself to 80% of the working area of the screen under the mouse cursor.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Forms;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Point = System.Drawing.Point;
using Screen = System.Windows.Forms.Screen;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Views
{
    /// <summary>
    ///     Interaction logic for ShellView.xaml
    /// </summary>
    public partial class ShellView: Window
    {
        public ShellView()
        {
            CompositionResolver.Instance.Resolve<IMessenger>().Subscribe<InitViewEvent>(InitView);
            InitializeComponent();
        }

        /// <summary>
        /// Example: a 1920 by 1040 working area gives a 1536 by 832 window; Convert.ToInt32 rounds
        /// the scaled values.
        /// </summary>
        private void SetWindowSize()
        {
            var cursor = System.Windows.Forms.Cursor.Position;
            var currentScreen = Screen.FromPoint(new Point(cursor.X, cursor.Y));
            var x = currentScreen.WorkingArea.Width;
            var y = currentScreen.WorkingArea.Height;

            this.Width = Convert.ToInt32(x * 0.8);
            this.Height = Convert.ToInt32(y * 0.8);
        }

        /// <summary>
        /// WPF elements format bindings with en-US unless Language is set, so this aligns dates and
        /// numbers with the chosen culture.
        /// </summary>
        public void InitView(InitViewEvent e)
        {
            Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        private void ShellView_OnLoaded(object sender, RoutedEventArgs e)
        {
            SetWindowSize();
        }
    }
}
