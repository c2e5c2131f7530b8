/*
 * Wraps the server's XML query interface behind IRK7Data. Each RK7Data query method fills a typed
 * query object, and SerializeHelper turns it into XML. CallRK7XMLRPC then sends that text through
 * DataDLL and wraps the streamed reply in a QryResult. All calls on one RK7Data instance pass
 * through a single lock, and the reply status is checked and logged before the result is returned.
 * RK7DataDebug implements the same interface by loading prepared XML files from a folder, and the
 * static helpers serialize XML, decode byte buffers, unpack blobs, save JPEGs and read XML nodes.
 */
using System;
using System.Xml;

using System.Text;
using System.IO;
using log4net;

using XMLInterface.Qry.GetOrder;
using XMLInterface.Qry.GetItemBlob;
using XMLInterface.Qry.GetOrderList;

using XMLInterface.Qry.GetRefData;
using XMLInterface.Qry.WaiterMessage;
using XMLInterface.Qry.GetDocByLayout;
using System.Drawing;
using XMLInterface.Qry.GetSystemInfo;

namespace XMLInterface
{
    /// <summary>
    /// Each member returns a QryResult for one kind of query. The only member with another shape is
    /// the HallImage overload that saves a picture to a file and reports success as a bool.
    /// </summary>
    public interface IRK7Data
    {
        #region Методы интерфейса IRK7Data

        QryResult HallPlansOnTheMap();

        QryResult HallPlansOnTheMapWithBindedTables();

        QryResult AllTables();

        QryResult HallImage(int hallId);
        bool HallImage(int hallId, string filename);

        QryResult OrderList();

        QryResult Order(int visitId, int orderId);

        QryResult Personal();

        QryResult AllMenuItems();

        QryResult Modifiers();



        /// <summary>
        /// Получение отчета Баланс
        /// </summary>
        QryResult BalanceReport();

        /// <summary>
        /// Получение отчета Баланс дополнительная информации
        /// </summary>
        QryResult BalanceExtInfo();

        /// <summary>
        /// Получение отчета Сумма по заказам
        /// </summary>
        QryResult SumOrders();

        /// <summary>
        /// Получение отчета Сумма по официантам
        /// </summary>
        QryResult SumWaiters();

        /// <summary>
        /// Получение отчета Потребление блюд
        /// </summary>
        QryResult DishConsumption();

        QryResult MoneyByCurrencyType();
        QryResult MoneyByCashier();
        QryResult MoneyByAuthor();
        QryResult MoneyByStation();
        QryResult MoneyByOrderCategory();

        /// <summary>
        /// Получение списка пречеков
        /// </summary>
        QryResult ReceiptsList();

        /// <summary>
        /// Получение пречека по его номеру
        /// </summary>
        /// <param name="checkNum">Номер чека</param>
        QryResult Receipt(int checkNum);

        QryResult SystemInfo();

        QryResult WaiterMessage(int waiterId, int? waiterCode, string messageText);


        #endregion
    }

    /// <summary>
    /// Every public query method follows one pattern: build the matching Qry.* RK7Query, serialize
    /// it, and pass the text to CallRK7XMLRPC.
    /// </summary>
    public class RK7Data : IRK7Data
    {
        #region Поля класса

        /// <summary>
        /// Guards CallRK7XMLRPC so that setting the crypt key and making the call happen as one
        /// step per instance. Queries from several threads on the same object therefore run one
        /// after another.
        /// </summary>
        private readonly object locker = new object();
        private string _cryptKey;
        private string _addressName;
        private string _connectName;
        /// <summary>
        /// Refreshed from the ServerVersion attribute of each reply whose status is OK. A missing
        /// or empty attribute leaves the previous value in place.
        /// </summary>
        private string _serverVersion;

        #endregion


        /// <summary>
        /// Only stores the connection settings, so nothing reaches the server until a query method
        /// runs. dllDir is passed to DataDLL.SetDllDirectory only when it is non-empty and names an
        /// existing directory; otherwise nothing is changed.
        /// </summary>
        public RK7Data(string cryptKey, string addressName, string connectName, string dllDir)
        {
            _cryptKey = cryptKey;
            _addressName = addressName;
            _connectName = connectName;

            if (!String.IsNullOrEmpty(dllDir) && Directory.Exists(dllDir))
            {
                DataDLL.SetDllDirectory(dllDir);
            }
        }


        #region Методы обращения к информации

        /// <summary>
        /// Sends one serialized query and returns the parsed reply. There are two failure paths. A
        /// non-empty QryResult.Error or any exception from DataDLL is logged and thrown. A reply
        /// whose Status attribute is not OK is only logged and is still returned, so callers must
        /// check the status themselves.
        /// </summary>
        private QryResult CallRK7XMLRPC(string xmlQry)
        {
            lock (locker)
            {
                QryResult retVal = null;

                // Конвертируем запрос в массив байтов
                byte[] queryBuffer = System.Text.Encoding.UTF8.GetBytes(xmlQry);
                // The byte count, not the character count, is passed on, so multi-byte UTF-8
                // characters in the query are measured correctly.
                int queryBytesCount = queryBuffer.Length;

                // Создаем выходной поток, в который будет возвращен ответ
                using (MemoryStream ostream = new MemoryStream())
                {
                    // Параметры вызова
                    System.Runtime.InteropServices.ComTypes.IStream ost = new Common.Tools.StreamWrapper(ostream);
                    // A 1024-byte buffer is handed to the call together with its size. The call
                    // reports a size back through bufferFSSize, and the buffer goes into the
                    // QryResult along with the stream and state.
                    byte[] bufferFS = new byte[1024];
                    int bufferFSSize = 1024;
                    uint state = 0;

                    // Выполняем запрос
                    try
                    {
                        // Устанавливаем ключ шифрования
                        DataDLL.SetCryptKey(this._cryptKey);
                        
                        // осуществляем запрос к базе данных
                        DataDLL.CallRK7XMLRPCToStream2(this._addressName, this._connectName, queryBuffer, queryBytesCount, out state, ost, bufferFS, out bufferFSSize);

                        // The result is built from the filled output stream, the buffer and the
                        // returned state. Its Error text decides whether the call counts as
                        // failed.
                        retVal = new QryResult(ostream, bufferFS, state);
                        if (!String.IsNullOrEmpty(retVal.Error))
                        {
                            // The failing query text is logged together with the error before the
                            // exception is raised.
                            Logger.Error(String.Format("\n----------------------Query----------------------\n{0};\n----------------------Error----------------------\n{1}", xmlQry, retVal.Error));
                            throw new Exception(retVal.Error);
                        }
                            
                    }
                    catch (Exception exc)
                    {
                        // Every exception, including the one raised just above, is logged here and
                        // rethrown with a bare throw, which keeps its original stack trace.
                        Logger.Error("CallRK7XMLRPCToStream2 error", exc);
                        throw;
                    }

                    // Запрос выполнен, проверяем результат
                    XmlElement docRoot = retVal.XmlDoc.DocumentElement;

                    // Only replies carrying a Status attribute are checked; without one the result
                    // is returned as is. The comparison ignores case, so "Ok" and "OK" both count
                    // as success.
                    if (retVal.HasStatusAttribute)
                    {
                        string status = retVal.StatusAttrValue;
                        if (status.ToUpper() != "OK")
                        {
                            // получаем содержание ошибки
                            string errorStr = String.Format("Status:{0};", status);
                            // The message is built in steps. With ErrorText present it becomes
                            // e.g. "Status:X;ErrorText:...;RK7ErrorN:...", where the number is
                            // added only if present. Without ErrorText it is "Status:X;Unknown
                            // error".
                            string errorText = XmlHelper.XmlAttribute(docRoot, "ErrorText");
                            if (!String.IsNullOrEmpty(errorText))
                            {
                                errorStr += String.Format("ErrorText:{0};", errorText);
                                string errorNum = XmlHelper.XmlAttribute(docRoot, "RK7ErrorN");
                                if (!String.IsNullOrEmpty(errorNum))
                                {
                                    errorStr += String.Format("RK7ErrorN:{0}", errorNum);
                                }
                            }
                            else
                            {
                                errorStr += "Unknown error";
                            }
                            // The log entry carries the query, the full response and the assembled
                            // error string; nothing is thrown here.
                            Logger.Error(String.Format("\n----------------------Query----------------------\n{0};\n----------------------Response----------------------\n{1}\n----------------------Error----------------------\n{2}", xmlQry, retVal.XmlRes, errorStr));

                        }
                        else
                        {
                            // On success the stored server version is refreshed from the reply, if
                            // the reply reports one.
                            string serverVersion = XmlHelper.XmlAttribute(docRoot, "ServerVersion");
                            if (!String.IsNullOrEmpty(serverVersion))
                            {
                                _serverVersion = serverVersion;
                            }
                        }
                    }

                    return retVal;
                }
            }
        }

        #endregion


        #region Методы реализации интерфейса IRK7Data.

        /// <summary>
        /// Requests active hall plans with WithChildItems 0. The PropMask asks for each item's
        /// Ident, Code, ActiveHierarchy, Status and Name, plus all properties of its nested Items.
        /// </summary>
        public QryResult HallPlansOnTheMap()
        {
            var rk7Query = new XMLInterface.Qry.GetRefData.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetRefData.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetRefData.refName.HallPlans;
            rk7Query.RK7CMD.IgnoreEnums = true;
            rk7Query.RK7CMD.OnlyActive = true;
            rk7Query.RK7CMD.WithChildItems = 0;

            rk7Query.RK7CMD.WithMacroProp = true;
            rk7Query.RK7CMD.PropMask = "Items.(Ident, Code, ActiveHierarchy,Status,Name,Items.(*))";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Uses the same reference and flags as HallPlansOnTheMap, but with WithChildItems 3. The
        /// mask follows RIChildItems two levels, taking Name, Code and Ident at the outer level and
        /// Ident, Code, Name and the gen* properties at the inner one.
        /// </summary>
        public QryResult HallPlansOnTheMapWithBindedTables()
        {
            var rk7Query = new XMLInterface.Qry.GetRefData.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetRefData.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetRefData.refName.HallPlans;
            rk7Query.RK7CMD.IgnoreEnums = true;
            rk7Query.RK7CMD.OnlyActive = true;
            rk7Query.RK7CMD.WithChildItems = 3;

            rk7Query.RK7CMD.WithMacroProp = true;
            rk7Query.RK7CMD.PropMask = "RIChildItems.(Name,Code,Ident,RIChildItems.(Ident,Code,Name,gen*))";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Requests active tables with only Status, Name, TableUseKind and Code. WithChildItems is
        /// left at the query object's default.
        /// </summary>
        public QryResult AllTables()
        {
            var rk7Query = new XMLInterface.Qry.GetRefData.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetRefData.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetRefData.refName.Tables;
            rk7Query.RK7CMD.IgnoreEnums = true;
            rk7Query.RK7CMD.OnlyActive = true;
            rk7Query.RK7CMD.WithMacroProp = true;
            rk7Query.RK7CMD.PropMask = "items.(Status,Name,TableUseKind,Code)";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Asks for the ServImg blob of the hall plan whose Ident is hallId. The reply carries the
        /// image as text, which the overload below decodes.
        /// </summary>
        public QryResult HallImage(int hallId)
        {
            var rk7Query = new XMLInterface.Qry.GetItemBlob.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetItemBlob.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetItemBlob.refName.HallPlans;
            rk7Query.RK7CMD.RefItemIdent = hallId.ToString();
            rk7Query.RK7CMD.RefBlobName = "ServImg";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Fetches the blob, base64-decodes the first child of the document element, unpacks it
        /// with LZHelper and re-encodes it as JPEG at filename. Returns false unless the status
        /// attribute reads exactly "Ok" and the root has a first child. Malformed base64 or image
        /// data raises an exception instead of returning false.
        /// </summary>
        public bool HallImage(int hallId, string filename)
        {
            QryResult qryRes = HallImage(hallId);
            if (qryRes.StatusAttrValue!="Ok")
                return false;

            if (qryRes.XmlDoc.DocumentElement==null)
                return false;

            if (qryRes.XmlDoc.DocumentElement.FirstChild == null)
                return false;

            string s = qryRes.XmlDoc.DocumentElement.FirstChild.Value;

            byte[] buff = Convert.FromBase64String(s);

            MemoryStream ms = LZHelper.Unpack(new MemoryStream(buff));

            using (Image img = Image.FromStream(ms))
                ImageHelper.SaveImageToJpeg(img, filename);

            // Success is judged by the file being present after the save.
            if (!File.Exists(filename))
                return false;
            return true;
        }

        /// <summary>
        /// Lists only opened orders.
        /// </summary>
        public QryResult OrderList()
        {
            var rk7Query = new XMLInterface.Qry.GetOrderList.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetOrderList.RK7QueryRK7CMD();
            rk7Query.RK7CMD.onlyOpened = true;

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Both identifiers are sent as decimal strings: orderId as orderIdent and visitId as
        /// visit.
        /// </summary>
        public QryResult Order(int visitId, int orderId)
        {
            var rk7Query = new XMLInterface.Qry.GetOrder.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetOrder.RK7QueryRK7CMD();
            rk7Query.RK7CMD.Order = new XMLInterface.Qry.GetOrder.orderElement();
            rk7Query.RK7CMD.Order.orderIdent = orderId.ToString();
            rk7Query.RK7CMD.Order.visit = visitId.ToString();

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Requests employees without setting OnlyActive, so inactive ones can appear; Status is
        /// among the requested properties. WithChildItems is 0.
        /// </summary>
        public QryResult Personal()
        {
            var rk7Query = new XMLInterface.Qry.GetRefData.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetRefData.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetRefData.refName.Employees;
            rk7Query.RK7CMD.IgnoreEnums = true;
            rk7Query.RK7CMD.WithChildItems = 0;

            rk7Query.RK7CMD.WithMacroProp = true;
            rk7Query.RK7CMD.PropMask = "items.(Ident,Status,Name,AltName,Code,LargeImagePath,genInfoWaite)";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Requests menu items with neither OnlyActive nor WithChildItems set. The mask includes
        /// MainParentIdent and ModiScheme alongside the visual and naming properties.
        /// </summary>
        public QryResult AllMenuItems()
        {
            var rk7Query = new XMLInterface.Qry.GetRefData.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetRefData.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetRefData.refName.MenuItems;
            rk7Query.RK7CMD.IgnoreEnums = true;

            rk7Query.RK7CMD.PropMask = "items.(Status,Ident,MainParentIdent,Name,AltName,ShortName,Code,VisualType_BColor,VisualType_TextColor,SaleObjectType,QntDecDigits,ModiScheme)";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }

        /// <summary>
        /// Requests active modifier groups with WithChildItems 2. The mask takes the group
        /// properties and, through RIChildItems, the properties of each modifier in the group.
        /// </summary>
        public QryResult Modifiers()
        {
            var rk7Query = new XMLInterface.Qry.GetRefData.RK7Query();
            rk7Query.RK7CMD = new XMLInterface.Qry.GetRefData.RK7CMD();
            rk7Query.RK7CMD.RefName = XMLInterface.Qry.GetRefData.refName.ModiGroups;
            rk7Query.RK7CMD.IgnoreEnums = true;

            rk7Query.RK7CMD.OnlyActive = true;
            rk7Query.RK7CMD.WithChildItems = 2;

            rk7Query.RK7CMD.PropMask = "items.(Ident,Name,VisualType_BColor,VisualType_TextColor,CommonModifier,RIChildItems.(Ident,Name,Dish,VisualType_BColor,VisualType_TextColor,InputName,MaxOneDish,Flags))";

            string xmlQry = SerializeHelper.SerializeToXmlString(rk7Query);

            return CallRK7XMLRPC(xmlQry);
        }


        /// <summary>
        /// The report queries share one pattern: only LayoutCode is set, and the server's layout
        /// result is returned unchanged.
        /// </summary>
        public QryResult BalanceReport()
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "11969";

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        public QryResult BalanceExtInfo()
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "1009539";

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        public QryResult SumOrders()
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "11964";

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        public QryResult SumWaiters()
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "11966";

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        public QryResult DishConsumption()
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "11965";

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        /// <summary>
        /// Every Money* report uses the same layout code. The LayoutFilters string passed in,
        /// "iType=0;" through "iType=4;", chooses the grouping described on each public wrapper.
        /// </summary>
        private QryResult Money(string layoutFilters)
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "11968";
            qry.RK7CMD.LayoutFilters = layoutFilters;

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        /// <summary>
        /// Получение отчета Денежные средства по типу расчета
        /// </summary>
        public QryResult MoneyByCurrencyType()
        {
            return Money("iType=0;");
        }

        /// <summary>
        /// Получение отчета Денежные средства по кассиру
        /// </summary>
        public QryResult MoneyByCashier()
        {
            return Money("iType=1;");
        }

        /// <summary>
        /// Получение отчета Денежные средства по автору расчета
        /// </summary>
        public QryResult MoneyByAuthor()
        {
            return Money("iType=2;");
        }

        /// <summary>
        /// Получение отчета Денежные средства по рабочей станции
        /// </summary>
        public QryResult MoneyByStation()
        {
            return Money("iType=3;");
        }

        /// <summary>
        /// Получение отчета Денежные средства по категории заказа
        /// </summary>
        public QryResult MoneyByOrderCategory()
        {
            return Money("iType=4;");
        }

        public QryResult ReceiptsList()
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "11967";

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        /// <summary>
        /// Uses its own layout code plus ReceiptNum, which is the check number as a decimal string;
        /// e.g. 57 is sent as "57".
        /// </summary>
        public QryResult Receipt(int checkNum)
        {
            var qry = new XMLInterface.Qry.GetDocByLayout.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetDocByLayout.RK7CMD();
            qry.RK7CMD.LayoutCode = "10963";
            qry.RK7CMD.ReceiptNum = checkNum.ToString();

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        /// <summary>
        /// Sends an RK7CMD with no fields set.
        /// </summary>
        public QryResult SystemInfo()
        {
            var qry = new XMLInterface.Qry.GetSystemInfo.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.GetSystemInfo.RK7CMD();

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return CallRK7XMLRPC(qryXml);
        }

        /// <summary>
        /// A null waiterCode is sent as an empty code string, while waiterId is always sent.
        /// TimeToLive is fixed at the string "3600", and the message text is passed through
        /// unchanged.
        /// </summary>
        public QryResult WaiterMessage(int waiterId, int? waiterCode, string messageText)
        {
            var qry = new XMLInterface.Qry.WaiterMessage.RK7Query();
            qry.RK7CMD = new XMLInterface.Qry.WaiterMessage.RK7CMD();
            qry.RK7CMD.Waiter = new XMLInterface.Qry.WaiterMessage.RK7CMD.refItem();
            qry.RK7CMD.Waiter.code = waiterCode.HasValue ? waiterCode.Value.ToString() : ""; 
            qry.RK7CMD.Waiter.id = waiterId.ToString();
            qry.RK7CMD.MessageText = messageText;
            qry.RK7CMD.TimeToLive = (3600).ToString();

            string qryXml = SerializeHelper.SerializeToXmlString(qry);

            return this.CallRK7XMLRPC(qryXml);

        }

        #endregion
    }


    /// <summary>
    /// Static helpers that convert query objects to and from XML text with XmlSerializer.
    /// </summary>
    public class SerializeHelper
    {
        /// <summary>
        /// Serializes an object to a UTF-8 XML string. An empty or null rootName keeps the type's
        /// own root name; otherwise an XmlRootAttribute renames the root element to rootName.
        /// </summary>
        public static string SerializeToXmlString(object targetInstance, string rootName = "")
        {
            System.Xml.Serialization.XmlSerializer xmlSerial = (String.IsNullOrEmpty(rootName)) 
                ? new System.Xml.Serialization.XmlSerializer(targetInstance.GetType())
                : new System.Xml.Serialization.XmlSerializer(targetInstance.GetType(), new System.Xml.Serialization.XmlRootAttribute(rootName));

            MemoryStream memStr = new MemoryStream();
            StreamWriter writer = new StreamWriter(memStr, System.Text.Encoding.UTF8);

            System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
            // Mapping an empty prefix to an empty namespace keeps the serializer from adding its
            // default xsi and xsd namespace declarations to the root.
            ns.Add("", "");

            xmlSerial.Serialize(writer, targetInstance, ns);

            // The writer has filled the memory stream. Rewinding lets the reader take the text
            // from the start, and the UTF-8 reader consumes the byte order mark that the writer
            // emits.
            memStr.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(memStr, System.Text.Encoding.UTF8);
            string streamString = reader.ReadToEnd();

            return streamString;
        }
        /// <summary>
        /// Reverses SerializeToXmlString; the caller casts the returned object to targetType. XML
        /// that does not match the type surfaces as the serializer's InvalidOperationException.
        /// </summary>
        public static object DeserializeFromXmlString(string objectXml, Type targetType)
        {
            object retVal = null;

            System.Xml.Serialization.XmlSerializer xmlSerial = new System.Xml.Serialization.XmlSerializer(targetType);

            StringReader strReader = new StringReader(objectXml);
            XmlTextReader xmlReader = new XmlTextReader(strReader);
            // With no resolver, the reader does not load external entities or DTDs named in the
            // input.
            xmlReader.XmlResolver = null;

            retVal = xmlSerial.Deserialize(xmlReader);

            return retVal;
        }

    }
    public class StreamHelper
    {
        /// <summary>
        /// Возвращает размер массива байтов без завершающих нулей.
        /// </summary>
        /// <param name="bytes">Массив байтов.</param>
        public static int GetEffectiveSize(byte[] bytes)
        {
            int count = bytes.Length;

            // Walks back from the end while the last byte is zero. For example, a 4-byte array
            // ending in two zeros gives 2, and an empty or all-zero array gives 0.
            while (count > 0 && bytes[count - 1] == 0)
            {
                count--;
            }

            return count;
        }
        /// <summary>
        /// Возвращает строку по массиву байтов.
        /// </summary>
        /// <param name="bytes">Массив байтов.</param>
        public static string GetUTF8StringFromBytes(byte[] bytes)
        {
            // Only the bytes before the trailing zeros are decoded, so a zero-padded buffer yields
            // a string without padding characters; zeros in the middle are kept.
            return System.Text.Encoding.UTF8.GetString(bytes, 0, GetEffectiveSize(bytes));
        }

        /// <summary>
        /// Reads the whole stream as text from its start, so the stream must support seeking.
        /// Disposing the reader also closes the stream passed in.
        /// </summary>
        public static string ReadStringFromStream(Stream stream)
        {
            using (StreamReader sr = new StreamReader(stream))
            {
                // Setting Position after creating the reader works because the reader has not
                // buffered anything yet.
                stream.Position = 0;
                return sr.ReadToEnd();
            }
        }
    }
    public class PathHelper
    {
        /// <summary>
        /// Takes a file path and creates its parent folder, including any missing folders above it.
        /// A bare file name such as "a.jpg" has no directory part and is left alone.
        /// </summary>
        public static void CreateDirectory(string path)
        {
            string directoryName = Path.GetDirectoryName(path);
            if (String.IsNullOrEmpty(directoryName))
                return;

            if (!Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);
        }
    }
    public class ImageHelper
    {
        /// <summary>
        /// Searches the codec list linearly for the entry whose FormatID equals the format's Guid,
        /// and returns null when none matches.
        /// </summary>
        public static System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the image into a new Bitmap, creates the target folder, then saves as JPEG at
        /// quality 100. The Bitmap and encoder parameters are disposed afterwards; the caller keeps
        /// ownership of image.
        /// </summary>
        public static void SaveImageToJpeg(Image image, string filename)
        {
            // Create Bitmap from Image
            using (Bitmap bmp = new Bitmap(image))
            // Create Encoder and Parameters
            using (System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(1))
            {
                encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);

                // Create Output Folder
                PathHelper.CreateDirectory(filename);
                // Save as Jpeg
                bmp.Save(filename, GetEncoder(System.Drawing.Imaging.ImageFormat.Jpeg), encoderParameters);
            }
        }
    }
    public class LZHelper
    {
        /// <summary>
        /// Wraps the compressed source and a new empty MemoryStream as COM streams, and lets
        /// DataDLL.UnPack2 write the unpacked bytes into the new stream. That stream is returned
        /// for the caller to read and dispose.
        /// </summary>
        public static System.IO.MemoryStream Unpack(System.IO.MemoryStream src)
        {
            System.Runtime.InteropServices.ComTypes.IStream istr = new Common.Tools.StreamWrapper(src);
            System.IO.MemoryStream dst = new System.IO.MemoryStream();
            System.Runtime.InteropServices.ComTypes.IStream ost = new Common.Tools.StreamWrapper(dst);

            DataDLL.UnPack2(istr, ost);

            return dst;
        }
    }
    public class XmlHelper
    {

        /// <summary>
        /// Returns the attribute value, or an empty string when the node is null, has no attribute
        /// collection (e.g. a text node), or lacks the attribute. A missing attribute cannot be
        /// told apart from an empty one.
        /// </summary>
        public static string XmlAttribute(System.Xml.XmlNode node, string attrName)
        {
            if (node == null || node.Attributes == null)
                return String.Empty;
            System.Xml.XmlAttribute attr = node.Attributes[attrName];
            if (attr != null)
                return attr.Value;
            return String.Empty;
        }

        /// <summary>
        /// Returns the text of nodes[idx] only when its first child is a text node. An out-of-range
        /// index (e.g. 3 on a list of 3), an empty element, or one that starts with a child element
        /// or CDATA gives an empty string.
        /// </summary>
        public static string XmlTextElement(System.Xml.XmlNodeList nodes, int idx)
        {
            if (nodes == null || nodes.Count == 0 || idx < 0 || idx > nodes.Count - 1)
                return String.Empty;
            System.Xml.XmlNode n = nodes[idx].FirstChild;
            if (n == null || n.NodeType != System.Xml.XmlNodeType.Text)
                return String.Empty;
            return n.Value;
        }

        public static string XmlTextElement(System.Xml.XmlNode parent, string elemName)
        {
            if (parent == null)
                return String.Empty;
            // The ./name XPath matches direct children only, and takes the first one if several
            // share the name.
            System.Xml.XmlNode child = parent.SelectSingleNode(String.Format("./{0}", elemName));
            if (child == null)
                return String.Empty;
            System.Xml.XmlNode text = child.FirstChild;
            if (text == null || text.NodeType != System.Xml.XmlNodeType.Text)
                return String.Empty;
            return text.Value;
        }

        /// <summary>
        /// Parses the text into a fresh document with no resolver. Any parse failure returns null
        /// rather than throwing.
        /// </summary>
        public static System.Xml.XmlElement CreateXmlElement(string xml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xml);
                return doc.DocumentElement;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Serves each query from a file under xmlPath, named after the query, so callers of IRK7Data
    /// can run without a server. Parameters matter only where they appear in a file name.
    /// </summary>
    public class RK7DataDebug : IRK7Data
    {
        #region Поля класса

        string xmlPath;
        string imgPath;

        #endregion


        public RK7DataDebug(string _dataPath, string _imgPath)
        {
            xmlPath = _dataPath;
            imgPath = _imgPath;
        }


        #region Методы реализации интерфейса IRK7Data.

        public QryResult HallPlansOnTheMap()
        {
            // Each file is read through QryResult's path constructor, so the names used here must
            // match files present under xmlPath.
            return new QryResult(Path.Combine(xmlPath, "HallPlansOnTheMap.xml"));
        }

        public QryResult HallPlansOnTheMapWithBindedTables()
        {
            return new QryResult(Path.Combine(xmlPath, "HallPlansWithBindedTables.xml"));
        }

        public QryResult AllTables()
        {
            return new QryResult(Path.Combine(xmlPath, "AllTables.xml"));
        }

        public QryResult HallImage(int hallId)
        {
            return new QryResult(Path.Combine(xmlPath, String.Format("ImageHall_{0}", hallId)));
        }

        /// <summary>
        /// Copies ImageHall_&lt;id&gt;.jpg from imgPath over any existing file at filename and
        /// reports true. A missing source file makes File.Copy throw instead of returning false.
        /// </summary>
        public bool HallImage(int hallId, string filename)
        {
            File.Copy(Path.Combine(imgPath, String.Format("ImageHall_{0}.jpg", hallId)), filename, true);

            return true;
        }

        public QryResult OrderList()
        {
            return new QryResult(Path.Combine(xmlPath, "OrdersList.xml"));
        }

        public QryResult Order(int visitId, int orderId)
        {
            // For example, visitId 12 and orderId 3 read Order_12_3.xml.
            return new QryResult(Path.Combine(xmlPath, String.Format("Order_{0}_{1}.xml", visitId, orderId)));
        }

        public QryResult Personal()
        {
            return new QryResult(Path.Combine(xmlPath, "Personal.xml"));
        }

        public QryResult AllMenuItems()
        {
            return new QryResult(Path.Combine(xmlPath, "AllMenuItems.xml"));
        }

        public QryResult Modifiers()
        {
            return new QryResult(Path.Combine(xmlPath, "Modifiers.xml"));
        }


        public QryResult BalanceReport()
        {
            return new QryResult(Path.Combine(xmlPath, "BalanceReport.xml"));
        }

        public QryResult BalanceExtInfo()
        {
            return new QryResult(Path.Combine(xmlPath, "BalanceExtInfoReport.xml"));
        }

        public QryResult SumOrders()
        {
            return new QryResult(Path.Combine(xmlPath, "SumOrdersReport.xml"));
        }

        public QryResult SumWaiters()
        {
            return new QryResult(Path.Combine(xmlPath, "SumWaitersReport.xml"));
        }

        public QryResult DishConsumption()
        {
            return new QryResult(Path.Combine(xmlPath, "DishConsumptionReport.xml"));
        }

        public QryResult MoneyByCurrencyType()
        {
            return new QryResult(Path.Combine(xmlPath, "MoneyByCurrencyTypeReport.xml"));
        }
        public QryResult MoneyByCashier()
        {
            return new QryResult(Path.Combine(xmlPath, "MoneyByCashierReport.xml"));
        }
        public QryResult MoneyByAuthor()
        {
            return new QryResult(Path.Combine(xmlPath, "MoneyByAuthorReport.xml"));
        }
        public QryResult MoneyByStation()
        {
            return new QryResult(Path.Combine(xmlPath, "MoneyByStationReport.xml"));
        }
        public QryResult MoneyByOrderCategory()
        {
            return new QryResult(Path.Combine(xmlPath, "MoneyByOrderCategoryReport.xml"));
        }

        public QryResult ReceiptsList()
        {
            return new QryResult(Path.Combine(xmlPath, "ReceiptsList.xml"));
        }

        public QryResult Receipt(int checkNum)
        {
            return new QryResult(Path.Combine(xmlPath, String.Format("Receipt_{0}.xml", checkNum)));
        }

        public QryResult SystemInfo()
        {
            return new QryResult(Path.Combine(xmlPath, "SystemInfo.xml"));
        }

        public QryResult WaiterMessage(int waiterId, int? waiterCode, string messageText)
        {
            // The waiter and message arguments are not used; every call returns the same file.
            return new QryResult(Path.Combine(xmlPath, "WaiterMessage.xml"));
        }


        #endregion
    }


}
