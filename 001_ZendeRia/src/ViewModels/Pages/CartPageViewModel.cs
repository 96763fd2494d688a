/*
 * Backs the shopping cart screen: it loads the user's cart and totals from the REST service, lets
 * the user remove items, open the terms of use and check out. OnAppearing calls
 * FetchCartItemsAndTermsOfUrl, which refills the shared cartItems collection, sets the totals and
 * cart count, and fetches the terms URL only when the cart has items. Checkout first requires
 * IsChecked. A cart where every item is free is sent straight to the free-of-charge payment call.
 * A cart with a price goes through a seat check and then to the payment information dialog with
 * the grand total. Deleting an item re-runs the fetch, so the list and totals reload from the
 * server.
 */
namespace ZendeRia.ViewModels.Pages
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using ZendeRia.Logger;
    using ZendeRia.Models.Payment;
    using ZendeRia.Models.ShoppingCart;
    using ZendeRia.Resources;
    using ZendeRia.Services.Interfaces;
    using ZendeRia.Utilities;
    using ZendeRia.Utilities.Extensions;
    using ZendeRia.ViewModels.Base;
    using Prism.AppModel;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using Xamarin.Essentials;

    /// <summary>
    /// Implements IPageLifecycleAware so Prism calls OnAppearing and OnDisappearing as the page is
    /// shown and hidden.
    /// </summary>
    public class CartPageViewModel : PageViewModelBase, IPageLifecycleAware
    {
        #region Private Members

        /// <summary>
        /// Holds the last free-of-charge payment result. It is only written in
        /// ExecuteFreeOfChargePayment, where its OrderId drives navigation to order confirmation.
        /// </summary>
        private PaymentResponse paymentResponse;
        /// <summary>
        /// Terms-acceptance flag bound to the view; while it is false, ExecuteCheckoutCommand only
        /// shows a toast.
        /// </summary>
        private bool isChecked = false;
        private string termsOfUseUrl;
        private decimal totalTax;
        private decimal subTotal;
        private decimal grandTotal;
        private decimal promotionTotal;
        private bool isCartEmpty;
        /// <summary>
        /// These two flags are recomputed by CheckIsFreeOfCharge and CheckIsDigitalSession on each
        /// checkout attempt, not when the cart loads, so they reflect the cart as of the last
        /// checkout.
        /// </summary>
        private bool isFreeOfCharge;
        private bool isDigitalSession;

        #endregion Private Members

        #region Bindable Properties

        public bool IsChecked
        {
            get => isChecked;
            set => SetProperty(ref isChecked, value);
        }

        public string TermsOfUseUrl
        {
            get => termsOfUseUrl;
            set => SetProperty(ref termsOfUseUrl, value);
        }

        public decimal TotalTax
        {
            get => totalTax;
            set => SetProperty(ref totalTax, value);
        }

        public decimal SubTotal
        {
            get => subTotal;
            set => SetProperty(ref subTotal, value);
        }

        public decimal GrandTotal
        {
            get => grandTotal;
            set => SetProperty(ref grandTotal, value);
        }

        public decimal PromotionTotal
        {
            get => promotionTotal;
            set => SetProperty(ref promotionTotal, value);
        }

        public bool IsCartEmpty
        {
            get => isCartEmpty;
            set => SetProperty(ref isCartEmpty, value);
        }

        public bool IsFreeOfCharge
        {
            get => isFreeOfCharge;
            set => SetProperty(ref isFreeOfCharge, value);
        }

        public bool IsDigitalSession
        {
            get => isDigitalSession;
            set => SetProperty(ref isDigitalSession, value);
        }

        /// <summary>
        /// Exposes the cartItems field declared further down. The fetch clears and adds to that
        /// same instance, so the view sees changes through collection notifications. Only the
        /// null-cart path replaces the instance through this setter.
        /// </summary>
        public ObservableCollection<ShoppingCartModel> CartItems
        {
            get => cartItems;
            set => SetProperty(ref cartItems, value);
        }

        #endregion Bindable Properties

        #region Commands declaration

        private DelegateCommand continueShoppingCommand;
        private DelegateCommand termsCommand;
        private DelegateCommand checkoutCommand;
        private DelegateCommand<ShoppingCartModel> deleteCartItemCommand;
        private DelegateCommand goBackCommand;

        /// <summary>
        /// Each command is created on first access and cached in its backing field, so bindings
        /// keep receiving the same instance.
        /// </summary>
        public DelegateCommand ContinueShoppingCommand => continueShoppingCommand ?? (continueShoppingCommand = new DelegateCommand(async () => await ExecuteContinueShoppingCommand()));
        public DelegateCommand TermsCommand => termsCommand ?? (termsCommand = new DelegateCommand(async () => await ExecuteTermsandConditionsCommand()));
        public DelegateCommand CheckoutCommand => checkoutCommand ?? (checkoutCommand = new DelegateCommand(async () => await ExecuteCheckoutCommand()));
        public DelegateCommand<ShoppingCartModel> DeleteCartItemCommand => deleteCartItemCommand ?? (deleteCartItemCommand = new DelegateCommand<ShoppingCartModel>(async (shoppingCartModel) => await ExecuteDeleteCartItemCommand(shoppingCartModel)));
        public DelegateCommand GoBackCommand => goBackCommand ?? (goBackCommand = new DelegateCommand(() => ExecuteGoBackCommand()));

        #endregion Commands declaration

        #region Constructor

        public CartPageViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService)
            : base(restService, navigationService, authService, pageDialogService)
        {
        }
        #endregion Constructor
        public async Task FetchCartItemsAndTermsOfUrl()
        {
            try
            {
                var response = await restService.GetUserCartItems();

                // Totals, the empty flag and the list are reset before the response is examined,
                // so values from a previous load do not survive a refresh.
                SubTotal = 0;
                TotalTax = 0;
                GrandTotal = 0;
                PromotionTotal = 0;
                IsCartEmpty = true;
                cartItems.Clear();

                // A null list is treated as an empty cart: a fresh collection is bound and both
                // the local and the app-wide cart count become 0.
                if (response.Result.ShoppingCartModel == null)
                {
                    CartItems = new ObservableCollection<ShoppingCartModel>();
                    CartCount = AppConfig.CartCount = 0;
                    return;
                }
                else
                {
                    if (response.Result.ShoppingCartModel.Count > 0)
                    {
                        foreach (var cartItem in response.Result.ShoppingCartModel)
                        {
                            // Adds every tax component of the item to the running total; for
                            // example, Tax 1, Gst 2 and Pst 0.5 with the rest 0 adds 3.5.
                            TotalTax = TotalTax + cartItem.Tax + cartItem.Qst + cartItem.Gst + cartItem.Hst + cartItem.Pst;
                            cartItems.Add(cartItem);
                        }
                        // SubTotal was reset to 0 above, so here GrandTotal equals the summed
                        // taxes; both values are replaced below.
                        GrandTotal = SubTotal + TotalTax;
                        IsCartEmpty = false;
                        // The terms URL is fetched only for a non-empty cart, so an empty cart
                        // leaves TermsOfUseUrl unchanged.
                        await GetTermsOfUseUrl();
                    }
                }
                // The displayed totals come from the first item's PriceDetailsVM and overwrite the
                // loop's values. For an empty list, FirstOrDefault yields null and each total
                // falls back to 0.
                GrandTotal = response.Result.ShoppingCartModel?.FirstOrDefault()?.PriceDetailsVM.GrandTotal ?? 0;
                SubTotal = response.Result.ShoppingCartModel?.FirstOrDefault()?.PriceDetailsVM.SubTotal ?? 0;
                TotalTax = response.Result.ShoppingCartModel?.FirstOrDefault()?.PriceDetailsVM.TotalTax ?? 0;
                PromotionTotal = response.Result.ShoppingCartModel?.FirstOrDefault()?.PriceDetailsVM.PromotionTotal ?? 0;
                // Only reached with a non-null list; an empty list sets the cart count to 0 and
                // leaves IsCartEmpty true.
                AppConfig.CartCount = response.Result.ShoppingCartModel.Count;
                CartCount = AppConfig.CartCount;
            }
            catch (Exception ex)
            {
                // Any failure, including one from the REST call, is logged and shown as a generic
                // alert.
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }
        }
        /// <summary>
        /// Stores the terms-of-use URL when the service returns one. A null result keeps the
        /// previous value, and errors are only logged, with no alert.
        /// </summary>
        public async Task GetTermsOfUseUrl()
        {
            try
            {
                var response = await restService.GetTermsOfUse();
                if (response.Result != null)
                {
                    TermsOfUseUrl = response.Result;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        #region Command Handling Methods

        private async Task ExecuteCheckoutCommand()
        {
            try
            {
                // Describes a single self-enrollment with a free payment type and no payment
                // profile. It is only sent on the free-of-charge path; the paid path passes just
                // GrandTotal to the payment dialog. If UserProfile or its ObjectId is null,
                // Guid.Parse throws and the catch below logs it.
                var paymentDTO = new PaymentDto
                {
                    EnrollmentType = EnrollmentType.Self,
                    UserAADID = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    UserEmail = AppConfig.UserProfile?.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    LastName = AppConfig.UserProfile?.LastName,
                    Quantity = 1,
                    EnrollmentFor = EnrollmentFor.Self,
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                    Payment = PaymentMode.NewOrder,
                    PaymentType = PaymentType.Free,
                    PaymentProfileId = null,
                    CreatedBy = AppConfig.UserProfile?.Email,
                    ApplicationSite = ApplicationSite.Learner,
                    ApplicationType = ApplicationType.MobileApp,
                    UserEnrollmentData = new UserEnrollmentData()
                    {
                        OrganizationName = AppConfig.UserProfile?.OrganizationName,
                        CompanyId = AppConfig.UserProfile?.CompanyId.ToString(),
                        JobTypes = AppConfig.JobTypesList,
                        BusinessSegments = AppConfig.UserProfile?.BusinessSegments,
                    }
                };

                // The user type is compared as a string against the enum name, and distributor
                // details are attached only for that type.
                if (AppConfig.UserProfile.UserType == UserType.Distributor.ToString())
                {

                    paymentDTO.DistributorData = new DistributorData()
                    {
                        Id = AppConfig.UserProfile.DistributorId,
                        BranchCode = AppConfig.UserProfile?.DistributorBranchCode,
                        Code = AppConfig.UserProfile?.DistributorCode,
                        Name = AppConfig.UserProfile?.DistributorName,
                    };
                }
                // The checks run in this order: terms acceptance, then an all-free cart, then an
                // all-digital cart. The seat check runs only for carts that carry a price.
                if (IsChecked)
                {
                    if (CheckIsFreeOfCharge())
                    {
                        await ExecuteFreeOfChargePayment(paymentDTO);
                    }
                    else
                    {
                        if (CheckIsDigitalSession())
                        {
                            if (CheckIsFreeOfCharge())
                            {
                                await ExecuteFreeOfChargePayment(paymentDTO);
                            }
                            else if ((await ValidateAvailableSeatsCount()))
                            {
                                await NavigateToPaymentInfoDialog(true);
                            }
                        }
                        else if ((await ValidateAvailableSeatsCount()))
                        {
                            await NavigateToPaymentInfoDialog(false);
                        }
                    }
                }
                else
                {
                    // Unaccepted terms produce only a toast, and nothing is sent.
                    UserDialogs.Instance.Toast(AppResource.Terms_And_Conditions_Message);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged without any message to the user.
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Returns true when every item's session is digital, and also sets the bindable
        /// IsDigitalSession. An empty cart gives 0 == 0 and also returns true.
        /// </summary>
        private bool CheckIsDigitalSession()
        {
            IsDigitalSession = false;
            if (cartItems.Where(x => x.Session.Type == SessionType.Digital).ToList().Count == cartItems.Count)
            {
                IsDigitalSession = true;
            }
            return IsDigitalSession;
        }
        /// <summary>
        /// Returns true only when every UnitPrice is exactly zero: items priced 0 and 0 give true,
        /// while 0 and 10 give false. An empty cart counts as free.
        /// </summary>
        private bool CheckIsFreeOfCharge()
        {
            IsFreeOfCharge = false;
            if (CartItems.Where(x => x.UnitPrice == decimal.Zero).ToList().Count == cartItems.Count)
            {
                IsFreeOfCharge = true;
            }
            return IsFreeOfCharge;
        }

        /// <summary>
        /// The parameter shadows the IsDigitalSession property, so the value passed in decides the
        /// branch. The total is always passed. The DigitalSession key is added only for digital
        /// carts, so its absence means a non-digital checkout.
        /// </summary>
        private async Task NavigateToPaymentInfoDialog(bool IsDigitalSession)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add(QueryStringKeys.TotalAmount.ToString(), GrandTotal);
            if (IsDigitalSession)
            {
                navigationParameters.Add(QueryStringKeys.DigitalSession.ToString(), true);
                await navigationService.NavigateAsync("PaymentInformationDialog", navigationParameters);
            }
            else
            {
                await navigationService.NavigateAsync("PaymentInformationDialog", navigationParameters);
            }
        }
        /// <summary>
        /// Shows a loading indicator around the free payment call and hides it before the result is
        /// examined, or in the catch on failure.
        /// </summary>
        private async Task ExecuteFreeOfChargePayment(PaymentDto paymentDTO)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                var result = await restService.FreeOfChargePayment(paymentDTO);
                UserDialogs.Instance.HideLoading();
                // A generic alert appears only when the call fails or returns no result. A
                // response whose IsSuccessful is false leaves the page without any message.
                if (result.Result != null && result.Status)
                {
                    paymentResponse = result.Result;
                    if (paymentResponse.IsSuccessful)
                    {
                        await NavigateToOrderConfiramtionPage(paymentResponse.OrderId);
                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        /// <summary>
        /// Returns to the bottom navigation page with AfterLogin set to true.
        /// </summary>
        private async Task ExecuteContinueShoppingCommand()
        {
            try
            {
                var navigationParamter = new NavigationParameters
                {
                    { QueryStringKeys.AfterLogin.ToString(), true }
                };
                await navigationService.NavigateAsync(NavigationKeys.BottomNavigationPage.ToString(), navigationParamter);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }

        private async Task ExecuteDeleteCartItemCommand(ShoppingCartModel shoppingCartModel)
        {
            try
            {
                // The id is read before the dialog, so a null model throws here and is logged by
                // the catch.
                int cartId = shoppingCartModel.Id;

                // The confirmation text joins the course name and session name with the hyphen
                // resource.
                if (await UserDialogs.Instance.ConfirmAsync(string.Format(AppResource.Cart_Item_Delete_Message, shoppingCartModel.CourseName + AppResource.Hyphen + shoppingCartModel.Session.Name), AppResource.Confirmation, AppResource.Yes, AppResource.No))
                {
                    UserDialogs.Instance.ShowLoading(AppResource.Loading);

                    var response = await restService.DeleteUserCartItem(cartId);

                    // Success needs both IsSuccess and an exact match on the service's message
                    // text; any other wording is handled as a failure with an alert.
                    if ((response.Result?.IsSuccess ?? false) && response.Result?.ReturnMessage == "Shopping Cart Item deleted successfully")
                    {
                        // Reloads the whole cart from the server instead of removing the item
                        // locally, so totals and cart count are refreshed.
                        await FetchCartItemsAndTermsOfUrl();
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            // Runs on every path, including a cancelled confirmation, an error and after the
            // reload, so the delete flow's loading indicator is dismissed.
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// GoBackAsync is not awaited, so the command returns at once and the navigation result is
        /// not observed here.
        /// </summary>
        private void ExecuteGoBackCommand()
        {
            navigationService.GoBackAsync();
        }

        private async Task ExecuteTermsandConditionsCommand()
        {

            try
            {
                // A null or empty URL, as before any non-empty cart has loaded, shows an alert
                // instead of opening the browser.
                if (string.IsNullOrEmpty(TermsOfUseUrl))
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Terms_Of_Url_NotFound_Message, AppResource.Warning, AppResource.Ok);
                    return;
                }
                // Opens the URL in the external browser. A malformed URL makes the Uri constructor
                // throw, and the catch logs it.
                await Browser.OpenAsync(new Uri(TermsOfUseUrl), BrowserLaunchMode.External);
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
        }
        #endregion Command Handling Methods

        #region Private Members

        /// <summary>
        /// Backing collection for CartItems, created with the view model; the fetch clears and
        /// refills it in place.
        /// </summary>
        private ObservableCollection<ShoppingCartModel> cartItems = new ObservableCollection<ShoppingCartModel>();

        #endregion Private Members
        #region Page Lifecycle Methods

        /// <summary>
        /// Declared async void because the interface method returns void, so exceptions are caught
        /// inside. The cart loads only when IsConnectionAvailableMethod returns true; otherwise the
        /// previous contents stay displayed.
        /// </summary>
        public async void OnAppearing()
        {
            try
            {
                if (IsConnectionAvailableMethod())
                {
#pragma warning disable DF0010 // Marks undisposed objects assinged to a field, originating in a method.
                    UserDialogs.Instance.ShowLoading(AppResource.Loading);
#pragma warning restore DF0010 // Marks undisposed objects assinged to a field, originating in a method.
                    await FetchCartItemsAndTermsOfUrl();
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodBase.GetCurrentMethod()?.Name, ex);
            }
            finally
            {
                // Hides the loading indicator on every path, since the fetch itself never hides
                // it.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Required by IPageLifecycleAware; nothing happens when the page is hidden.
        /// </summary>
        public void OnDisappearing()
        {
        }
        #endregion Page Lifecycle Methods
    }
}
