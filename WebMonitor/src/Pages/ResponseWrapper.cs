/*
 * Builds the XML envelope that the pages return: a Response element with Result and Detail
 * attributes, into which content elements are imported. Pages call Error or BuildResponse, or
 * assign Response, and disposing the wrapper writes the envelope to the HTTP response as uncached
 * text/xml. The last call decides Result, because Error sets Failed and the other two set Success.
 * Content appended earlier is not removed by a later Error.
 */
using System;
using System.Xml;
using System.Web;

namespace WebMonitor.Pages
{
    public class ResponseWrapper : IDisposable
    {
        XmlDocument doc;
        XmlElement response;
        /// <summary>
        /// Both attributes are attached empty in the constructor, so an envelope on which nothing
        /// was called still carries them.
        /// </summary>
        XmlAttribute resultAttr;
        XmlAttribute detailAttr;
        HttpResponse rawResp;

        public ResponseWrapper(HttpResponse _rawResp)
        {
            rawResp = _rawResp;
            doc = new XmlDocument();
            response = doc.CreateElement("Response");
            resultAttr = doc.CreateAttribute("Result");
            response.SetAttributeNode(resultAttr);
            detailAttr = doc.CreateAttribute("Detail");
            response.SetAttributeNode(detailAttr);
        }
        private string Result
        {
            get { return resultAttr.Value; }
            set { resultAttr.Value = value; }
        }
        private string Detail
        {
            get { return detailAttr.Value; }
            set { detailAttr.Value = value; }
        }
        public void Error(string detail)
        {
            this.Result = "Failed";
            this.Detail = detail;
        }
        /// <summary>
        /// Получает или устанавливает Response
        /// </summary>
        public string Response
        {
            get
            {
                return response.OuterXml;
            }
            set
            {

                XmlDocument responseDoc = new XmlDocument();
                // With no resolver set, external resources such as a DTD referenced by the
                // incoming string are not fetched.
                responseDoc.XmlResolver = null;
                responseDoc.LoadXml(value);
                if (responseDoc.DocumentElement != null)
                {
                    // ImportNode copies the node into this wrapper's document, because a node
                    // owned by another document cannot be appended directly.
                    response.AppendChild(doc.ImportNode(responseDoc.DocumentElement, true));
                    this.Result = "Success";
                }
            }
        }
        public void BuildResponse(params XmlElement[] elements)
        {
            foreach (XmlElement element in elements)
            {
                // Null entries are skipped, but Result still becomes Success even if the array is
                // empty or all of its entries are null.
                if (element != null)
                {
                    response.AppendChild(doc.ImportNode(element, true));
                }
            }
            this.Result = "Success";
        }
        private void Flush()
        {
            rawResp.CacheControl = "no-cache";
            rawResp.ContentType = "text/xml";
            rawResp.Write(this.Response);
        }
        /// <summary>
        /// This runs at the end of each page's using block, so the envelope is written even when a
        /// page returns early.
        /// </summary>
        public void Dispose()
        {
            Flush();
        }
    }
}
