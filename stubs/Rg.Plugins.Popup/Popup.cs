// Stand-in for Rg.Plugins.Popup: popup pages and the popup stack shown over the current page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init() => PopupNavigation.Instance = new PopupNavigationImpl();
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// These three settings are only stored and nothing reads them. In Rg.Plugins.Popup they
        /// change how the shown popup reacts to background taps, the keyboard and input.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public bool HasKeyboardOffset { get; set; } = true;
        public bool BackgroundInputTransparent { get; set; }

        protected override bool OnBackButtonPressed()
        {
            Close();
            return true;
        }

        void Close()
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page);
        Task PopAsync();
        Task PopAllAsync();
        Task RemovePageAsync(PopupPage page);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; internal set; } = new PopupNavigationImpl();
    }

    sealed class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.ToArray();

        public Task PushAsync(PopupPage page)
        {
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync()
            => stack.Count == 0 ? throw new InvalidOperationException("No popup on the PopupStack") : RemovePageAsync(stack[^1]);

        public async Task PopAllAsync()
        {
            while (stack.Count > 0)
                await PopAsync();
        }

        public Task RemovePageAsync(PopupPage page)
        {
            if (!stack.Remove(page))
                throw new InvalidOperationException("The page is not on the PopupStack");
            page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}
