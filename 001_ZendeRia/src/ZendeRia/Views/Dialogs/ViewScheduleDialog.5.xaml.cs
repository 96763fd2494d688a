using Newtonsoft.Json;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendeRia.Models.CourseDetails;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using System.Net.Http.Headers;

namespace ZendeRia.Views.Dialogs;

public partial class ViewScheduleDialog : PopupPage
{
}
