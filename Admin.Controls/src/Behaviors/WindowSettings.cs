/*
 * Persists window placement through IAdminSettings.MainWindowSettings. Saved settings are applied
 * on Initialized, a saved maximized state is restored on Loaded, and the current settings are
 * stored on Closing.
 */
using System;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.Windows.Interactivity;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
	public class WindowSettings : Behavior<Window>
	{
		/// <summary>
		/// This is resolved when the behavior is constructed, so the composition resolver must
		/// already provide an IAdminSettings at that point.
		/// </summary>
		private readonly IAdminSettings _settings = CompositionResolver.Instance.Resolve<IAdminSettings>();

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.Initialized += OnWindowInitialized;
			AssociatedObject.Loaded += OnWindowLoaded;
			AssociatedObject.Closing += OnChanged;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			AssociatedObject.Initialized -= OnWindowInitialized;
			AssociatedObject.Loaded -= OnWindowLoaded;
			AssociatedObject.Closing -= OnChanged;
		}

		private void OnWindowInitialized(object sender, EventArgs e)
		{
			if (_settings.MainWindowSettings != null)
			{
				_settings.MainWindowSettings.Apply(AssociatedObject);
			}
		}

		private void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
			if (_settings.MainWindowSettings != null)
			{
				var state = (WindowState)_settings.MainWindowSettings.State;

				// Only Maximized is restored here; any other saved state leaves the window's state
				// as it is.
				if (state == WindowState.Maximized)
				{
					AssociatedObject.WindowState = state;
				}
			}
		}

		private void OnChanged(object sender, EventArgs e)
		{
			SaveWindowSettings();
		}

		private void SaveWindowSettings()
		{
			// The name is fully qualified because this behavior class is also named
			// WindowSettings.
			var current = Admin.Infrastructure.Models.WindowSettings.Get(AssociatedObject);

			// The setting is assigned only when Equals reports a difference, so an unchanged
			// window does not rewrite it.
			if (!current.Equals(_settings.MainWindowSettings))
			{
				_settings.MainWindowSettings = current;
			}
		}
	}
}
