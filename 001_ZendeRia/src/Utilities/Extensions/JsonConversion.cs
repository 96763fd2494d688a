/*
 * Newtonsoft.Json helpers for HTTP calls. Serialize wraps an object as a UTF-8 JSON request body,
 * and Deserialize reads a response body as text and converts it to T with default serializer
 * settings.
 */
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ZendeRia.Utilities.Extensions
{
    public static class JsonConversion
    {
        public static StringContent Serialize<T>(T t)
        {
            return new StringContent(JsonConvert.SerializeObject(t), Encoding.UTF8, "application/json");
        }

        public static async Task<T> Deserialize<T>(HttpResponseMessage httpResponseMessage)
        {
            var responseString = await httpResponseMessage.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(responseString);
        }

      
    }
}
