/*
 * Attached Enabled flag for an ItemsControl: when true and Helper.UseHardwareCapability is false,
 * ListView, TreeView and ComboBox get always-visible scroll bars and deferred scrolling is turned
 * on; otherwise scroll bars return to Auto and deferred scrolling is off.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
	public static class ScrollBarAutoAdjust
	{
		public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
			"Enabled", typeof(bool?), typeof(ScrollBarAutoAdjust), new PropertyMetadata(null, OnEnabledChanged));

		public static void SetEnabled(DependencyObject d, bool value)
		{
			d.SetValue(EnabledProperty, value);
		}

		public static bool GetEnabled(DependencyObject d)
		{
			// An unset value is null and reads as false.
			return (bool?)d.GetValue(EnabledProperty) ?? false;
		}

		private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ItemsControl scrollable = d as ItemsControl;

			if (scrollable == null)
			{
				return;
			}

			if (e.NewValue == e.OldValue)
			{
				return;
			}

			bool needToAdjust = ((bool?)e.NewValue ?? false) && !Infrastructure.Helpers.Helper.UseHardwareCapability;

			// Other ItemsControl types, such as a plain ListBox, keep their scroll bar visibility
			// when adjusting but still get deferred scrolling below.
			if (needToAdjust && (scrollable is ListView || scrollable is TreeView || scrollable is ComboBox))
			{
				ScrollViewer.SetVerticalScrollBarVisibility(scrollable, ScrollBarVisibility.Visible);
				ScrollViewer.SetHorizontalScrollBarVisibility(scrollable, ScrollBarVisibility.Visible);
			}
			else if(!needToAdjust)
			{
				ScrollViewer.SetVerticalScrollBarVisibility(scrollable, ScrollBarVisibility.Auto);
				ScrollViewer.SetHorizontalScrollBarVisibility(scrollable, ScrollBarVisibility.Auto);
			}

			ScrollViewer.SetIsDeferredScrollingEnabled(scrollable, needToAdjust);
		}
	}
}
