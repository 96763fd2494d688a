/*
 * Backs a dialog that shows a prerequisites message handed in on navigation and closes by going
 * back.
 */
using ZendeRia.Services.Interfaces;
using ZendeRia.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace ZendeRia.ViewModels.Dialogs
{
    public class PreRequisitesDialogViewModel : PageViewModelBase
    {
        string preRequistesMessage;

        DelegateCommand closeCommmand;

        public string PreRequistesMessage { get => preRequistesMessage; set => SetProperty(ref preRequistesMessage, value); }

        /// <summary>
        /// Created once on first read. Closing is a plain back navigation with no parameters, so
        /// the page underneath gets nothing back from this dialog.
        /// </summary>
        public DelegateCommand CloseCommmand => closeCommmand ?? (closeCommmand = new DelegateCommand(async () => await navigationService.GoBackAsync()));

        public PreRequisitesDialogViewModel(IRestService restService, INavigationService navigationService, IAuthService authService, IPageDialogService pageDialogService, string title = null) : base(restService, navigationService, authService, pageDialogService, title)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without the key, the message keeps its earlier value, which is null on a new
            // instance.
            if (parameters.ContainsKey("PreRequistesMessage"))
            {
                PreRequistesMessage = parameters.GetValue<string>("PreRequistesMessage");
            }
        }
    }
}
