/*
 * Gets a Microsoft identity access token through MSAL and stores it in secure storage under
 * Constants.AccessToken, where GraphService reads it for its bearer header. SignInAsync first
 * tries a silent token for the first cached account and falls back to an interactive sign-in in an
 * embedded web view. SignOutAsync removes every cached account and then the stored token. Both
 * methods report the outcome as a bool rather than throwing.
 */
using ZendeRia.Logger;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using Microsoft.Identity.Client;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;


namespace ZendeRia.Services
{
    public class AuthService : IAuthService
    {
        IPublicClientApplication _clientApplication;
        /// <summary>
        /// Passed as the parent of the interactive sign-in, so platform code has to assign it
        /// before SignInAsync reaches the interactive path.
        /// </summary>
        public static object ParentWindow { get; set; }

        /// <summary>
        /// Builds the single MSAL client this instance uses. It combines the tenant authority
        /// (which ZENDERIA_API_HOST can redirect), the redirect URI for the current platform and
        /// the iOS keychain group.
        /// </summary>
        public AuthService()
        {
            _clientApplication = PublicClientApplicationBuilder
                .Create(Constants.ClientID)
                .WithIosKeychainSecurityGroup(Constants.AppId)
                .WithRedirectUri(Constants.RedirectUri)
                .WithAuthority(Constants.MicrosoftBaseUrl)
                .Build();
        }

        public async Task<bool> SignInAsync()
        {
            try
            {
                var accounts = await _clientApplication.GetAccountsAsync();

                // A silent call cannot work without a cached account. This throw sends control to
                // the MsalUiRequiredException handler below, the same route taken when the silent
                // call itself needs UI.
                if (accounts == null || !accounts.Any())
                {
                    throw new MsalUiRequiredException("31", "UI Need to be Configured");
                }

                var authResult = await _clientApplication
                        .AcquireTokenSilent(Constants.Scopes, accounts.FirstOrDefault())
                        .ExecuteAsync();

                await SecureStorage.SetAsync(Constants.AccessToken, authResult?.AccessToken);

                return true;
            }
            catch (MsalUiRequiredException)
            {
                try
                {
                    var authResult = await _clientApplication
                           .AcquireTokenInteractive(Constants.Scopes)
                           .WithParentActivityOrWindow(ParentWindow)
                           .WithUseEmbeddedWebView(true)
                           .ExecuteAsync();

                    await SecureStorage.SetAsync(Constants.AccessToken, authResult?.AccessToken);

                    return true;
                }
                catch (Exception ex1)
                {
                    AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
                return false;
            }
        }

        public async Task<bool> SignOutAsync()
        {
            try
            {
                var accounts = await _clientApplication.GetAccountsAsync();

                // Reads the account list again after each removal and stops only when it is empty,
                // so every cached account is removed.
                while (accounts.Any())
                {
                    await _clientApplication.RemoveAsync(accounts.FirstOrDefault());
                    accounts = await _clientApplication.GetAccountsAsync();
                }

                // Once the token is gone, GraphService requests return null, so profile fetches
                // fail until the next sign-in.
                SecureStorage.Remove(Constants.AccessToken);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
