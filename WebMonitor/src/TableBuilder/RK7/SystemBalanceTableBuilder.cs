/*
 * Builds a balance report as nested ASP.NET WebControls tables. BuildTable makes a one-column
 * outer table in which five caption rows (CSS class xl_category) alternate with rows that each
 * hold a sub-table. The sub-tables cover payments, prepayments, discounts, deletions and sums by
 * dish category. Each sub-table uses the base-class helpers in the same order: BuildHeader, then
 * AddRow and AddCellStyle for each item, then ApplyStyles. The list constructor first combines
 * several reports into one with BalanceReport.Merge. Money values go through ToString with commas
 * replaced by dots, so a value printed as 1234,5 becomes 1234.5.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using WebMonitor.Models;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    public class SystemBalanceTableBuilder : BaseTableBuilder
    {
        /// <summary>
        /// The report being rendered. It stays null when the list constructor gets an empty list,
        /// and BuildTable then returns an empty table.
        /// </summary>
        BalanceReport report;
        public SystemBalanceTableBuilder(BalanceReport _report, int? _screenWidth) : base(null, _screenWidth)
        {
            report = _report;
        }

        public SystemBalanceTableBuilder(List<BalanceReport> reports, int? _screenWidth)
            : base(null, _screenWidth)
        {
            MergeReports(reports);
        }
        /// <summary>
        /// An empty list leaves report null, and a single report is used as is. Otherwise each
        /// later report is merged into reports[0] in list order: for three reports, reports[1] and
        /// then reports[2] are merged into the first.
        /// </summary>
        private void MergeReports(List<BalanceReport> reports)
        {
            if (reports.Count == 0)
                return;
            if (reports.Count == 1)
            {
                report = reports[0];
                return;
            }
            BalanceReport newReport = reports[0];
            for (int i = 1; i < reports.Count; i++)
            {
                newReport.Merge(reports[i]);
            }
            report = newReport;
        }
        /// <summary>
        /// One row per currency entry from Balances.Moneys, then an optional total row. In every
        /// row the name cell is bold and may wrap, and the sum cell is right-aligned.
        /// </summary>
        private Table BuildMoneyTable()
        {
            Table table = new Table();

            BuildHeader(table, new[] { "", "Гостей", "Чеков", "Сумма" });

            TableRow row;
            foreach (var item in report.Balances.Moneys)
            {
                row = AddRow(table, new[] { item.CurrencyType, item.Guests.ToString(),
                    item.Checks.ToString(), item.BaseSum.ToString().Replace(",", ".") });
                AddCellStyle(row.Cells[0], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                },
                new CellStyle
                {
                    Name = "white-space",
                    Value = "normal"
                });
                AddCellStyle(row.Cells[3], new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }
            var total = report.Balances.Total;
            // The total row is added only when the report has a Total. All four of its cells are
            // bold, which sets it apart from the currency rows above it.
            if (total != null)
            {
                row = AddRow(table, new[] { total.Text, total.Guests.ToString(),
                    total.Checks.ToString(), total.BaseSum.ToString().Replace(",", ".") });
                AddCellStyle(row.Cells[0], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                },
                 new CellStyle
                 {
                     Name = "white-space",
                     Value = "normal"
                 });
                AddCellStyle(row.Cells[1], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                });
                AddCellStyle(row.Cells[2], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                });
                AddCellStyle(row.Cells[3], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                },
                new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }


            ApplyStyles(table);

            return table;
        }

        /// <summary>
        /// Prepayments use the same four columns as payments. The currency cell may wrap but is not
        /// bold.
        /// </summary>
        private Table BuildPrepaymentsTable()
        {
            Table table = new Table();

            BuildHeader(table, new[] { "", "Гостей", "Чеков", "Сумма" });

            TableRow row;
            foreach (var item in report.Prepayments)
            {
                row = AddRow(table, new[] { item.Currency, item.Guests.ToString(),
                item.Checks.ToString(), item.Sum.ToString().Replace(",", ".") });
                AddCellStyle(row.Cells[0],
                new CellStyle
                {
                    Name = "white-space",
                    Value = "normal"
                });
                AddCellStyle(row.Cells[3], new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }

            ApplyStyles(table);

            return table;
        }

        private Table BuildDiscountsTable()
        {
            //Гостей, Чеков, Сумма
            Table table = new Table();

            BuildHeader(table, new[] { "", "Гостей", "Чеков", "Сумма" });

            TableRow row;
            // The first cell joins Mode and SetWay with a colon. With Mode 3 and SetWay 1, the
            // cell reads 3:1.
            foreach (var item in report.Discounts)
            {
                row = AddRow(table, new[] { string.Format("{0}:{1}", item.Mode, item.SetWay),
                item.Guests.ToString(),item.Checks.ToString(), item.Sum.ToString().Replace(",", ".") });
                AddCellStyle(row.Cells[0],
                new CellStyle
                {
                    Name = "white-space",
                    Value = "normal"
                });
                AddCellStyle(row.Cells[3], new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }

            ApplyStyles(table);

            return table;
        }
        /// <summary>
        /// Holds at most two rows, each added only if its source object is non-null. With neither
        /// present, the table has just its header.
        /// </summary>
        private Table BuildRemovedChecksTable()
        {
            Table table = new Table();

            BuildHeader(table, new[] { "", "Гостей", "Чеков", "Сумма" });

            TableRow row;

            var rc = report.RemovedChecks;
            if (rc != null)
            {
                row = AddRow(table, new[] { rc.Text, rc.Guests.ToString(),
                    rc.Checks.ToString(), rc.Sum.ToString().Replace(",", ".") });

                AddCellStyle(row.Cells[0],
                 new CellStyle
                 {
                     Name = "white-space",
                     Value = "normal"
                 });
                AddCellStyle(row.Cells[3], new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }

            var fr = report.FailureFromChecks;
            if (fr != null)
            {
                // This row has no guest count, so its second cell is left as an empty string and
                // the columns stay aligned.
                row = AddRow(table, new[] { fr.Text, "", fr.Checks.ToString(), fr.Sum.ToString().Replace(",", ".") });

                AddCellStyle(row.Cells[0],
                 new CellStyle
                 {
                     Name = "white-space",
                     Value = "normal"
                 });
                AddCellStyle(row.Cells[3], new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }

            ApplyStyles(table);

            return table;
        }
        /// <summary>
        /// Two columns only, category and cost sum. Both cells in each row are bold, and the sum is
        /// right-aligned.
        /// </summary>
        private Table BuildDishesCategoryTable()
        {

            Table table = new Table();

            BuildHeader(table, new[] { "", "Сумма" });

            TableRow row;
            foreach (var item in report.DishCategories)
            {
                row = AddRow(table, new[] { item.Category, item.CostSum.ToString().Replace(",", ".") });
                AddCellStyle(row.Cells[0], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                },
                   new CellStyle
                   {
                       Name = "white-space",
                       Value = "normal"
                   });
                AddCellStyle(row.Cells[1], new CellStyle
                {
                    Name = "FONT-WEIGHT",
                    Value = "bold"
                },
                new CellStyle
                {
                    Name = "text-align",
                    Value = "right"
                });
            }

            ApplyStyles(table);

            return table;
        }

        /// <summary>
        /// A null report returns a bare table with no caption rows. Otherwise the caption and
        /// sub-table rows are added in a fixed order: payments, prepayments, discounts, deletions,
        /// category sums.
        /// </summary>
        public override Table BuildTable()
        {
            Table table = new Table();

            if (report == null)
                return table;

            TableRow thRow = new TableRow();

            table.Rows.Add(thRow);
            TableCell cell = new TableCell();
            cell.Text = "Оплаты";
            cell.CssClass = "xl_category";
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Controls.Add(BuildMoneyTable());
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Text = "Предоплаты";
            cell.CssClass = "xl_category";
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Controls.Add(BuildPrepaymentsTable());
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Text = "Скидки";
            cell.CssClass = "xl_category";
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Controls.Add(BuildDiscountsTable());
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Text = "Удаления";
            cell.CssClass = "xl_category";
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Controls.Add(BuildRemovedChecksTable());
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Text = "Суммы по категориям";
            cell.CssClass = "xl_category";
            thRow.Cells.Add(cell);

            thRow = new TableRow();
            table.Rows.Add(thRow);
            cell = new TableCell();
            cell.Controls.Add(BuildDishesCategoryTable());
            thRow.Cells.Add(cell);

            return table;
        }
    }
}
