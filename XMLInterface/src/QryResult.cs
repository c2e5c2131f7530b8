using System;
using System.IO;
using System.Xml;

namespace XMLInterface
{
    /// <summary>
    /// Ответ RK7-сервера: текст XML, разобранный документ и текст ошибки вызова.
    /// </summary>
    public class QryResult
    {
        #region Поля класса

        private readonly string xmlRes;
        private readonly string error;
        private readonly XmlDocument xmlDoc;

        #endregion

        /// <summary>
        /// After a native call: the answer written into the stream and the error buffer it filled.
        /// The request number in state is not kept; the answer carries its own Status.
        /// </summary>
        public QryResult(MemoryStream answer, byte[] errorBuffer, uint state)
            : this(StreamHelper.ReadStringFromStream(answer), errorBuffer == null ? String.Empty : StreamHelper.GetUTF8StringFromBytes(errorBuffer))
        {
        }

        /// <summary>
        /// Reads a saved answer from a file.
        /// </summary>
        public QryResult(string fileName)
            : this(File.ReadAllText(fileName), String.Empty)
        {
        }

        private QryResult(string _xmlRes, string _error)
        {
            xmlRes = _xmlRes;
            error = _error;
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // An empty answer, as after a failed call, leaves an empty document.
            if (!String.IsNullOrEmpty(xmlRes))
                xmlDoc.LoadXml(xmlRes);
        }

        public XmlDocument XmlDoc { get { return xmlDoc; } }

        public string XmlRes { get { return xmlRes; } }

        /// <summary>
        /// Текст ошибки вызова; пустая строка, когда ошибки нет.
        /// </summary>
        public string Error { get { return error; } }

        public bool HasStatusAttribute
        {
            get { return xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.HasAttribute("Status"); }
        }

        /// <summary>
        /// Status attribute of the root element, or an empty string without one.
        /// </summary>
        public string StatusAttrValue
        {
            get { return XmlHelper.XmlAttribute(xmlDoc.DocumentElement, "Status"); }
        }
    }
}
