using System.Net.Http;
namespace ZendeRia.Services
{
    public sealed class RestServiceHttpClient
    {
        private static readonly object lock1 = new object();
        public HttpClient httpClient = new HttpClient();

        private static RestServiceHttpClient instance = null;

        public static RestServiceHttpClient Instance
        {
            get
            {
                lock (lock1)
                {
                    if (instance == null)
                    {
                        instance = new RestServiceHttpClient();
                    }

                    return instance;
                }
            }
        }
    }
}
