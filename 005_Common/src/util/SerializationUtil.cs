/*
 * Converts objects to JSON text and back with DataContractJsonSerializer, passing the bytes
 * through an in-memory stream as UTF-8.
 */
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Common.util
{
    public class SerializationUtil
    {

        /// <summary>
        ///  对象装在成json格式的字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string objectToJsonString<T>(T obj) where T : class
        {
            // The contract comes from the type argument T, not from the runtime type of obj.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));

            // 序列化  
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                string json = Encoding.UTF8.GetString(stream.ToArray());
                return json;
            }
        }

        /// <summary>
        ///  json格式的字符串 转换成 指定类型的对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T jsonStringToObject<T>(string json) where T : class
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));

            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // Malformed JSON makes ReadObject throw, and a null json string already throws in
                // GetBytes. The as cast returns null instead of throwing if the result isn't a T.
                T obj = serializer.ReadObject(stream) as T;
                return obj;
            }
        }
    }
}
