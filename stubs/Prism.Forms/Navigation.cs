// Stand-in for Prism.Forms: page navigation by name, navigation parameters and the page services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value) => entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => entries.Any(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in entries.Where(e => e.Key == key))
            {
                value = entry.Value is T t ? t : entry.Value == null ? default : (T)Convert.ChangeType(entry.Value, typeof(T));
                return true;
            }
            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface INavigationResult
    {
        bool Success { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null);
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);
    }

    public static class PageNavigationRegistry
    {
        static readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType) => pages[name] = pageType;

        public static Type GetPageType(string name) => pages.TryGetValue(name, out var type) ? type : null;
    }

    public class PageNavigationService : INavigationService
    {
        readonly IContainerProvider container;

        public PageNavigationService(IContainerProvider container) => this.container = container;

        protected virtual Page CurrentPage => PageUtilities.GetCurrentPage();

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null)
            => Run(() => Navigate(name, parameters ?? new NavigationParameters()), name);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
            => Run(() => GoBack(parameters ?? new NavigationParameters()), "back");

        static Task<INavigationResult> Run(Func<Task<INavigationResult>> action, string what)
        {
            async Task<INavigationResult> Guarded()
            {
                try
                {
                    return await action();
                }
                catch (Exception e)
                {
                    // A failure is only written to stderr and gives Success false with no
                    // Exception. Prism's INavigationResult also carries the Exception that was
                    // thrown.
                    Console.Error.WriteLine($"Prism: navigation '{what}' failed: {e.GetBaseException()}");
                    return new NavigationResult();
                }
            }
            if (!Device.IsInvokeRequired)
                return Guarded();
            var done = new TaskCompletionSource<INavigationResult>();
            Device.BeginInvokeOnMainThread(async () => done.SetResult(await Guarded()));
            return done.Task;
        }

        async Task<INavigationResult> Navigate(string name, INavigationParameters parameters)
        {
            var from = CurrentPage;
            // Each segment is looked up whole as a registered name. For example, "Detail?id=3"
            // fails the lookup and ends as a failed result. Prism parses such a query into
            // navigation parameters.
            var pages = name.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(CreatePage).ToList();
            if (name.StartsWith("/") || Application.Current.MainPage == null)
            {
                foreach (var page in pages.Skip(1))
                    await ((NavigationPage)pages[0]).PushAsync(page);
                Application.Current.MainPage = pages[0];
            }
            else
            {
                foreach (var page in pages)
                    await PushAsync(page);
            }
            if (from != null)
                PageUtilities.InvokeViewAndViewModelAction<INavigatedAware>(from, a => a.OnNavigatedFrom(parameters));
            foreach (var page in pages)
                PageUtilities.InvokeViewAndViewModelAction<INavigatedAware>(page, a => a.OnNavigatedTo(parameters));
            return new NavigationResult { Success = true };
        }

        async Task<INavigationResult> GoBack(INavigationParameters parameters)
        {
            var popped = await PopAsync();
            if (popped == null)
                return new NavigationResult();
            PageUtilities.InvokeViewAndViewModelAction<INavigatedAware>(popped, a => a.OnNavigatedFrom(parameters));
            PageUtilities.InvokeViewAndViewModelAction<INavigatedAware>(CurrentPage, a => a.OnNavigatedTo(parameters));
            return new NavigationResult { Success = true };
        }

        Page CreatePage(string name)
        {
            var type = PageNavigationRegistry.GetPageType(name) ?? throw new KeyNotFoundException($"No page registered for navigation as '{name}'");
            var page = (Page)container.Resolve(type);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);
            page.Appearing += (s, e) => PageUtilities.InvokeViewAndViewModelAction<IPageLifecycleAware>(page, a => a.OnAppearing());
            page.Disappearing += (s, e) => PageUtilities.InvokeViewAndViewModelAction<IPageLifecycleAware>(page, a => a.OnDisappearing());
            return page;
        }

        protected virtual Task PushAsync(Page page)
        {
            var main = Application.Current.MainPage;
            var top = main.Navigation.ModalStack.LastOrDefault() ?? main;
            return top is NavigationPage navigationPage ? navigationPage.PushAsync(page) : main.Navigation.PushModalAsync(page);
        }

        protected virtual async Task<Page> PopAsync()
        {
            var main = Application.Current.MainPage;
            var modal = main.Navigation.ModalStack;
            var top = modal.LastOrDefault() ?? main;
            if (top is NavigationPage navigationPage && navigationPage.NavigationStack.Count > 1)
                return await navigationPage.PopAsync();
            return modal.Count > 0 ? await main.Navigation.PopModalAsync() : null;
        }
    }
}

namespace Prism.Common
{
    public static class PageUtilities
    {
        public static void InvokeViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T viewAction)
                action(viewAction);
            if (view is BindableObject bindable && bindable.BindingContext is T viewModelAction && !ReferenceEquals(view, viewModelAction))
                action(viewModelAction);
        }

        public static Page GetCurrentPage()
        {
            var main = Application.Current?.MainPage;
            var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            return top is NavigationPage navigationPage ? navigationPage.CurrentPage : top;
        }
    }
}

namespace Prism.AppModel
{
    /// <summary>
    /// This enum has only two members, so DeviceService's Enum.Parse throws ArgumentException for
    /// any other Device.RuntimePlatform value, such as "UWP". Prism's enum lists further platforms.
    /// </summary>
    public enum RuntimePlatform
    {
        Android,
        iOS
    }

    public interface IPageLifecycleAware
    {
        void OnAppearing();
        void OnDisappearing();
    }
}

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
            => PageUtilities.GetCurrentPage().DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => PageUtilities.GetCurrentPage().DisplayAlert(title, message, acceptButton, cancelButton);
    }

    public interface IDeviceService
    {
        RuntimePlatform RuntimePlatform { get; }
    }

    public class DeviceService : IDeviceService
    {
        public RuntimePlatform RuntimePlatform => Enum.Parse<RuntimePlatform>(Device.RuntimePlatform);
    }
}

// Namespaces the app imports without using a type from them.
namespace Prism.Navigation.Xaml
{
    public static class Navigation
    {
    }
}

namespace Prism.Events
{
    public interface IEventAggregator
    {
    }
}
