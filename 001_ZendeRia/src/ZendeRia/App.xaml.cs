using Prism;
using Prism.Ioc;
using ZendeRia.ViewModels;
using ZendeRia.Views;
using Prism.DryIoc;
using Prism.Navigation;
using ZendeRia.Helpers;
using ZendeRia.Helpers.Storage;
using ZendeRia.Manager;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Plugin.Popups;
using ZendeRia.Views.Pages;
using ZendeRia.ViewModels.Pages;
using ZendeRia.Services.AppService;
using Xamarin.Essentials;
using Prism.Ioc;
using Prism;
using ZendeRia.AppConifg;
using ZendeRia.Services.Storage;

namespace ZendeRia
{
    public partial class App : PrismApplication
    {
    }
}
