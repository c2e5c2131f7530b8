/*
 * Builds a two-row table from SystemInfo: the server's cash date as a day, and its shift start as
 * a day with hours and minutes. A null info gives an empty table.
 */
using System.Web.UI.WebControls;
using XMLInterface.Models;

namespace WebMonitor.TableBuilder.RK7
{
    /// <summary>
    /// The server's cash date and the start of its shift.
    /// </summary>
    public class CashDateTableBuilder : BaseTableBuilder
    {
        SystemInfo info;

        public CashDateTableBuilder(SystemInfo _info, int? _screenWidth) : base(null, _screenWidth)
        {
            info = _info;
        }

        public override Table BuildTable()
        {
            Table table = new Table();
            if (info == null)
                return table;

            // There is no header row here; AddValueRow makes the first cell the label and
            // right-aligns the date after it.
            AddValueRow(table, false, "Кассовая дата", info.CashDate.ToString("dd.MM.yyyy"));
            AddValueRow(table, false, "Начало смены", info.ShiftDate.ToString("dd.MM.yyyy HH:mm"));
            ApplyStyles(table);
            return table;
        }
    }
}
