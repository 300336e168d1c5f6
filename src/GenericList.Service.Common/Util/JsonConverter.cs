using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GenericList.Service.Common.Util
{
    /// <summary>
    /// Converts objects to and from the JSON of the GenericList Web API.
    /// </summary>
    public class JsonConverter
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings()
        {
            Converters = { new StringEnumConverter() }
        };

        /// <summary>
        /// Serializes an object to JSON.
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>JSON string</returns>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// Deserializes JSON to an object.
        /// </summary>
        /// <typeparam name="T">type of the object</typeparam>
        /// <param name="json">JSON string</param>
        /// <returns>object</returns>
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
