// Stand-in for the phone (the Android head, MainActivity): runs the app on one UI thread and shows its screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendeRia.Host
{
    /// <summary>
    /// Runs the app's Xamarin.Forms objects on one background thread fed by a queue, and every call
    /// from outside goes through Run, which waits for the result. Act records how many errors,
    /// toasts and opened URIs exist, runs the action on that thread and then waits for quiet. Quiet
    /// means the queue is empty, no HTTP request is in flight, and either no async operation is
    /// pending or an alert or dialog is open; it must hold for Settle milliseconds. Render draws
    /// alerts, dialogs, loading text and the top popup or page as text, numbering tappable items
    /// from 1, then adds what appeared since the last action.
    /// </summary>
    sealed class UiContext : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        public int Queued, Operations;
        public Action<Exception> Error;

        public UiContext()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                try { callback(state); }
                catch (Exception e) { Error(e); }
                Interlocked.Decrement(ref Queued);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref Queued);
            queue.Add((d, state));
        }

        /// <summary>
        /// Runs inline when already on the UI thread, and otherwise queues the call and throws
        /// TimeoutException after 30 seconds, while the base SynchronizationContext.Send just calls
        /// the delegate on the calling thread.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => Run(() => { d(state); return 0; });
        /// <summary>
        /// Gives back the same instance, so queued work always returns to this one thread, while
        /// the base CreateCopy makes a new SynchronizationContext.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref Operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref Operations);
        public void Stop() => queue.CompleteAdding();

        public T Run<T>(Func<T> f)
        {
            if (Thread.CurrentThread == thread) return f();
            T result = default;
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(_ =>
            {
                try { result = f(); }
                catch (Exception e) { error = e; }
                done.Set();
            }, null);
            if (!done.Wait(TimeSpan.FromSeconds(30))) throw new TimeoutException("the UI thread is stuck");
            if (error != null) ExceptionDispatchInfo.Throw(error);
            return result;
        }
    }

    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public static int InFlight;
        static int started;

        public static void Start()
        {
            if (Interlocked.Exchange(ref started, 1) == 0) DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, (Predicate<string>)(_ => true));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref InFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref InFlight);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    public class Phone : IDisposable
    {
        sealed class Item
        {
            public string Text;
            public Action Tap;
            public InputView Entry;
            public RefreshView Refresher;
            public readonly List<string> Own = new List<string>(), Images = new List<string>();
        }

        public int Settle = 100, Timeout = 15000;
        readonly List<string> errors = new List<string>();
        UiContext ui;
        int toastMark, uriMark, errorMark;
        List<object> lines;
        List<Item> items;

        public Phone Start()
        {
            HttpWatch.Start();
            ui = new UiContext { Error = e => { lock (errors) errors.Add(e.GetType().Name + ": " + e.Message); Console.Error.WriteLine(e); } };
            ui.Run(() =>
            {
                Forms.Init();
                Xamarin.Essentials.Platform.Init();
                UserDialogs.Init();
                Rg.Plugins.Popup.Popup.Init();
                return 0;
            });
            Act(() => new App().SendStart());
            return this;
        }

        public void Dispose() => ui?.Stop();

        public string Screen => ui.Run(Render);

        public bool Quiet => ui.Queued == 0 && HttpWatch.InFlight <= 0
            && (ui.Operations <= 0 || OpenAlerts.Items.Count > 0 || UserDialogs.OpenDialogs.Count > 0);

        public bool WaitQuiet(int timeout = -1)
        {
            var clock = Stopwatch.StartNew();
            long since = -1;
            while (clock.ElapsedMilliseconds < (timeout < 0 ? Timeout : timeout))
            {
                if (!Quiet) since = -1;
                else if (since < 0) since = clock.ElapsedMilliseconds;
                else if (clock.ElapsedMilliseconds - since >= Settle) return true;
                Thread.Sleep(5);
            }
            return false;
        }

        public string WaitFor(string text, int timeout = 15000)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                WaitQuiet(Math.Max(0, timeout - (int)clock.ElapsedMilliseconds));
                var screen = Screen;
                if (screen.Contains(text)) return screen;
                if (clock.ElapsedMilliseconds > timeout) throw new Exception($"\"{text}\" is not on the screen:\n{screen}");
                Thread.Sleep(50);
            }
        }

        public void Tap(int n) => Act(() => Find(n).Tap());
        public void Tap(string text) => Act(() => Find(i => i.Text.Contains(text), text).Tap());
        public void Type(int n, string text) => Act(() => Enter(Find(n).Entry, text));
        public void Type(string placeholder, string text) =>
            Act(() => Enter(Find(i => i.Entry?.Placeholder?.Contains(placeholder) == true, placeholder).Entry, text));
        public void Refresh(int n) => Act(() => (Find(n).Refresher ?? throw new ArgumentException($"[{n}] is not a refresh view")).IsRefreshing = true);
        public void Refresh() => Act(() => Find(i => i.Refresher != null, "a refresh view").Refresher.IsRefreshing = true);

        public void Back() => Act(() =>
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
                return;
            }
            var main = Application.Current.MainPage;
            var top = main.Navigation.ModalStack.LastOrDefault() ?? main;
            if (!top.SendBackButtonPressed() && top != main) main.Navigation.PopModalAsync();
        });

        void Act(Action action)
        {
            toastMark = UserDialogs.Toasts.Count;
            uriMark = Xamarin.Essentials.Platform.OpenedUris.Count;
            lock (errors) errorMark = errors.Count;
            ui.Run(() => { action(); return 0; });
            WaitQuiet();
        }

        static void Enter(InputView entry, string text)
        {
            if (entry == null) throw new InvalidOperationException("not an entry");
            entry.Text = text;
            entry.SendCompleted();
        }

        Item Find(int n)
        {
            Render();
            if (n < 1 || n > items.Count) throw new ArgumentException($"no item [{n}] on the screen");
            return items[n - 1];
        }

        Item Find(Func<Item, bool> match, string what)
        {
            var screen = Render();
            return items.FirstOrDefault(match) ?? throw new ArgumentException($"no \"{what}\" on the screen:\n{screen}");
        }

        string Render()
        {
            lines = new List<object>();
            items = new List<Item>();
            foreach (var a in OpenAlerts.Items.ToList()) Alert("alert", a.Title, a.Message, a.Buttons, a.Answer);
            foreach (var d in UserDialogs.OpenDialogs.ToList()) Alert("dialog", d.Title, d.Message, d.Buttons, d.Answer);
            if (UserDialogs.LoadingTitle != null) lines.Add("loading: " + UserDialogs.LoadingTitle);
            Page page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? CurrentPage();
            lines.Add($"== {(string.IsNullOrEmpty(page?.Title) ? page?.GetType().Name : page.Title)} ==");
            Walk(page, null);
            lock (errors) lines.AddRange(errors.Skip(errorMark).Select(e => "error: " + e));
            lines.AddRange(UserDialogs.Toasts.Skip(toastMark).Select(t => "toast: " + t));
            lines.AddRange(Xamarin.Essentials.Platform.OpenedUris.Skip(uriMark).Select(u => "opened: " + u));
            return string.Join("\n", lines.Select(l => l is Item i ? $"[{items.IndexOf(i) + 1}] {i.Text}" : l));
        }

        static Page CurrentPage()
        {
            var main = Application.Current?.MainPage;
            var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            while (page is NavigationPage nav && nav.CurrentPage != null) page = nav.CurrentPage;
            return page;
        }

        void Alert(string kind, string title, string message, IReadOnlyList<string> buttons, Action<string> answer)
        {
            lines.Add($"-- {kind}: {title}");
            if (!string.IsNullOrEmpty(message)) lines.Add(message);
            foreach (var b in buttons) Add(b, () => answer(b));
        }

        Item Add(string text, Action tap)
        {
            var item = new Item { Text = text ?? "", Tap = tap };
            items.Add(item);
            lines.Add(item);
            return item;
        }

        void Say(Item tap, string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            if (tap == null) lines.Add(text);
            else tap.Own.Add(text);
        }

        static string Name(ImageSource source) => "(" + ((source as FileImageSource)?.File ?? "image") + ")";

        void Walk(Element e, Item tap)
        {
            if (e == null || e is VisualElement v && !v.IsVisible) return;
            var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            Item own = null;
            if (taps?.Count > 0 && !(e is Button))
            {
                var view = (View)e;
                tap = own = Add("", () => taps.ForEach(t => t.SendTapped(view)));
            }
            switch (e)
            {
                case Label label:
                    Say(tap, label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                    break;
                case Button button:
                    Add(button.Text, button.SendClicked);
                    return;
                case ImageButton button:
                    Add(Name(button.Source), button.SendClicked);
                    return;
                case InputView entry:
                    Add(string.IsNullOrEmpty(entry.Text) ? "____ " + entry.Placeholder : entry.Text, entry.IsEnabled || tap == null ? () => { } : tap.Tap).Entry = entry;
                    return;
                case CheckBox box:
                    Add(box.IsChecked ? "[x]" : "[ ]", () => box.IsChecked = !box.IsChecked);
                    return;
                case Image image:
                    tap?.Images.Add(Name(image.Source));
                    break;
                case RefreshView refresh:
                    Add("(pull to refresh)", () => { }).Refresher = refresh;
                    break;
            }
            if (!(e is Label)) foreach (var child in e.LogicalChildren.ToList()) Walk(child, tap);
            if (own == null) return;
            own.Text = string.Join(" ", own.Own.Count > 0 ? own.Own : own.Images);
            if (own.Text != "") return;
            items.Remove(own);
            lines.Remove(own);
        }
    }
}
