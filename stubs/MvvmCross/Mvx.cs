// Stand-in for MvvmCross (Cirrious.CrossCore): the IoC container that the app and its start
// register with and resolve from, and the main-thread dispatcher that the start registers.
using System;
using System.Collections.Generic;

namespace Cirrious.CrossCore
{
    /// <summary>
    /// Runs an action on the platform's main thread.
    /// </summary>
    public interface IMvxMainThreadDispatcher
    {
        void RequestMainThreadAction(Action action);
    }

    /// <summary>
    /// Singletons by the type they are registered under; a lazy one is built on first resolve.
    /// </summary>
    public static class Mvx
    {
        private static readonly Dictionary<Type, Lazy<object>> registrations = new Dictionary<Type, Lazy<object>>();

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            RegisterLazySingleton(typeof(TInterface), new Lazy<object>(() => instance));
        }

        /// <summary>
        /// One Lazy may stand under several types, so they all resolve to the same instance.
        /// </summary>
        public static void RegisterLazySingleton(Type type, Lazy<object> instance)
        {
            lock (registrations)
            {
                registrations[type] = instance;
            }
        }

        public static TInterface Resolve<TInterface>() where TInterface : class
        {
            Lazy<object> instance;
            lock (registrations)
            {
                if (!registrations.TryGetValue(typeof(TInterface), out instance))
                    throw new InvalidOperationException(string.Format("No registration for {0}", typeof(TInterface)));
            }
            return (TInterface)instance.Value;
        }
    }
}
