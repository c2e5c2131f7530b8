/*
 * Holds the waiters parsed from the orders XML and hands out copies of that list. It can also
 * serialize the list under a Waiters XML element.
 */
using System.Xml;
using System.Collections.Generic;
using WebMonitor.Models;
using XMLInterface;

namespace WebMonitor
{
    public class WaitersSource : BaseDataSource, IXMLTransformable
    {
        private ReportData _data;
        private IList<Waiter> _waitersList = new List<Waiter>();
        
        private WaitersSource()
        {
        }

        /// <summary>
        /// Clears the list first, so a null parse result leaves it empty. Rows for which
        /// Waiter.Create returns null are skipped.
        /// </summary>
        protected override void Update(params object[] list)
        {
            _waitersList.Clear();

            string buf = string.Empty;
            RK6Data.Instance().GetOrders(out buf);

            _data = ReportData.Create(buf);
            if (_data == null)
                return;

            List<Row> Rows = _data.Body.Rows;
            foreach (Row row in Rows)
            {

                Waiter waiter = Waiter.Create(row);
                if (waiter == null)
                    continue;

                _waitersList.Add(waiter);
            }
        }
        
        /// <summary>
        /// Returns a copy made under the locker lock, so callers can enumerate it while Update
        /// refills the field.
        /// </summary>
        public IList<Waiter> WaitersList
        {
            get
            {
                lock (locker)
                {
                    List<Waiter> list = new List<Waiter>(_waitersList);
                    return list;
                }
            }
        }

        /// <summary>
        /// Each waiter's element is imported into the new document before it is appended. The root
        /// itself is returned without being attached to the document.
        /// </summary>
        public XmlElement TransformToXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Waiters");
            foreach (Waiter waiter in WaitersList)
            {
                XmlNode node = doc.ImportNode(waiter.TransformToXML(), true);
                root.AppendChild(node);
            }
            return root;
        }
    }
}
