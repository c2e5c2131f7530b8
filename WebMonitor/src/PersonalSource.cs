/*
 * Loads RK6 staff records into an in-memory list and exposes them as copies and as XML. Update
 * refetches the personal report XML and parses it as ReportData. It then turns the first column of
 * each row into a Person, using that column's Sifr attribute and its text. Readers get a snapshot
 * copied under the base class lock, and TransformToXML builds its Personal element from that
 * snapshot.
 */
using System;
using System.Collections.Generic;
using XMLInterface;

namespace WebMonitor
{
    /// <summary>
    /// Источник данных по персоналу
    /// </summary>
    public class PersonalSource : BaseDataSource, IXMLTransformable
    {
        /// <summary>
        /// Holds the report parsed by the most recent Update; it is null when that parse failed.
        /// </summary>
        Models.ReportData _data;

        /// <summary>
        /// Лог записи
        /// </summary>
        log4net.ILog _log = log4net.LogManager.GetLogger(typeof(PersonalSource));

        /// <summary>
        /// Создает экземпляр без обновления
        /// </summary>
        private PersonalSource()
        {
        }
        IList<Models.Person> _personsList = new List<Models.Person>();
        protected override void Update(params object[] list)
        {
            // The list is cleared first, so a failed load leaves it empty rather than holding the
            // previous staff.
            _personsList.Clear();

            string xml = string.Empty;
            RK6Data.Instance().GetPersonal(out xml);
            _data = Models.ReportData.Create(xml);
            // On a failed parse the method returns here, so this call does not set isInit.
            if (_data == null)
                return;

            List<Models.Row> peoples = _data.Body.Rows;
            foreach (Models.Row people in peoples)
            {
                Models.Col col = null;
                if (people.Cols.Count > 0)
                {
                    col = people.Cols[0];
                }
                // Rows without columns are skipped, as are rows for which Person.Create returns
                // null.
                if (col != null)
                {
                    Models.Person p = Models.Person.Create(col.Attribute("Sifr"), col.Content);
                    if(p != null)
                        _personsList.Add(p);
                }

            }
            isInit = true;

        }
        /// <summary>
        /// Получает список официантов и менеджеров
        /// </summary>
        public IList<Models.Person> PersonsList
        {
            get
            {
                List<Models.Person> result;
                lock (locker)
                {
                    // A copy taken under the lock is returned, so callers never iterate the list
                    // that Update clears and refills.
                    result = new List<Models.Person>(this._personsList);
                }
                return result;
            }
        }
        #region IXMLTransformable Members

        public System.Xml.XmlElement TransformToXML()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement root = doc.CreateElement("Personal");
            foreach (Models.Person row in PersonsList)
            {
                // Each person's element is imported because it belongs to a different XmlDocument
                // than root.
                System.Xml.XmlNode node = doc.ImportNode(row.TransformToXML(), true);
                root.AppendChild(node);
            }

            return root;
        }

        #endregion
    }
}
