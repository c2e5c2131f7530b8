using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace XMLInterface
{
    /// <summary>
    /// Точки входа библиотеки XML-интерфейса RK7 (RK7XML.dll).
    /// </summary>
    public static class DataDLL
    {
        /// <summary>
        /// Sets the folder that Windows searches for the native library, so RK7XML.dll can be found
        /// outside the application folder.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDllDirectory(string lpPathName);

        // Установка ключа шифрования для следующих вызовов
        [DllImport("RK7XML.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void SetCryptKey(string cryptKey);

        // Запрос к серверу: ответ пишется в result, текст ошибки - в errorBuffer
        [DllImport("RK7XML.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool CallRK7XMLRPCToStream2(string addressName, string connectName, byte[] query, int querySize,
            out uint requestNum, IStream result, byte[] errorBuffer, out int errorBufferSize);

        // Распаковка упакованных данных (картинки залов) из source в destination
        [DllImport("RK7XML.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void UnPack2(IStream source, IStream destination);
    }
}
