/*
 * A user control that shows a message with a status look chosen by its Type. Each change of Type
 * runs a callback that sets BorderColor, a glyph string from application resources and a
 * StatusText from ResHelper. Error, Warning and Success each have their own color, glyph and text,
 * and any other value gets the blue information look. Type is registered without an explicit
 * default value, so its callback does not run until Type is first set to a different value. That
 * is why the constructor applies the look itself once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    ///     Interaction logic for InfoBox.xaml
    /// </summary>
    public partial class InfoBox : UserControl
    {
        /// <summary>
        /// Text defaults to an empty string. BorderColor, VelleNiaIcon and StatusText have no
        /// registered default and are filled only by UpdateAppearanceBasedOnType.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string),
            typeof(InfoBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
            nameof(Type), typeof(InfoBoxType),
            typeof(InfoBox), new PropertyMetadata(OnInfoBoxChanged));

        /// <summary>
        /// WPF calls this only when the value really changes. Writing the new value back to Type
        /// sets what it already holds, so the callback does not run again.
        /// </summary>
        private static void OnInfoBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is InfoBox infoBox)) return;

            infoBox.Type = (InfoBoxType)e.NewValue;
            infoBox.UpdateAppearanceBasedOnType();
        }

        public InfoBoxType Type
        {
            get => (InfoBoxType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        /// <summary>
        /// A value set from outside holds only until the next change of Type, which overwrites it.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty = DependencyProperty.Register(
            nameof(BorderColor), typeof(Brush), typeof(InfoBox));

        public Brush BorderColor
        {
            get => (Brush)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public static readonly DependencyProperty VelleNiaIconProperty = DependencyProperty.Register(
            nameof(VelleNiaIcon), typeof(string), typeof(InfoBox));

        public string VelleNiaIcon
        {
            get => (string)GetValue(VelleNiaIconProperty);
            set => SetValue(VelleNiaIconProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register(
            nameof(StatusText), typeof(string), typeof(InfoBox));

        public string StatusText
        {
            get => (string)GetValue(StatusTextProperty);
            set => SetValue(StatusTextProperty, value);
        }

        private void UpdateAppearanceBasedOnType()
        {
            // Each case creates a new brush. For example, Error gets RGB (194, 14, 26) and the
            // default case gets (0, 120, 212).
            switch (Type)
            {
                case InfoBoxType.Error:
                    BorderColor = new SolidColorBrush(Color.FromRgb(194, 14, 26));
                    // Glyphs come from application resources. A missing key or a non-string entry
                    // leaves VelleNiaIcon null.
                    VelleNiaIcon = Application.Current.Resources["Vellenia-Glyph-Inactive"] as string;
                    StatusText = ResHelper<Res>.Get("Common.Error");
                    break;
                case InfoBoxType.Warning:
                    BorderColor = new SolidColorBrush(Color.FromRgb(227, 166, 54));
                    VelleNiaIcon = Application.Current.Resources["Vellenia-Glyph-Warning_Alert"] as string;
                    StatusText = ResHelper<Res>.Get("Common.Warning");
                    break;
                case InfoBoxType.Success:
                    BorderColor = new SolidColorBrush(Color.FromRgb(59, 101, 25));
                    VelleNiaIcon = Application.Current.Resources["Vellenia-Glyph-OK_Active"] as string;
                    StatusText = ResHelper<Res>.Get("Common.Success");
                    break;
                default:
                    BorderColor = new SolidColorBrush(Color.FromRgb(0, 120, 212));
                    VelleNiaIcon = Application.Current.Resources["Vellenia-Glyph-Info"] as string;
                    StatusText = ResHelper<Res>.Get("Common.Information");
                    break;
            }
        }

        public InfoBox()
        {
            // Runs before InitializeComponent so that these properties already hold the
            // fallback look when the XAML first reads them.
            UpdateAppearanceBasedOnType();
            InitializeComponent();
        }
    }
}
