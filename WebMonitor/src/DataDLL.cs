using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace WebMonitor
{
    /// <summary>
    /// Native entry points of the monitoring library. Most take a caller-allocated byte buffer that
    /// the library fills with XML or a file path.
    /// </summary>
    public static class DataDLL
    {
        /// <summary>
        /// Sets the folder that Windows searches for the native library, so MonDLL.dll can be found
        /// outside the application folder.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDllDirectory(string lpPathName);

        // Инициализация RK6Data
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int InitMonitor();

        // Закрытие RK6Data
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CloseMonitor();

        // Заказ клиента - короткая распечатка
        // Вызов: GetPrintServ(&Buf)
        // Buf - XML файл заказа
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPrintServ(byte[] dataBuf);

        // Возвращает баланс в XML файле
        // Вызов: GetBalance(&Buf)
        // Buf - XML файл баланса
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetBalance(byte[] dataBuf);

        // Возвращает открытые суммы в XML файле
        // Вызов: GetOpenSum(&Buf)
        // Buf - XML файл открытых сумм
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetOpenSum(byte[] dataBuf);

        // Возвращает персонал с открытым рабочим временем в XML файле
        // Вызов: GetWtSum(&Buf)
        // Buf - XML файл персонала с открытым рабочим временем
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetWtSum(byte[] dataBuf);

        // Возвращает статистику по оплатам в XML файле
        // Вызов: GetMoney(Type, &Buf)
        // Type - вид статистики (0 - оплаты, 1 - предоплаты, 2 - скидки, 3 - удаления)
        // Buf - XML файл баланса
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetMoney(int type, byte[] dataBuf);

        // Возвращает статистику по продажам в XML файле
        // Вызов: GetDishes(&Buf)
        // Buf - XML файл баланса
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDishes(byte[] dataBuf);

        // Возвращает персонал в XML файле
        // Вызов: GetPersonal(&Buf)
        // Buf - XML файл персонала
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPersonal(byte[] dataBuf);

        // Возвращает информацию об официантах зарегистрированных на клиентах в XML файле
        // Вызов: GetRegPersonal(&Buf)
        // Buf - XML файл персонала
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetRegPersonal(byte[] dataBuf);

        // Отправка сообщения на клиент 
        // Вызов SendMessage(id,len,&Buf)
        // id - идентификатор официанта
        // len - длина сообщения
        // &Buf - адрес сообщения
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendMessage(int id, int len, byte[] dataBuf);

        // Возвращает информацию о планах залов конфигурации в XML файле
        // Вызов GetHallPlans(&hRef, &Buf)
        // &hRef - вид компрессии
        // Buf - XML файл залов конфигурации
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetHallPlans(byte[] hRef, byte[] dataBuf);

        // Возвращает план заданного зала конфигурации
        // Вызов GetHallPlan(compression, index, &OutputDir, &Buf)
        // Если compression = 0: OutputDir - реальное название выходного cfg файла , Buf - полнофайловое имя bmp-файла
        // Если compression = 1: Buf содержит полнофайловое имя jpg-файла
        // Плоский режим
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetHallPlan(int compression, int index, byte[] outputDir, byte[] dataBuf);

        // Вернуть список столиков и их состояние для указанного зала конфигурации
        // Вызов GetHallTables(index, &Buf)
        // index - Топологический идентификатор зала из конфигурации, для которого производится выборка
        // &Buf - Путь к XML-файлу
        // Плоский режим
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetHallTables(int index, byte[] dataBuf);
        
        // Вернуть массив координат столиков для плана помещенного в компрессированный контейнер, для указанного зала конфигурации
        // Вызов GetHallTblPosArray(index, &Buf)
        // index - Топологический идентификатор зала из конфигурации, для которого производится выборка
        // &Buf - Путь к XML-файлу
        // Плоский режим
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetHallTblPosArray(int index, byte[] dataBuf);

        // Возвращает заказ клиента в XML файле
        // Вызов: GetOrders(&Buf)
        // Buf - XML файл заказов
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetOrders(byte[] dataBuf);

        // Возвращает заказ стола в XML файле
        // Вызов: GetOrder(&TableNo, &Waiter, &Buf)
        // &TableNo - Номер стола
        // &Waiter - Идентификатор официанта
        // Buf - XML файл заказа
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetOrder(byte[] tableNo, byte[] waiter, byte[] dataBuf);

        /// <summary>
        /// Fills the buffer with the list of checks.
        /// </summary>
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetCheckList(byte[] dataBuf);

        /// <summary>
        /// Fills the buffer with one check, selected by the number passed in the first buffer.
        /// </summary>
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetCheck(byte[] checkNo, byte[] dataBuf);

        /// <summary>
        /// Fills the buffer with the cash date.
        /// </summary>
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int CashDate(byte[] dataBuf);

        // Возвращает остаток времени работы 97 сервера - из службы
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPeriod(byte[] dataBuf);

        /// <summary>
        /// Returns the server version as an integer; no buffer is used.
        /// </summary>
        [DllImport("MonDLL.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetServerVersion97();
    }
}
