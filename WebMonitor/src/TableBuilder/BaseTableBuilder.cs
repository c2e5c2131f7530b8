using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI.WebControls;
using WebMonitor.Models;

namespace WebMonitor.TableBuilder
{
    /// <summary>
    /// Стиль ячейки: имя и значение CSS-свойства.
    /// </summary>
    public class CellStyle
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// Base of the report tables: header and body rows, per-cell styles applied at the end, and the
    /// table width taken from the client's screen width.
    /// </summary>
    public abstract class BaseTableBuilder
    {
        protected ReportData _data;
        protected int? _screenWidth;
        private readonly Dictionary<TableCell, List<CellStyle>> _cellStyles = new Dictionary<TableCell, List<CellStyle>>();

        protected BaseTableBuilder(ReportData data, int? screenWidth)
        {
            _data = data;
            _screenWidth = screenWidth;
        }

        public abstract Table BuildTable();

        protected void BuildHeader(Table table, string[] titles)
        {
            var row = new TableHeaderRow();
            foreach (var title in titles)
                row.Cells.Add(new TableHeaderCell { Text = title });
            table.Rows.Add(row);
        }

        protected TableRow AddRow(Table table, string[] values)
        {
            var row = new TableRow();
            foreach (var value in values)
                row.Cells.Add(new TableCell { Text = value });
            table.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// A row of a report: the label in the first cell, values aligned right after it, and every
        /// cell bold in a total row.
        /// </summary>
        protected TableRow AddValueRow(Table table, bool total, params string[] values)
        {
            TableRow row = AddRow(table, values);
            AddCellStyle(row.Cells[0], new CellStyle { Name = "white-space", Value = "normal" });
            for (int i = 0; i < row.Cells.Count; i++)
            {
                if (i > 0)
                    AddCellStyle(row.Cells[i], new CellStyle { Name = "text-align", Value = "right" });
                if (total)
                    AddCellStyle(row.Cells[i], new CellStyle { Name = "FONT-WEIGHT", Value = "bold" });
            }
            return row;
        }

        /// <summary>
        /// A title row over the next part of a table, one cell spanning the given columns.
        /// </summary>
        protected void AddTitleRow(Table table, string title, int columns)
        {
            var row = new TableRow();
            row.Cells.Add(new TableCell { Text = title, CssClass = "xl_category", ColumnSpan = columns });
            table.Rows.Add(row);
        }

        protected static string Format(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing value shows as an empty cell.
        /// </summary>
        protected static string Format(decimal? value)
        {
            return value.HasValue ? Format(value.Value) : "";
        }

        /// <summary>
        /// One report of several servers: null for none, the first merged in place with the others
        /// for more than one, as SystemBalanceTableBuilder does.
        /// </summary>
        protected static T MergeReports<T>(List<T> reports, Action<T, T> merge) where T : class
        {
            if (reports.Count == 0)
                return null;
            for (int i = 1; i < reports.Count; i++)
                merge(reports[0], reports[i]);
            return reports[0];
        }

        /// <summary>
        /// Styles are only collected here; ApplyStyles writes them into the cells.
        /// </summary>
        protected void AddCellStyle(TableCell cell, params CellStyle[] styles)
        {
            List<CellStyle> list;
            if (!_cellStyles.TryGetValue(cell, out list))
                _cellStyles[cell] = list = new List<CellStyle>();
            list.AddRange(styles);
        }

        /// <summary>
        /// Writes the collected styles of the table's cells and sizes the table: the screen width in
        /// pixels when the client gave one, the whole width otherwise.
        /// </summary>
        protected void ApplyStyles(Table table)
        {
            foreach (TableRow row in table.Rows)
            {
                foreach (TableCell cell in row.Cells)
                {
                    List<CellStyle> list;
                    if (!_cellStyles.TryGetValue(cell, out list))
                        continue;
                    foreach (var style in list)
                        cell.Style[style.Name] = style.Value;
                }
            }
            table.Width = _screenWidth.HasValue ? Unit.Pixel(_screenWidth.Value) : Unit.Percentage(100);
        }
    }
}
