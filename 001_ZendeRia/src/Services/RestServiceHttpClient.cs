/*
 * Gives the whole process one RestServiceHttpClient, created lazily on the first read of Instance,
 * so callers share a single HttpClient.
 */
using System.Net.Http;
namespace ZendeRia.Services
{
    public sealed class RestServiceHttpClient
    {
        private static readonly object instanceLock = new object();
        public HttpClient httpClient = new HttpClient();

        private static RestServiceHttpClient instance = null;

        public static RestServiceHttpClient Instance
        {
            get
            {
                // The lock stops concurrent first reads from each building a separate instance
                // with its own HttpClient.
                lock (instanceLock)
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
