/*
 * Extends the Telerik RadButton with four dependency properties (badge content, a label, a badge
 * style and badge visibility) for bindings and styles to read. The class has no logic of its own
 * and only stores these values through the dependency property system.
 */
using System.Windows;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// RadButton with additional BadgeContent
    /// </summary>
    public class BadgeButton : RadButton
    {
        #region [DependencyProperty]
        /// <summary>
        /// BadgeContent
        /// </summary>
        public static readonly DependencyProperty BadgeContentProperty =
            DependencyProperty.Register("BadgeContent", typeof(object), typeof(BadgeButton), null);

        /// <summary>
        /// BadgeContent
        /// </summary>
        public object BadgeContent
        {
            // Registered with no metadata, so this reads null until a value is set or bound.
            get { return GetValue(BadgeContentProperty); }
            // Any object is accepted, so a count, a string or a visual can serve as the badge.
            set { SetValue(BadgeContentProperty, value); }
        }

        /// <summary>
        /// Label dependency property.
        /// </summary>       
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(BadgeButton), null);

        /// <summary>
        /// Label
        /// </summary>
        public string Label
        {
            // The stored value is cast to string, which is also the registered type, so the cast
            // matches whatever the property system accepts.
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// BadgeStyle
        /// </summary>
        public static readonly DependencyProperty BadgeStyleProperty =
            DependencyProperty.Register("BadgeStyle", typeof(Style), typeof(BadgeButton), null);

        /// <summary>
        /// BadgeStyle
        /// </summary>
        public Style BadgeStyle
        {
            // This is null until set, which leaves the badge with whatever styling applies by
            // default.
            get { return (Style)GetValue(BadgeStyleProperty); }
            set { SetValue(BadgeStyleProperty, value); }
        }

        /// <summary>
        /// BadgeContentVisibility
        /// </summary>
        public static readonly DependencyProperty BadgeContentVisibilityProperty =
            DependencyProperty.Register("BadgeContentVisibility", typeof(Visibility), typeof(BadgeButton), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// BadgeContentVisibility
        /// </summary>
        public Visibility BadgeContentVisibility
        {
            // The metadata default is Collapsed, so the badge stays hidden until this is set to
            // Visible.
            get { return (Visibility)GetValue(BadgeContentVisibilityProperty); }
            // Visibility is stored separately from BadgeContent, so setting content alone does not
            // show the badge.
            set { SetValue(BadgeContentVisibilityProperty, value); }
        }
        #endregion
    }
}
