// Stand-in for ICSharpCode.Core.ServiceSingleton: the process-wide service provider of the add-in core.
using System;
using System.ComponentModel.Design;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Holds the service provider that every part of the program asks for its services.
    /// It starts as a service container, so services can be added to it before the core starts.
    /// </summary>
    public static class ServiceSingleton
    {
        static volatile IServiceProvider instance = new ServiceContainer();

        /// <summary>
        /// The current service provider. The default one is a <see cref="ServiceContainer"/>
        /// (it answers <c>GetService(typeof(IServiceContainer))</c> with itself).
        /// </summary>
        public static IServiceProvider ServiceProvider
        {
            get { return instance; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                instance = value;
            }
        }

        /// <summary>
        /// Gets a service; throws when it is not registered.
        /// </summary>
        public static T GetRequiredService<T>()
        {
            return GetRequiredService<T>(true);
        }

        /// <summary>
        /// Gets a service. When it is not registered, <paramref name="throwIfNotFound"/> decides
        /// between an exception (true) and the default value (false).
        /// </summary>
        public static T GetRequiredService<T>(bool throwIfNotFound)
        {
            object service = instance.GetService(typeof(T));
            if (service == null)
            {
                if (throwIfNotFound)
                    throw new InvalidOperationException("Service not found: " + typeof(T).FullName);
                return default(T);
            }
            return (T)service;
        }

        /// <summary>
        /// Adds or replaces a service in the current provider, which must be a service container.
        /// </summary>
        internal static void AddOrReplaceService(Type serviceType, object serviceInstanceOrCallback)
        {
            IServiceContainer container = instance as IServiceContainer;
            if (container == null)
                container = instance.GetService(typeof(IServiceContainer)) as IServiceContainer;
            if (container == null)
            {
                container = new ServiceContainer(instance);
                instance = container;
            }
            container.RemoveService(serviceType);
            container.AddService(serviceType, serviceInstanceOrCallback);
        }
    }
}
