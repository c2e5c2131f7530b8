using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace WebMonitor.Reports
{
    /// <summary>
    /// Виртуальный класс отчетов
    /// </summary>
    public abstract class BaseReport
    {
        /// <summary>
        /// Виртуальный метод загрузки
        /// (Загрузочная функция)
        /// </summary>
        /// <param name="xml">[out] Загруженная XML-строка</param>
        /// <param name="list">Параметры от Create, необходимые для загрузки</param>
        /// <returns>Успешность загрузки XML</returns>
        protected abstract bool LoadReportData(out string xml, params object[] list);
        /// <summary>
        /// Собранные отчетные данные
        /// </summary>
        protected Models.ReportData _reportData;
        /// <summary>
        /// Загруженные исходные XML
        /// </summary>
        protected string _xmlString;
        /// <summary>
        /// Свойство. Загруженные исходные XML
        /// </summary>
        public string XmlString { get { return _xmlString; } }

        /// <summary>
        /// наименование отчета
        /// </summary>
        protected string _title;

        public string Title { get { return _title; } set { _title = value; } }
        /// <summary>
        /// Создает и обрабатывает XML, вызывая LoadReportData
        /// </summary>
        public static T Create<T>(params object[] list) where T : BaseReport, new()
        {
            // Returns null if the load fails or the XML can't be parsed; the raw XML is kept only
            // on success.
            T result = new T();
            // попытка получить отчет
            string xml;
            bool ok = result.LoadReportData(out xml, list);
            if (!ok)
                return null;
            // обработка данных
            result._reportData = Models.ReportData.Create(xml);
            if (result._reportData == null)
                return null;
            result._xmlString = xml;

            return result;
        }
        /// <summary>
        /// Делает обработку узлов
        /// </summary>
        /// <param name="nodes">Конечные узлы</param>
        private void NullEmptySubReports(List<Models.BaseNode> nodes)
        {
            foreach(Models.BaseNode bn in nodes)
            {
                if (bn is Models.Row)
                {
                    Models.Row r = (Models.Row)bn;
                    // Empty SubReports lists become null, and non-empty ones are walked
                    // recursively, before serialisation.
                    if (r.SubReports != null && r.SubReports.Count == 0)
                    {
                        r.SubReports = null;
                    }
                    else if (r.SubReports != null && r.SubReports.Count > 0)
                    {
                        foreach (Models.ReportData rd in r.SubReports)
                        {
                            NullEmptySubReports(rd.Childs);
                        }
                    }
                }
                // Children are walked for every node, rows included, so nested rows at any depth
                // are handled.
                NullEmptySubReports(bn.Childs);
            }
        }
        /// <summary>
        /// Сериализует обработанную информацию
        /// </summary>
        public string SerializeToXml()
        {
            // This changes _reportData in place, so the empty lists stay null after the call.
            NullEmptySubReports(_reportData.Childs);
            return XMLInterface.SerializeHelper.SerializeToXmlString(_reportData, "");
        }
        /// <summary>
        /// Фабричный метод, виртуальный
        /// </summary>
        public abstract Table BuildTable(int? screenWidth);
    }
}
