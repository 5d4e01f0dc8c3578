/*
 * Overlays a template on a RadGridView while it has no items. The first layout pass that finds a
 * Grid inside the grid inserts a ContentPresenter into it and stops listening to layout. From then
 * on, item collection changes show the presenter at zero items and collapse it otherwise. Changing
 * IsDisabled rebuilds the presenter with DisabledDataTemplate instead of EmptyDataTemplate and
 * reruns the visibility check.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors
{
	public class EmptyDataTemplateBehavior : Behavior<RadGridView>
	{
		public static DependencyProperty IsDisabledProperty = DependencyProperty.Register("IsDisabled",
			typeof (bool), typeof (EmptyDataTemplateBehavior),
			new PropertyMetadata(false, OnDisabledChanged));

		/// <summary>
		/// Item count seen by the last visibility update; -1 never matches a real count, so the
		/// first SetVisibility call always applies.
		/// </summary>
		private int _lastItemsCount = -1;

		private ContentPresenter _contentPresenter;

		public DataTemplate EmptyDataTemplate { get; set; }

		public DataTemplate DisabledDataTemplate { get; set; }

		public bool IsDisabled
		{
			get { return (bool)GetValue(IsDisabledProperty); }
			set { SetValue(IsDisabledProperty, value); }
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.LayoutUpdated += OnLayoutUpdated;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			// CollectionChanged is subscribed only once a presenter exists, so it is removed under
			// the same condition.
			if (_contentPresenter != null)
			{
				AssociatedObject.Items.CollectionChanged -= OnItemsCollectionChanged;
			}
		}

		private void OnLayoutUpdated(object sender, System.EventArgs e)
		{
			LoadTemplateIntoGridView(IsDisabled);

			if (_contentPresenter != null)
			{
				AssociatedObject.Items.CollectionChanged += OnItemsCollectionChanged;
				SetVisibility();
			}
		}

		private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			SetVisibility();
		}

		private void SetVisibility()
		{
			// Unchanged counts are skipped: 0 then 0 does nothing, while 0 then 3 collapses the
			// overlay.
			if (_contentPresenter == null
				|| _lastItemsCount == AssociatedObject.Items.Count)
			{
				return;
			}

			_lastItemsCount = AssociatedObject.Items.Count;

			if (_lastItemsCount < 1)
			{
				_contentPresenter.Visibility = Visibility.Visible;
			}
			else
			{
				_contentPresenter.Visibility = Visibility.Collapsed;
			}
		}

		private void LoadTemplateIntoGridView(bool isDisabled)
		{
			Grid presenterPanel = AssociatedObject.ChildrenOfType<Grid>().FirstOrDefault();

			if (presenterPanel == null)
			{
				return;
			}

			if (_contentPresenter != null)
			{
				presenterPanel.Children.Remove(_contentPresenter);
			}

			// Hit testing is off so the overlay leaves mouse input to the grid, and DataContext is
			// this behavior so the templates can bind to its properties.
			_contentPresenter = new ContentPresenter
			{
				IsHitTestVisible = false,
				DataContext = this,
				ContentTemplate = isDisabled ? DisabledDataTemplate : EmptyDataTemplate,
				HorizontalAlignment = HorizontalAlignment.Stretch
			};

			_contentPresenter.SetValue(Grid.RowProperty, 2);
			_contentPresenter.SetValue(Grid.RowSpanProperty, 5);
			_contentPresenter.SetValue(Grid.ColumnSpanProperty, 2);
			_contentPresenter.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 27, 0, 0));

			presenterPanel.Children.Add(_contentPresenter);

			// Until a Grid is found, every layout pass retries; after the first insert, layout
			// handling stops.
			AssociatedObject.LayoutUpdated -= OnLayoutUpdated;
		}

		private static void OnDisabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			EmptyDataTemplateBehavior behavior = obj as EmptyDataTemplateBehavior;

			if (behavior?.AssociatedObject == null)
			{
				return;
			}

			behavior.LoadTemplateIntoGridView((bool)args.NewValue);
			// A new presenter starts Visible, so the cached count is reset to make SetVisibility
			// re-evaluate even when the item count is unchanged.
			behavior._lastItemsCount = -1;
			behavior.SetVisibility();
		}
	}
}
