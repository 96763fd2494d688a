// Stand-in for Xamarin.Forms: Application, Device and Forms.Init (the UI thread's context).
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        static Application current;
        readonly List<Page> modalStack = new List<Page>();
        ResourceDictionary resources;
        Page mainPage;

        public Application() { current = this; }

        public static Application Current => current;
        public ResourceDictionary Resources { get => resources ??= new ResourceDictionary(); set => resources = value; }
        internal ResourceDictionary ResourcesOrNull => resources;
        public IReadOnlyList<Page> ModalStack => modalStack.AsReadOnly();
        public override IReadOnlyList<Element> LogicalChildren => mainPage != null ? new Element[] { mainPage } : Array.Empty<Element>();

        public Page MainPage
        {
            get => mainPage;
            set
            {
                if (mainPage == value) return;
                var old = mainPage;
                mainPage = value;
                var top = modalStack.Count == 0;
                if (top) old?.SendDisappearing();
                RemoveChild(old);
                AddChild(value);
                if (top) value?.SendAppearing();
            }
        }

        Page Top => modalStack.Count > 0 ? modalStack[modalStack.Count - 1] : mainPage;

        internal void PushModal(Page page)
        {
            var old = Top;
            modalStack.Add(page);
            AddChild(page);
            old?.SendDisappearing();
            page.SendAppearing();
        }

        internal Page PopModal(Page page)
        {
            if (modalStack.Count == 0) return null;
            page ??= modalStack[modalStack.Count - 1];
            var wasTop = page == Top;
            modalStack.Remove(page);
            if (wasTop)
            {
                page.SendDisappearing();
                Top?.SendAppearing();
            }
            RemoveChild(page);
            return page;
        }

        public void SendStart() => OnStart();
        protected virtual void OnStart() { }
    }

    public static class Device
    {
        public const string Android = "Android";
        /// <summary>
        /// Fixed to Android here, whatever the host.
        /// </summary>
        public static string RuntimePlatform => Android;

        internal static SynchronizationContext MainContext;

        public static bool IsInvokeRequired => MainContext != null && SynchronizationContext.Current != MainContext;

        /// <summary>
        /// With no captured main context, the action runs at once on the calling thread;
        /// Xamarin.Forms always queues it onto the UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (MainContext == null) action();
            else MainContext.Post(_ => action(), null);
        }
    }

    public static class Forms
    {
        public static void Init()
        {
            Device.MainContext = SynchronizationContext.Current;
            OpenAlerts.items.Clear();
        }
    }
}
