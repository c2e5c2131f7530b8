/*
 * Serialisable model of a check: its timing, amounts, staff names, dishes (each with modifiers and
 * discounts), check-level discounts and payments. Checks sort by table name, then by opening time.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XMLInterface.Models
{
    [Serializable]
    public class Check : IComparable<Check>
    {
        /// <summary>
        /// Creating the three lists up front lets callers add dishes, discounts and payments
        /// without null checks.
        /// </summary>
        public Check()
        {
            Dishes = new List<Dish>();
            Discounts = new List<Discount>();
            Payments = new List<Payment>();
        }

        /// <summary>
        /// Orders by TableName using an ordinal, case-sensitive comparison and falls back to
        /// OpenTime on a tie. For example, "A10" sorts before "A2" because '1' precedes '2'. A null
        /// TableName sorts before any non-null one.
        /// </summary>
        public int CompareTo(Check other)
        {
            var v = String.Compare(TableName, other.TableName, StringComparison.Ordinal);
            return v == 0
                       ? OpenTime.CompareTo(other.OpenTime)
                       : v;
        }

        /// <summary>
        /// Num, OrderName and TableName are written as XML attributes; the other properties become
        /// child elements.
        /// </summary>
        [XmlAttribute]
        public int Num { get; set; }

        [XmlAttribute]
        public string OrderName { get; set; }

        public TimeSpan OpenTime { get; set; }

        public TimeSpan CloseTime { get; set; }

        public TimeSpan Duration { get; set; }

        public DateTime StartService { get; set; }

        public decimal Amount { get; set; }

        public string Station { get; set; }

        public string Cashier { get; set; }

        public string Waiter { get; set; }

        public string RemovedBy { get; set; }

        public string Reason { get; set; }

        [XmlAttribute]
        public string TableName { get; set; }

        public List<Dish> Dishes { get; set; }

        public List<Discount> Discounts { get; set; }

        public List<Payment> Payments { get; set; }
    }


    [Serializable]
    public class Dish
    {
        public Dish()
        {
            Modifiers = new List<Modifier>();
            Discounts = new List<Discount>();
        }

        public string Name { get; set; }
        
        public decimal Qnt { get; set; }

        public decimal PrSum { get; set; }

        public List<Modifier> Modifiers { get; set; } 
        
        public List<Discount> Discounts { get; set; }
    }

    [Serializable]
    public class Modifier
    {
        public string Name { get; set; }

        /// <summary>
        /// Price is nullable, so a modifier can have no price at all, unlike the non-nullable
        /// decimals elsewhere.
        /// </summary>
        public decimal? Price { get; set; }
    }

    [Serializable]
    public class Discount
    {
        public string Name { get; set; }
        
        public decimal Amount { get; set; }
        
        public string CardCode { get; set; }   
    }

    [Serializable]
    public class Payment
    {
        public string Currency { get; set; }

        public decimal Sum { get; set; }

        public decimal BaseSum { get; set; }
    }
}
