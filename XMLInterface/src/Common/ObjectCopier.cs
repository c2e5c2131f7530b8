using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Common.Tools
{
    /// <summary>
    /// Глубокое копирование [Serializable] объектов через двоичную сериализацию.
    /// </summary>
    public static class ObjectCopier
    {
        /// <summary>
        /// A null source gives null, so a source that has never been refreshed hands out null.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            if (ReferenceEquals(source, null))
                return default(T);

            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
