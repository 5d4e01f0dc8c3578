/*
 * When the attached control loads, this selects all of its content, gives it keyboard focus and
 * records it as the focused element of the nearest UserControl ancestor.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using System.Windows.Interactivity;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
	public class Focus : Behavior<Control>
	{
		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.Loaded += OnLoaded;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			AssociatedObject.Loaded -= OnLoaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Helper.WaitForPriority(DispatcherPriority.DataBind);

			if (AssociatedObject != null)
			{
				if (AssociatedObject is TextBox)
				{
					(AssociatedObject as TextBox)?.SelectAll();
				}

				// For the masked date input, selecting all is set to happen on focus, so it takes
				// effect at the Focus call below.
				if (AssociatedObject is RadMaskedDateTimeInput)
				{
					(AssociatedObject as RadMaskedDateTimeInput).SelectionOnFocus = SelectionOnFocus.SelectAll;
				}

				AssociatedObject.Focus();

				UserControl userControl = AssociatedObject.ParentOfType<UserControl>();

				if (userControl != null)
				{
					FocusManager.SetFocusedElement(userControl, AssociatedObject);
				}
			}
		}
	}
}
