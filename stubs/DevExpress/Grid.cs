// Stand-in for DevExpress.Xpf.Grid: a GridControl is a WPF DataGrid whose TableView reports each
// committed cell edit.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DevExpress.Xpf.Grid
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(object row, GridColumn column)
        {
            Row = row;
            Column = column;
        }

        public object Row { get; }
        public GridColumn Column { get; }
    }

    /// <summary>
    /// This class is empty in this stub, so Validate handlers get no value and cannot mark a cell
    /// invalid. In DevExpress, these arguments carry the value and IsValid.
    /// </summary>
    public class GridCellValidationEventArgs : EventArgs
    {
    }

    public class GridColumnDataEventArgs : EventArgs
    {
    }

    public class TableView : FrameworkContentElement
    {
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        internal void RaiseCellValueChanged(object row, GridColumn column) => CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, column));
    }

    public class GridColumn : DataGridTemplateColumn
    {
        public event EventHandler<GridCellValidationEventArgs> Validate;

        internal void RaiseValidate() => Validate?.Invoke(this, new GridCellValidationEventArgs());
    }

    public class GridControl : DataGrid
    {
        public TableView View { get; set; }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            if (e.Cancel || e.EditAction != DataGridEditAction.Commit)
                return;

            var column = e.Column as GridColumn;
            column?.RaiseValidate();
            // The value is written to the row after this event, so the change is reported then.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => View?.RaiseCellValueChanged(e.Row.Item, column)));
        }
    }
}
