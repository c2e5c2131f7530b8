/*
 * Carries the shift date and the cash date as a serialisable pair.
 */
using System;

namespace XMLInterface.Models
{
    [Serializable]
    public class SystemInfo
    {
        public DateTime ShiftDate { get; set; }

        public DateTime CashDate { get; set; }
    }
}
