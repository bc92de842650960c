// Stand-in for MvvmCross (Cirrious.CrossCore.IoC): registers an application's creatable types
// under their interfaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cirrious.CrossCore.IoC
{
    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
        {
            return types.Where(t => t.Name.EndsWith(suffix));
        }

        /// <summary>
        /// Pairs each type with the interfaces it implements.
        /// </summary>
        public static IEnumerable<KeyValuePair<Type, Type[]>> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new KeyValuePair<Type, Type[]>(t, t.GetInterfaces()));
        }

        /// <summary>
        /// Each type is built on the first resolve of any of its interfaces, once.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<KeyValuePair<Type, Type[]>> pairs)
        {
            foreach (var pair in pairs)
            {
                Type type = pair.Key;
                var instance = new Lazy<object>(() => Activator.CreateInstance(type));
                foreach (Type iface in pair.Value)
                    Mvx.RegisterLazySingleton(iface, instance);
            }
        }
    }
}
