using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sage.PL.App.Interfaces;
using Sage.PL.Forte.Products.Module;
using Unity;

namespace Enterprise.Tests.P008
{
    /// <summary>
    /// Builds the products module as the program's container does, with a fake for every service
    /// its constructor takes.
    /// </summary>
    internal class ProductsModuleHost
    {
        public readonly UnityContainer Container = new UnityContainer();
        public readonly Dictionary<Type, Fake> Fakes = new Dictionary<Type, Fake>();

        public Fake FakeOf<T>() => FakeOf(typeof(T));

        /// <summary>
        /// Builds the module as the container does (Mono cannot list its constructors by
        /// reflection): its constructor gets the container, a fake for each service interface and
        /// a new instance of each class it takes. The shell navigator, whose members take WPF
        /// types, cannot be faked under Mono and is not used by the jobs tested: it is null.
        /// </summary>
        public ProductsModule Resolve()
        {
            var constructor = (ConstructorInfo)Method(".ctor");
            var args = constructor.GetParameters().Select(p => p.ParameterType)
                .Select(t => t == typeof(IUnityContainer) ? Container : !t.IsInterface ? Activator.CreateInstance(t)
                    : t == typeof(IShellNavigator) ? null : FakeOf(t).Object)
                .ToArray();
            return (ProductsModule)constructor.Invoke(args);
        }

        private Fake FakeOf(Type type) => Fakes.TryGetValue(type, out var fake) ? fake : Fakes[type] = new Fake(type);

        /// <summary>
        /// Calls a method of the module. Mono cannot look the module's methods up by name (some of
        /// them have WPF types in their signatures), so the method is found by its metadata token.
        /// </summary>
        public static object Call(ProductsModule module, string method, params object[] args)
        {
            try
            {
                return Method(method).Invoke(module, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static MethodBase Method(string name)
        {
            for (int row = 1; ; row++)
            {
                MethodBase method;
                try
                {
                    method = typeof(ProductsModule).Module.ResolveMethod(0x06000000 | row);
                    if (method.DeclaringType == typeof(ProductsModule) && method.Name == name)
                        return method;
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new MissingMethodException(nameof(ProductsModule), name);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
