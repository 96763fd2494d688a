/*
 * Backs a confirmation dialog that charges the signed-in user's account for a single
 * self-enrollment and, on success, moves to the order confirmation page. OnNavigatedTo takes the
 * total to display and whether the session is digital. ProceedCommand then decides whether a seat
 * check runs before ExecuteChargeAccount builds the PaymentDto from AppConfig.UserProfile and
 * sends it through restService. Loading is shown around the server call and hidden on both the
 * normal and the exception path. Errors inside the charge step reach the user as one generic
 * alert.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Models.Payment;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.Utilities;
using ZendeRia.Utilities.Extensions;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Reflection;
using System.Threading.Tasks;


namespace ZendeRia.ViewModels.Dialogs
{
    public class PaymentInformationDialogViewModel : PageViewModelBase
    {
        /// <summary>
        /// Holds the last server response and is set only when the call reports a true Status.
        /// </summary>
        PaymentResponse paymentResponse;
        decimal grandTotal;
        decimal promotionTotal;

        bool isDigitalSession;

        DelegateCommand cancelCommand;
        DelegateCommand proceedCommand;
        public decimal GrandTotal { get => grandTotal; set => SetProperty(ref grandTotal, value); }
        public decimal PromotionTotal { get => promotionTotal; set => SetProperty(ref promotionTotal, value); }

        public bool IsDigitalSession { get => isDigitalSession; set => SetProperty(ref isDigitalSession, value); }

        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(async () => await ExecuteCancelCommand()));
        public DelegateCommand ProceedCommand => proceedCommand ?? (proceedCommand = new DelegateCommand(async () => await ExecuteProceedCommand()));

        public PaymentInformationDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {
        }

        async Task ExecuteCancelCommand()
        {
            await navigationService.GoBackAsync();
        }

        /// <summary>
        /// Digital sessions skip ValidateAvailableSeatsCount and are charged straight away. Other
        /// sessions are charged only when that check returns true; otherwise nothing further
        /// happens here.
        /// </summary>
        async Task ExecuteProceedCommand()
        {
            try
            {
                if (IsDigitalSession)
                {
                    await ExecuteChargeAccount();

                    return;
                }

                if (await ValidateAvailableSeatsCount())
                {
                    await ExecuteChargeAccount();
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
            }
        }

        private async Task ExecuteChargeAccount()
        {
            try
            {

                // Every order is a self-enrollment for one seat, paid from the account as a new
                // order, so Quantity is fixed at 1 and no stored card or payment profile is used.
                // Guid.Parse throws if the profile's ObjectId is missing or not a GUID; that lands
                // in the catch below and shows the generic alert.
                var payLoad = new PaymentDto
                {
                    EnrollmentType = EnrollmentType.Self,
                    UserAADID = Guid.Parse(AppConfig.UserProfile?.ObjectId),
                    UserEmail = AppConfig.UserProfile?.Email,
                    FirstName = AppConfig.UserProfile?.FirstName,
                    LastName = AppConfig.UserProfile?.LastName,
                    UserType = AppConfig.UserProfile.UserType.ToJalsanorUserType(),
                    EnrollmentFor = EnrollmentFor.Self,
                    Quantity = 1,
                    IsExistingCard = false,
                    PaymentType = PaymentType.Account,
                    Payment = PaymentMode.NewOrder,
                    PaymentProfileId = null,
                    CreatedBy = AppConfig.UserProfile?.Email,
                    ApplicationSite = ApplicationSite.Learner,
                    ApplicationType = ApplicationType.MobileApp,
                    UserEnrollmentData = new UserEnrollmentData()
                    {
                        OrganizationName = AppConfig.UserProfile?.OrganizationName,
                        CompanyId = AppConfig.UserProfile?.CompanyId.ToString(),
                        BusinessSegments = AppConfig.UserProfile?.BusinessSegments,
                        JobTypes = AppConfig.JobTypesList
                    },
                };

                // UserType is compared as a string against the enum name. Distributor details are
                // therefore attached only when the profile's value matches
                // UserType.Distributor.ToString() exactly, including case.
                if (AppConfig.UserProfile?.UserType == UserType.Distributor.ToString())
                {
                    payLoad.DistributorData = new DistributorData()
                    {
                        Id = AppConfig.UserProfile.DistributorId,
                        BranchCode = AppConfig.UserProfile?.DistributorBranchCode,
                        Code = AppConfig.UserProfile?.DistributorCode,
                        Name = AppConfig.UserProfile?.DistributorName
                    };
                }

                UserDialogs.Instance.ShowLoading(AppResource.Loading);
                var operationResult = await restService.ChargeAccountPayment(payLoad);

                // There are three outcomes. Status false shows the error alert. Status true with
                // IsSuccessful navigates to the confirmation page with the returned OrderId.
                // Status true without IsSuccessful only hides the loading indicator and leaves the
                // dialog open.
                if (operationResult.Status)
                {
                    paymentResponse = operationResult.Result;

                    if (paymentResponse.IsSuccessful)
                    {
                        await NavigateToOrderConfiramtionPage(paymentResponse.OrderId);
                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // Loading is hidden first so that the indicator is gone before the alert appears.
                UserDialogs.Instance.HideLoading();
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
                await UserDialogs.Instance.AlertAsync(AppResource.Some_Error_Occured, AppResource.Warning, AppResource.Ok);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("TotalAmount"))
                {
                    GrandTotal = parameters.GetValue<decimal>("TotalAmount");
                }

                // Only the presence of the key matters and its value is never read, so any value,
                // even false, marks the session as digital.
                if (parameters.ContainsKey("DigitalSession"))
                {
                    IsDigitalSession = true;
                }
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod()?.Name, ex);
            }
        }
    }
}
