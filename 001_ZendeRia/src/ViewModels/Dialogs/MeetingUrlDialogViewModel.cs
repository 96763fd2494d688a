/*
 * Backs a dialog that shows a meeting link passed in on navigation and lets the user open it, copy
 * it or dismiss the dialog. OnNavigatedTo fills MeetingUrlText, and every other action reads it,
 * so the commands have nothing to act on until navigation has supplied the "MeetingUrl" parameter.
 * Opening and copying each catch and log their own exceptions, so a failure leaves the dialog open
 * and shows no message.
 */
using Acr.UserDialogs;
using ZendeRia.Logger;
using ZendeRia.Resources;
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Reflection;
using Xamarin.Essentials;

namespace ZendeRia.ViewModels.Dialogs
{
    public class MeetingUrlDialogViewModel : PageViewModelBase
    {
        string meetingUrlText;
        DelegateCommand cancelCommand;
        DelegateCommand joinCommand;
        DelegateCommand copyToClipBoardCommand;
        DelegateCommand meetingTappedCommand;

        public string MeetingUrlText
        {
            get { return meetingUrlText; }
            set { SetProperty(ref meetingUrlText, value); }
        }

        /// <summary>
        /// Each command is created on first read and cached in its backing field, so bindings that
        /// read the property again get the same instance.
        /// </summary>
        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(async () => await ExecuteCancelCommand()));
        public DelegateCommand JoinCommand => joinCommand ?? (joinCommand = new DelegateCommand(async () => await ExecuteJoinCommand()));
        public DelegateCommand CopyToClipBoardCommand => copyToClipBoardCommand ?? (copyToClipBoardCommand = new DelegateCommand(async () => await ExecuteCopyToClipBoardCommand()));
        public DelegateCommand MeetingTappedCommand => meetingTappedCommand ?? (meetingTappedCommand = new DelegateCommand(async () => await ExecuteMeetingTappedCommand()));

        public MeetingUrlDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService) : base(restService, navigationService, authService, pageDialogService)
        {

        }

        async System.Threading.Tasks.Task ExecuteCancelCommand()
        {
            await navigationService.GoBackAsync();
        }

        /// <summary>
        /// Join and tapping the link share one path, so both open the URL the same way.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteJoinCommand()
        {
            await ExecuteMeetingTappedCommand();
        }

        async System.Threading.Tasks.Task ExecuteCopyToClipBoardCommand()
        {
            try
            {
                await Clipboard.SetTextAsync(MeetingUrlText);
                UserDialogs.Instance.Toast(AppResource.Meeting_Url_Copied);
            }
            catch(Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// new Uri throws for null or relative text such as "meet/123". The catch below logs it, so
        /// nothing opens.
        /// </summary>
        async System.Threading.Tasks.Task ExecuteMeetingTappedCommand()
        {
            try
            {
                await Launcher.OpenAsync(new Uri(MeetingUrlText));
            }
            catch (Exception ex)
            {
                AppLogger.TrackException(GetType().Name, MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// When the key is absent, MeetingUrlText keeps its earlier value, which is null on a fresh
        /// instance.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("MeetingUrl"))
            {
                MeetingUrlText = parameters.GetValue<string>("MeetingUrl");
            }
        }
    }
}
