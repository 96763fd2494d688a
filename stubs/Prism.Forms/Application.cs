// Stand-in for Prism.Forms and Prism.DryIoc.Forms: the application base and a small constructor-injection container.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);
        IContainerRegistry RegisterSingleton(Type from, Type to);
    }

    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.Register(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static void RegisterForNavigation<TView>(this IContainerRegistry registry) where TView : Page
            => PageNavigationRegistry.Register(typeof(TView).Name, typeof(TView));

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry) where TView : Page
        {
            registry.RegisterForNavigation<TView>();
            ViewModelLocationProvider.Register(typeof(TView), typeof(TViewModel));
        }
    }
}

namespace Prism.DryIoc
{
    public class DryIocContainerExtension : IContainerProvider, IContainerRegistry
    {
        readonly Dictionary<Type, (Type To, bool Singleton)> registrations = new Dictionary<Type, (Type, bool)>();
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public IContainerRegistry Register(Type from, Type to)
        {
            instances.Remove(from);
            registrations[from] = (to, false);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            instances.Remove(from);
            registrations[from] = (to, true);
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            instances[type] = instance;
            return this;
        }

        public object Resolve(Type type)
        {
            if (instances.TryGetValue(type, out var instance))
                return instance;
            if (!registrations.TryGetValue(type, out var registration))
                return Create(type);
            var created = Create(registration.To);
            if (registration.Singleton)
                instances[type] = created;
            return created;
        }

        bool CanResolve(Type type) => instances.ContainsKey(type) || registrations.ContainsKey(type)
            || (type.IsClass && !type.IsAbstract && type != typeof(string));

        object Create(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.IsOptional || CanResolve(p.ParameterType)))
                ?? throw new InvalidOperationException($"Cannot resolve {type}: no constructor with resolvable parameters");
            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            return constructor.Invoke(arguments);
        }
    }

    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null) : base(platformInitializer)
        {
        }
    }
}

namespace Prism
{
    public interface IPlatformInitializer
    {
    }

    public abstract class PrismApplicationBase : Application
    {
        readonly DryIocContainerExtension container = new DryIocContainerExtension();

        /// <summary>
        /// This stub ignores platformInitializer, and its IPlatformInitializer has no members;
        /// Prism lets the platform initializer register its own types with the container before
        /// RegisterTypes runs.
        /// </summary>
        protected PrismApplicationBase(IPlatformInitializer platformInitializer = null)
        {
            ViewModelLocationProvider.SetDefaultViewModelFactory(container.Resolve);
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.Register<INavigationService, PageNavigationService>();
            container.RegisterSingleton<IPageDialogService, PageDialogService>();
            container.RegisterSingleton<IDeviceService, DeviceService>();
            RegisterTypes(container);
            NavigationService = (INavigationService)container.Resolve(typeof(INavigationService));
            OnInitialized();
        }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
