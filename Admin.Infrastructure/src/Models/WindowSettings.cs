/*
 * Holds a window's state as an integer and its bounds as the text "left|top|width|height" so they
 * can be stored and compared. The static Get overloads capture both from a WPF Window or a
 * RadWindow. The Apply overloads parse the text back and restore the bounds, then the state.
 * Equals compares state and location, GetHashCode passes the same two members to CalcHash, and
 * DeepClone uses CloneValueTypes.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Integer = System.Int32;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// Serializes the window state and location.
    /// </summary>
    public sealed class WindowSettings : Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDeepCloneable<Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models.WindowSettings>
    {
        /// <summary>
        /// Gets or sets the window state.
        /// </summary>
        public Integer State { get; set; }
        /// <summary>
        /// Gets or sets the window location.
        /// </summary>
        public String Location { get; set; }
        /// <summary>
        /// Check if the specified object is the same.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>True if the objects are identical.</returns>
        public override Boolean Equals(Object obj)
        {
            if (obj is WindowSettings ws) {
                if (object.ReferenceEquals(this, ws)) {
                    return true;
                }
                // Locations are compared ordinally ignoring case. Two null locations count as
                // equal, and null against any string does not.
                return State == ws.State && String.Compare(Location, ws.Location, StringComparison.OrdinalIgnoreCase) == 0;
            }
            return false;
        }
        /// <summary>
        /// Get the hash code of the instance.
        /// </summary>
        /// <returns>The hash code of the instance.</returns>
        public override Integer GetHashCode()
        {
            // Hashes the same two members that Equals compares.
            return this.CalcHash(State, Location);
        }
        /// <summary>
        /// Creates exact copy of the current window properties.
        /// </summary>
        /// <returns>The cloned window properties.</returns>
        public WindowSettings DeepClone()
        {
            return this.CloneValueTypes();
        }
        /// <summary>
        /// Get the <see cref="System.Windows.Rect"/> from <see cref="Location"/>.
        /// </summary>
        /// <returns>The left, top, width and height of a window.</returns>
        private Rect? GetRect()
        {
            var s = Location;
            if (!String.IsNullOrEmpty(s)) {
                // Empty segments are dropped before counting, so exactly four non-empty parts are
                // needed.
                var parts = s.Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // TryParse uses the current culture, as the formatting in Get does. A location
                // written where the decimal separator is a comma, such as "10,5", parses back only
                // under a culture with the same separator. new Rect throws ArgumentException for a
                // negative width or height.
                if (parts.Length == 4 && Double.TryParse(parts[0], out var l) && Double.TryParse(parts[1], out var t) && Double.TryParse(parts[2], out var w) && Double.TryParse(parts[3], out var h)) {
                    return new Rect(l, t, w, h);
                }
            }
            // null means an empty, malformed or incomplete location, and Apply then leaves the
            // window's bounds untouched.
            return null;
        }
        /// <summary>
        /// Apply the location and state from the window properties.
        /// </summary>
        /// <param name="w">the <see cref="System.Windows.Window"/> to apply the window settings to.</param>
        public void Apply(Window w)
        {
            // Bounds are set first and the state second. The cast accepts any integer, so 2 maps
            // to WindowState.Maximized.
            var r = GetRect();
            if (r.HasValue) {
                w.Left = r.Value.Left;
                w.Top = r.Value.Top;
                w.Width = r.Value.Width;
                w.Height = r.Value.Height;
            }
            w.WindowState = (WindowState)State;
        }
        /// <summary>
        /// Apply the location and state from the window properties.
        /// </summary>
        /// <param name="w">the <see cref="Telerik.Windows.Controls.RadWindow"/> to apply the window settings to.</param>
        public void Apply(RadWindow w)
        {
            // Follows the same steps as the Window overload, so both window kinds read one format.
            var r = GetRect();
            if (r.HasValue) {
                w.Left = r.Value.Left;
                w.Top = r.Value.Top;
                w.Width = r.Value.Width;
                w.Height = r.Value.Height;
            }
            w.WindowState = (WindowState)State;
        }
        /// <summary>
        /// Create window position and state from a <see cref="RadWindow"/>.
        /// </summary>
        /// <param name="w">the window position and state to get from.</param>
        /// <returns>the new window position and state.</returns>
        public static WindowSettings Get(RadWindow w)
        {
            // Reads the same four properties as the Window overload, so both window kinds produce
            // one format.
            return Get((int)w.WindowState, w.Left, w.Top, w.Width, w.Height);
        }
        /// <summary>
        /// Create window position and state from a <see cref="Window"/>.
        /// </summary>
        /// <param name="w">the window position and state to get from.</param>
        /// <returns>the new window position and state.</returns>
        public static WindowSettings Get(Window w)
        {
            return Get((int)w.WindowState, w.Left, w.Top, w.Width, w.Height);
        }
        /// <summary>
        /// Create window <see cref="State"/> and <see cref="Location"/>.
        /// </summary>
        /// <param name="windowState">The current window state.</param>
        /// <param name="left">The window left position.</param>
        /// <param name="top">The window top position.</param>
        /// <param name="width">The window width.</param>
        /// <param name="height">The window height.</param>
        /// <returns>The new <see cref="WindowSettings"/>.</returns>
        public static WindowSettings Get(Integer windowState, Double left, Double top, Double width, Double height)
        {
            // Numbers are formatted with the current culture. For example, state 0 with left 100,
            // top 50, width 800 and height 600 gives State 0 and Location "100|50|800|600".
            return new WindowSettings()
            {
                State = windowState,
                Location = $"{left}|{top}|{width}|{height}"
            };
        }
    }
}
