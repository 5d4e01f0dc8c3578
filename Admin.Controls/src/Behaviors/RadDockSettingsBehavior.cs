/*
 * Persists the layout of a RadDocking in the admin settings as a Base64 string and restores it
 * when the docking loads. On Loaded, a saved layout, if any, is decoded and applied, and only
 * after that are the layout and pane events hooked. Each of those events then saves the whole
 * current layout again, replacing the stored string. Because the hooks come after the restore, any
 * events raised while the layout is being restored do not write back to the settings.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Interactivity;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
    // ReSharper disable once InconsistentNaming
    public class RadDockSettingsBehavior : Behavior<RadDocking>
    {
        /// <summary>
        /// Resolved when the behavior is constructed, so IAdminSettings must already be registered
        /// with the composition resolver at that point.
        /// </summary>
        private readonly IAdminSettings _settings = CompositionResolver.Instance.Resolve<IAdminSettings>();

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Any failure, such as an invalid Base64 string or a layout the docking cannot read,
            // is swallowed, leaving the docking with its declared layout; the next save then
            // replaces the stored value.
            try
            {
                if (!string.IsNullOrEmpty(this._settings.PaneSettings))
                {
                    using (var stream = new MemoryStream(Convert.FromBase64String(this._settings.PaneSettings)))
                    {
                        this.AssociatedObject.LoadLayout(stream);
                    }
                }
            }
            catch
            {
                // ignored
            }

            this.AssociatedObject.LayoutChangeEnded += this.AssociatedObject_LayoutChangeEnded;
            this.AssociatedObject.PaneStateChange += this.AssociatedObject_PaneStateChange;
            this.AssociatedObject.Pin += this.AssociatedObject_Unpin;
            this.AssociatedObject.Close += this.AssociatedObject_Unpin;
            this.AssociatedObject.Show += this.AssociatedObject_Unpin;
            this.AssociatedObject.Unpin += this.AssociatedObject_Unpin;
        }

        /// <summary>
        /// Shared by the Pin, Close, Show and Unpin events, each of which just saves the layout.
        /// </summary>
        private void AssociatedObject_Unpin(object sender, StateChangeEventArgs e)
        {
            this.SaveLayout();
        }

        private void AssociatedObject_PaneStateChange(object sender, RadRoutedEventArgs e)
        {
            this.SaveLayout();
        }

        private void AssociatedObject_LayoutChangeEnded(object sender, EventArgs e)
        {
            this.SaveLayout();
        }

        /// <summary>
        /// Writes the full layout into memory and stores its bytes as Base64 in PaneSettings.
        /// </summary>
        private void SaveLayout()
        {
            using (var stream = new MemoryStream())
            {
                this.AssociatedObject.SaveLayout(stream);
                this._settings.PaneSettings = Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Also removes the Loaded handler that OnAttached added.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.LayoutChangeEnded -= this.AssociatedObject_LayoutChangeEnded;
            this.AssociatedObject.PaneStateChange -= this.AssociatedObject_PaneStateChange;
            this.AssociatedObject.Pin -= this.AssociatedObject_Unpin;
            this.AssociatedObject.Close -= this.AssociatedObject_Unpin;
            this.AssociatedObject.Show -= this.AssociatedObject_Unpin;
            this.AssociatedObject.Unpin -= this.AssociatedObject_Unpin;
            this.AssociatedObject.Loaded -= this.AssociatedObject_Loaded;
        }
    }
}
