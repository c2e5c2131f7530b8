/*
 * Sends a message to a waiter through the RK7 session's data interface and wraps the outcome in a
 * ResponseWrapper envelope. personId is required, while personCode is optional and is passed on as
 * null when absent. The call's status attribute decides the result. Anything other than Ok fails,
 * while Ok copies the call's XML result into the envelope. A missing session, a missing id or an
 * exception also fails with a detail text and is logged.
 */
using System;
using System.Web.UI;
using XMLInterface;
using Common.Tools;


namespace WebMonitor.Pages.RK7
{
    public partial class SendMessage : System.Web.UI.Page
    {
        static log4net.ILog _log = log4net.LogManager.GetLogger(typeof(SendMessage));
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // ответ
            using (ResponseWrapper wrapper = new ResponseWrapper(Response))
            {
                try
                {
                    var rk7Session = (XMLInterface.RK7Session)Session["rk7Session"];
                    if (rk7Session == null)
                    {
                        _log.Error("Не найдена RK-сессия");
                        wrapper.Error("Не найдена RK-сессия");
                        return;
                    }

                    int? personId = ParseHelper.GetInt(Request.Params["personId"]);
                    // This may be null; it is forwarded unchanged to WaiterMessage.
                    int? personCode = ParseHelper.GetInt(Request.Params["personCode"]);
                    string message = Request.Params["message"];
                    if (personId.HasValue)
                    {
                        QryResult result = rk7Session.Data.WaiterMessage(personId.Value, personCode, message);
                        // This is an exact, case-sensitive match, so a status of "ok" or a null
                        // status counts as a failure.
                        if (result.StatusAttrValue != "Ok")
                        {
                            wrapper.Error("Ошибка при отправке сообщения");
                        }
                        else
                        {
                            wrapper.Response = result.XmlRes;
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
