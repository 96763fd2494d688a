/*
 * Reads the signed-in user's Microsoft Graph profile and photo with the access token AuthService
 * saved, then caches both in AppConfig and Preferences. Every request goes through
 * CreateGetRequest. It returns null instead of a response when no token is stored or sending
 * fails, so callers treat null like an unsuccessful status.
 */
using System;
using System.Net.Http;
using System.Reflection;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Newtonsoft.Json;
using ZendeRia.Logger;
using ZendeRia.Models.Base;
using ZendeRia.Utilities;
using ZendeRia.Services.Interfaces;

namespace ZendeRia.Services
{
    public class GraphService : IGraphService
    {
        public async Task<bool> SaveUserInfoInAppConfig()
        {
            var responseMessage = await CreateGetRequest(Constants.GraphBaseUrl);

            if (responseMessage != null && responseMessage.IsSuccessStatusCode)
            {
                // Exceptions thrown while reading or deserializing here are not caught in this
                // method and reach the caller.
                var userInfo = await responseMessage.Content.ReadAsStringAsync();

                //Saving User Info
                AppConfig.UserInfo = JsonConvert.DeserializeObject<UserInfo>(userInfo, JsonConfig.Settings);
                // The photo arrives as raw bytes and is kept as a Base64 string, or as null if the
                // photo request fails. The same value is then stored under the PROFILE_NAME
                // preference key.
                AppConfig.UserInfo.ProfilePicture = await GetUserProfilePic();
                Preferences.Set(Constants.PROFILE_NAME, AppConfig.UserInfo.ProfilePicture);
                // Stores the JSON text as received, not the deserialized UserInfo object.
                Preferences.Set(Constants.USER_INFO, userInfo);

                return true;
            }
            else
                return false;
        }

        public async Task<string> GetUserProfilePic()
        {
            try
            {
                var responseMessage = await CreateGetRequest(Constants.GraphProfilePicUrl);

                if (responseMessage != null && responseMessage.IsSuccessStatusCode)
                    return Convert.ToBase64String(await responseMessage.Content.ReadAsByteArrayAsync());
                else
                    return null;
            }
            catch (Exception e)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, e);
                return null;
            }
        }

        async Task<HttpResponseMessage> CreateGetRequest(string URL)
        {
            try
            {
                // A new HttpClient is created for each request and disposed when this method
                // returns.
                using (var client = new HttpClient())
                {
                    var accessToken = await SecureStorage.GetAsync(Constants.AccessToken);
                    if (!string.IsNullOrEmpty(accessToken))
                    {
                        var request = new HttpRequestMessage(HttpMethod.Get, URL);
                        request.Headers.Authorization = new AuthenticationHeaderValue(Constants.Bearer, accessToken);

                        return await client.SendAsync(request);
                    }
                    else
                        return null;
                }
            }
            catch (Exception e)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, e);
                return null;
            }
        }
    }
}
