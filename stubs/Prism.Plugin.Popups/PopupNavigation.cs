// Stand-in for Prism.Plugin.Popups: Prism navigation that puts PopupPages on the Rg.Plugins.Popup stack.
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Plugin.Popups.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    public static class PopupNavigationExtensions
    {
        public static IContainerRegistry RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
            => containerRegistry.Register<INavigationService, PopupPageNavigationService>();
    }
}

namespace Prism.Plugin.Popups.Services
{
    public class PopupPageNavigationService : PageNavigationService
    {
        public PopupPageNavigationService(IContainerProvider container) : base(container)
        {
        }

        protected override Page CurrentPage => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? base.CurrentPage;

        protected override async Task PushAsync(Page page)
        {
            if (page is PopupPage popup)
            {
                await PopupNavigation.Instance.PushAsync(popup);
                return;
            }
            await PopupNavigation.Instance.PopAllAsync();
            await base.PushAsync(page);
        }

        protected override async Task<Page> PopAsync()
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null)
                return await base.PopAsync();
            await PopupNavigation.Instance.PopAsync();
            return popup;
        }
    }
}
