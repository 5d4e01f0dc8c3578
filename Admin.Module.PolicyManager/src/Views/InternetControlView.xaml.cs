/*
 * Code-behind for the internet control page. It evens out the grid's column widths once the grid
 * loads and turns a right-click into a selection before the context menu opens. A header click
 * selects all rows or one column, and a click in a row's first cell selects that row.
 */
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Views
{
    public partial class InternetControlView : UserControl
    {
        #region Ctor

        public InternetControlView()
        {
            InitializeComponent();
        }

        #endregion

        #region EventHandling

        /// <summary>
        /// Columns after the first all take the widest actual width among them; for example, widths
        /// 80, 120 and 95 all become 120. The first column keeps its width, and a grid with only
        /// one column is left unchanged.
        /// </summary>
        private void grid_Loaded(object sender, RoutedEventArgs e)
        {
            double maxWidth = 0d;
            for (int i = 1; i < this.grid.Columns.Count; i++)
            {
                maxWidth = Math.Max(maxWidth, this.grid.Columns[i].ActualWidth);
            }

            for (int i = 1; i < this.grid.Columns.Count; i++)
            {
                this.grid.Columns[i].Width = new GridViewLength(maxWidth);
            }
        }

        private void radContextMenu_Opening(object sender, RadRoutedEventArgs e)
        {
            if (this.grid != null)
            {
                var headerRow = this.radContextMenu.GetClickedElement<GridViewHeaderRow>();
                var cell = this.radContextMenu.GetClickedElement<GridViewHeaderCell>();
                if (cell != null && headerRow != null)
                {
                    var idx = headerRow.Cells.IndexOf(cell);
                    // The first header clears the previous selection and then selects every
                    // GridViewRow found in the grid's visual tree.
                    if (idx == 0)
                    {
                        this.grid.SelectedItems.Clear();
                        this.grid.SelectedCells.Clear();
                        foreach (GridViewRow row in this.grid.ChildrenOfType<GridViewRow>())
                        {
                            row.IsSelected = true;
                        }
                    }
                    else
                    {
                        this.grid.SelectedItems.Clear();
                        this.grid.SelectedCells.Clear();
                        // Cells are matched by their column's position in Columns against the
                        // header cell's position in the header row, so these two orders have to
                        // agree.
                        foreach (GridViewCell c in this.grid.ChildrenOfType<GridViewCell>().Where(c1 => grid.Columns.IndexOf(c1.Column) == idx))
                        {
                            c.IsSelected = true;
                            this.grid.SelectedCells.Add(new GridViewCellInfo(c));
                        }
                    }
                    // Returning here keeps a header click from also reaching the row handling
                    // below.
                    return;
                }

                GridViewRow gridViewRow = this.radContextMenu.GetClickedElement<GridViewRow>();
                GridViewCell gridViewCell = this.radContextMenu.GetClickedElement<GridViewCell>();
                // Only a click in a row's first cell changes the selection, making that row
                // current and the only selected one; any other click leaves the selection as it
                // was.
                if (gridViewRow != null && gridViewCell != null && gridViewRow.Cells.IndexOf(gridViewCell) == 0)
                {
                    this.grid.SelectedItems.Clear();
                    this.grid.SelectedCells.Clear();
                    gridViewRow.IsCurrent = true;
                    gridViewRow.IsSelected = true;
                }
            }
        }

        #endregion
    }
}
