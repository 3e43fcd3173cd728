using Unity;
using Unity.Lifetime;

namespace Sage.PL.Common.Module.Helpers
{
    /// <summary>
    /// The program's registration policy for module types: transient unless a lifetime is given.
    /// </summary>
    public static class CommonRegistration
    {
        public static IUnityContainer RegisterTypeWithOurPolicy<TFrom, TTo>(this IUnityContainer container,
            ITypeLifetimeManager lifetimeManager = null) where TTo : TFrom
        {
            return container.RegisterType<TFrom, TTo>(lifetimeManager ?? new TransientLifetimeManager());
        }
    }
}
