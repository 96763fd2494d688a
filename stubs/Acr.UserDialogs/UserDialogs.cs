// Stand-in for Acr.UserDialogs: loading, alerts, confirms and toasts, answered by the phone stand-in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
    }

    public class OpenDialog
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal OpenDialog(string title, string message, params string[] buttons)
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
            UserDialogs.Close(this);
            answer.TrySetResult(button);
        }
    }

    public static class UserDialogs
    {
        static readonly List<OpenDialog> dialogs = new List<OpenDialog>();
        static readonly List<string> toasts = new List<string>();

        public static IUserDialogs Instance { get; set; } = new Dialogs();
        public static string LoadingTitle { get; private set; }
        public static IReadOnlyList<OpenDialog> OpenDialogs { get { lock (dialogs) return dialogs.ToArray(); } }
        public static IReadOnlyList<string> Toasts { get { lock (toasts) return toasts.ToArray(); } }

        public static void Init()
        {
            lock (dialogs) dialogs.Clear();
            lock (toasts) toasts.Clear();
            LoadingTitle = null;
            Instance = new Dialogs();
        }

        internal static void Close(OpenDialog dialog)
        {
            lock (dialogs) dialogs.Remove(dialog);
        }

        sealed class Dialogs : IUserDialogs, IDisposable
        {
            public void ShowLoading(string title = null) => LoadingTitle = title ?? "";

            public void HideLoading() => LoadingTitle = null;

            public Task AlertAsync(string message, string title = null, string okText = null)
                => Open(new OpenDialog(title, message, okText ?? "Ok"));

            public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            {
                var ok = okText ?? "Ok";
                return await Open(new OpenDialog(title, message, ok, cancelText ?? "Cancel")) == ok;
            }

            /// <summary>
            /// The dismissTimer argument is ignored and the returned object's Dispose does nothing,
            /// so the toast stays in Toasts. In Acr.UserDialogs the timer sets how long the toast
            /// shows, and disposing the result dismisses it.
            /// </summary>
            public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
            {
                lock (toasts) toasts.Add(title);
                return this;
            }

            public void Dispose()
            {
            }

            static Task<string> Open(OpenDialog dialog)
            {
                lock (dialogs) dialogs.Add(dialog);
                return dialog.Task;
            }
        }
    }
}
