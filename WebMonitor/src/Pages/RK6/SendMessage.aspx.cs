/*
 * Sends a text message to one person through the RK6 data singleton and answers with a
 * ResponseWrapper XML envelope. The person id and the message text come from the request
 * parameters. A missing or unparsable id, a false return from the send, or any exception marks the
 * envelope as failed with a detail text. On success the sent text is echoed back inside a Message
 * element. The using block writes the envelope to the response when it exits.
 */
using System;
using System.Web.UI;
using System.Xml;
using Common.Tools;


namespace WebMonitor.Pages.RK6
{
    public partial class SendMessage : System.Web.UI.Page
    {
        /// <summary>
        /// Static logger, written to on the missing-id path and when an exception is caught.
        /// </summary>
        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(Pages.RK7.SendMessage));

        protected void Page_Load(object sender, EventArgs e)
        {
            // ответ
            using (ResponseWrapper wrapper = new ResponseWrapper(Response))
            {
                try
                {
                    int? personId = ParseHelper.GetInt(Request.Params["personId"]);
                    string message = Request.Params["message"];
                    if (personId.HasValue)
                    {
                        if (!RK6Data.Instance().SendMessage(personId.Value, message))
                        {
                            wrapper.Error("Ошибка при отправке сообщения");
                        }
                        else
                        {
                            XmlDocument doc = new XmlDocument();
                            XmlElement root = doc.CreateElement("Message");
                            root.InnerText = message;
                            wrapper.BuildResponse(new XmlElement[] { root });
                        }
                    }
                    else
                    {
                        _log.Error("Ошибка при отпраке сообщения: пустой идентификатор");
                        wrapper.Error("Ошибка при отпраке сообщения: пустой идентификатор");
                    }
                }
                catch (Exception error)
                {
                    _log.Error(error);
                    wrapper.Error("Ошибка при отправке сообщения");
                }
            }
        }
    }
}
