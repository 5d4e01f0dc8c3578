using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views
{
    /// <summary>
    /// The client states as a table or as one pie chart per state.
    /// </summary>
    public partial class ClientsView : UserControl
    {
        public ClientsView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// The grid's columns cannot be bound, so they follow the view model's GridViewColumns.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ClientsViewModel oldModel)
                oldModel.GridViewColumns.CollectionChanged -= OnGridViewColumnsChanged;
            if (e.NewValue is ClientsViewModel newModel)
                newModel.GridViewColumns.CollectionChanged += OnGridViewColumnsChanged;
            OnGridViewColumnsChanged(null, null);
        }

        private void OnGridViewColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            gridView.Columns.Clear();
            if (DataContext is ClientsViewModel model)
            {
                foreach (var column in model.GridViewColumns)
                    gridView.Columns.Add(column);
            }
        }

        /// <summary>
        /// Prints the page in its current display mode.
        /// </summary>
        private void OnPrint(object sender, RoutedEventArgs e)
        {
            if (DataContext is ClientsViewModel model)
                new PrintHelper(PageOrientation.Portrait, ResHelper<Res>.Get("ClientsView.Title"), new ClientsPaginator(model)).Print();
        }
    }
}
