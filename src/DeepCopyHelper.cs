using System.IO;
using System.Xml.Serialization;

namespace Sense.Algorithm.Silicon
{
    public static class DeepCopyHelper
    {
        /// <summary>
        /// 经 XmlSerializer 序列化再读回的深拷贝
        /// </summary>
        public static T DeepCopyWithXmlSerializer<T>(T obj)
        {
            // Only public read/write properties and fields survive the round trip, and T needs a
            // public parameterless constructor.
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, obj);
                // Rewind so that Deserialize reads what was just written.
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
