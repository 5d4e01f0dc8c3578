/*
 * A toolbar that exports the grid set in its GridView property to a CSV file. ExportToCsv does
 * nothing without a grid and asks for a target file with a save dialog. It then writes the grid
 * into that file with column headers and column footers but no group footers.
 */
using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    ///     Interaction logic for GridViewSpecificFunctionToolbar.xaml
    /// </summary>
    public partial class GridViewSpecificFunctionToolbar : UserControl
    {
        public static readonly DependencyProperty GridViewProperty = DependencyProperty.Register(
            "GridView",
            typeof(RadGridView),
            typeof(GridViewSpecificFunctionToolbar)
        );

        public RadGridView GridView
        {
            get => (RadGridView)GetValue(GridViewProperty);
            set => SetValue(GridViewProperty, value);
        }

        public GridViewSpecificFunctionToolbar()
        {
            InitializeComponent();
        }

        private void ExportToCsv(object sender, RoutedEventArgs e)
        {
            if (GridView == null) return;

            var dialog = new SaveFileDialog
            {
                DefaultExt = "csv",
                Filter = $"{"CSV"} files (*.{"csv"})|*.{"csv"}|All files (*.*)|*.*",
                FilterIndex = 1
            };
            // ShowDialog returns bool?, so cancelling gives false or null and nothing is written.
            if (dialog.ShowDialog() != true) return;
            // OpenFile creates or overwrites the chosen file. The using block closes the stream
            // after the export, even when Export throws.
            using (Stream stream = dialog.OpenFile())
            {
                GridView.Export(stream, new GridViewExportOptions
                {
                    Format = ExportFormat.Csv,
                    ShowColumnHeaders = true,
                    ShowColumnFooters = true,
                    ShowGroupFooters = false
                });
            }
        }
    }
}
