/*
 * Static helpers that convert between an object of compile-time type T and UTF-8 JSON text, using
 * DataContractJsonSerializer.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace ZenleRen.YAP.UI.IPC
{
    public class JSON
    {
        public static string Serializer<T>(T t)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            ser.WriteObject(ms, t);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }
        public static T Deserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            // ReadObject throws SerializationException on malformed JSON; IPCServer catches that
            // exception to send its error response.
            T obj = (T)ser.ReadObject(stream1);
            return obj;
        }
    }

}
