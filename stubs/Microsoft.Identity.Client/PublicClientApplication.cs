// Stand-in for MSAL (Microsoft.Identity.Client): sign-in of the account named by ZENDERIA_ACCOUNT, token from the authority's /token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public interface IAccount
    {
        string Username { get; }
    }

    public interface IPublicClientApplication
    {
        Task<IEnumerable<IAccount>> GetAccountsAsync();
        AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account);
        AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes);
        Task RemoveAsync(IAccount account);
    }

    public class AuthenticationResult
    {
        public AuthenticationResult(string accessToken, IAccount account)
        {
            AccessToken = accessToken;
            Account = account;
        }

        public string AccessToken { get; }
        public IAccount Account { get; }
    }

    public class MsalException : Exception
    {
        /// <summary>
        /// This stub drops errorCode. MsalException exposes it as ErrorCode.
        /// </summary>
        public MsalException(string errorCode, string errorMessage) : base(errorMessage) { }
    }

    public class MsalUiRequiredException : MsalException
    {
        public MsalUiRequiredException(string errorCode, string errorMessage) : base(errorCode, errorMessage) { }
    }

    public class PublicClientApplicationBuilder
    {
        string clientId, authority, redirectUri;

        public static PublicClientApplicationBuilder Create(string clientId) => new PublicClientApplicationBuilder { clientId = clientId };
        public PublicClientApplicationBuilder WithAuthority(string authorityUri) { authority = authorityUri; return this; }
        public PublicClientApplicationBuilder WithRedirectUri(string redirectUri) { this.redirectUri = redirectUri; return this; }
        /// <summary>
        /// The keychain group is ignored here. MSAL uses it to share the iOS token cache.
        /// </summary>
        public PublicClientApplicationBuilder WithIosKeychainSecurityGroup(string keychainSecurityGroup) => this;
        public IPublicClientApplication Build() => new PublicClientApplication(clientId, authority, redirectUri);
    }

    public abstract class AbstractAcquireTokenParameterBuilder<T> where T : AbstractAcquireTokenParameterBuilder<T>
    {
        readonly Func<Task<AuthenticationResult>> run;
        protected AbstractAcquireTokenParameterBuilder(Func<Task<AuthenticationResult>> run) => this.run = run;
        public Task<AuthenticationResult> ExecuteAsync() => run();
    }

    public class AcquireTokenSilentParameterBuilder : AbstractAcquireTokenParameterBuilder<AcquireTokenSilentParameterBuilder>
    {
        internal AcquireTokenSilentParameterBuilder(Func<Task<AuthenticationResult>> run) : base(run) { }
    }

    public class AcquireTokenInteractiveParameterBuilder : AbstractAcquireTokenParameterBuilder<AcquireTokenInteractiveParameterBuilder>
    {
        internal AcquireTokenInteractiveParameterBuilder(Func<Task<AuthenticationResult>> run) : base(run) { }
        /// <summary>
        /// In this stub the parent and the embedded web view choice are ignored. MSAL uses them to
        /// host the sign-in UI.
        /// </summary>
        public AcquireTokenInteractiveParameterBuilder WithParentActivityOrWindow(object parent) => this;
        public AcquireTokenInteractiveParameterBuilder WithUseEmbeddedWebView(bool useEmbeddedWebView) => this;
    }

    class Account : IAccount
    {
        public string Username { get; set; }
    }

    class PublicClientApplication : IPublicClientApplication
    {
        static readonly HttpClient http = new HttpClient();
        readonly string clientId, authority, redirectUri;
        readonly List<AuthenticationResult> cache = new List<AuthenticationResult>();

        public PublicClientApplication(string clientId, string authority, string redirectUri)
        {
            this.clientId = clientId;
            this.authority = authority;
            this.redirectUri = redirectUri;
        }

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            lock (cache)
                return Task.FromResult<IEnumerable<IAccount>>(cache.Select(r => r.Account).ToList());
        }

        public Task RemoveAsync(IAccount account)
        {
            lock (cache)
                cache.RemoveAll(r => r.Account.Username == account?.Username);
            return Task.CompletedTask;
        }

        /// <summary>
        /// In this stub, scopes and token expiry are ignored: any cached result for the username is
        /// returned. MSAL also matches scopes and refreshes an expired token.
        /// </summary>
        public AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account) =>
            new AcquireTokenSilentParameterBuilder(() =>
            {
                lock (cache)
                    return Task.FromResult(cache.FirstOrDefault(r => r.Account.Username == account?.Username)
                        ?? throw new MsalUiRequiredException("no_tokens_found", "No token found in the cache for this account."));
            });

        public AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes) =>
            new AcquireTokenInteractiveParameterBuilder(() => SignInAsync(scopes));

        /// <summary>
        /// In this stub, no browser or web view is shown. The account comes from ZENDERIA_ACCOUNT,
        /// and a password grant goes to the authority. An unset variable stands for the user
        /// cancelling.
        /// </summary>
        async Task<AuthenticationResult> SignInAsync(IEnumerable<string> scopes)
        {
            var user = Environment.GetEnvironmentVariable("ZENDERIA_ACCOUNT");
            if (string.IsNullOrWhiteSpace(user))
                throw new MsalException("authentication_canceled", "User canceled authentication.");
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["client_id"] = clientId, ["grant_type"] = "password", ["username"] = user.Trim(),
                ["scope"] = string.Join(" ", scopes), ["redirect_uri"] = redirectUri
            });
            var response = await http.PostAsync(authority.TrimEnd('/') + "/token", form).ConfigureAwait(false);
            using var body = JsonDocument.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            var root = body.RootElement;
            if (!response.IsSuccessStatusCode)
                throw new MsalException(root.GetProperty("error").GetString(), root.GetProperty("error_description").GetString());
            var result = new AuthenticationResult(root.GetProperty("access_token").GetString(), new Account { Username = user.Trim() });
            lock (cache)
            {
                cache.RemoveAll(r => r.Account.Username == result.Account.Username);
                cache.Add(result);
            }
            return result;
        }
    }
}
