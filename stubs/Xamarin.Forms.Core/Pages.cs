// Stand-in for Xamarin.Forms: pages, navigation (NavigationPage, modal stack), page alerts and lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        internal bool HasAppeared { get; private set; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed()
        {
            if (Parent is NavigationPage nav && nav.CurrentPage == this && nav.NavigationStack.Count > 1)
            {
                nav.PopAsync();
                return true;
            }
            if (Parent is Application app && app.ModalStack.LastOrDefault() == this)
            {
                app.PopModal(this);
                return true;
            }
            return false;
        }

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public void SendAppearing()
        {
            if (HasAppeared) return;
            HasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            foreach (var child in LogicalChildren.OfType<Page>()) child.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!HasAppeared) return;
            HasAppeared = false;
            foreach (var child in LogicalChildren.OfType<Page>()) child.SendDisappearing();
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// No dialog is shown, unlike Xamarin.Forms, which hands the alert to the platform: the
        /// alert waits in OpenAlerts.Items, and the returned task only completes when
        /// OpenAlert.Answer is called. Null button texts are dropped before the alert is queued.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel) => OpenAlerts.Open(title, message, new[] { cancel });

        /// <summary>
        /// Gives true when the answered text equals the accept text, so if accept and cancel have
        /// the same text, answering with either gives true.
        /// </summary>
        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => await OpenAlerts.Open(title, message, new[] { accept, cancel }) == accept;
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public static readonly BindableProperty ContentProperty = Layout.MakeContentProperty<ContentPage>();
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public override IReadOnlyList<Element> LogicalChildren => Content != null ? new Element[] { Content } : Array.Empty<Element>();
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        readonly List<Page> stack = new List<Page>();

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
        public Page CurrentPage => stack.LastOrDefault();
        public IReadOnlyList<Page> NavigationStack => stack.AsReadOnly();
        public override IReadOnlyList<Element> LogicalChildren => stack.Count > 0 ? new Element[] { CurrentPage } : Array.Empty<Element>();

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);

        void Switch(Page from, Page to)
        {
            if (!HasAppeared) return;
            from?.SendDisappearing();
            to?.SendAppearing();
        }

        /// <summary>
        /// A page already in the stack or already with a parent is pushed again without any check,
        /// while Xamarin.Forms throws InvalidOperationException for a page that has a parent; the
        /// task is already complete on return.
        /// </summary>
        public Task PushAsync(Page page)
        {
            var old = CurrentPage;
            stack.Add(page);
            AddChild(page);
            Switch(old, page);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count <= 1) return Task.FromResult<Page>(null);
            var page = CurrentPage;
            stack.RemoveAt(stack.Count - 1);
            Switch(page, CurrentPage);
            RemoveChild(page);
            return Task.FromResult(page);
        }

        protected override bool OnBackButtonPressed() => CurrentPage?.SendBackButtonPressed() == true || base.OnBackButtonPressed();
    }

    sealed class NavigationProxy : INavigation
    {
        readonly Element from;
        public NavigationProxy(Element from) { this.from = from; }

        NavigationPage Nav()
        {
            for (var e = from; e != null; e = e.Parent)
                if (e is NavigationPage nav) return nav;
            return null;
        }

        static Application App => Application.Current;

        public IReadOnlyList<Page> NavigationStack => Nav()?.NavigationStack ?? (from is Page p ? new[] { p } : Array.Empty<Page>());
        public IReadOnlyList<Page> ModalStack => App?.ModalStack ?? Array.Empty<Page>();
        public Task PushModalAsync(Page page)
        {
            App.PushModal(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => Task.FromResult(App.PopModal(null));
    }
}

namespace Xamarin.Forms.Internals
{
    public sealed class OpenAlert
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>();

        internal OpenAlert(string title, string message, IReadOnlyList<string> buttons)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
        }

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        internal Task<string> Task => answer.Task;

        public void Answer(string button)
        {
            OpenAlerts.items.Remove(this);
            answer.TrySetResult(button);
        }
    }

    public static class OpenAlerts
    {
        internal static readonly List<OpenAlert> items = new List<OpenAlert>();
        public static IReadOnlyList<OpenAlert> Items => items.AsReadOnly();

        internal static Task<string> Open(string title, string message, string[] buttons)
        {
            var alert = new OpenAlert(title, message, buttons.Where(b => b != null).ToArray());
            items.Add(alert);
            return alert.Task;
        }
    }
}
