using System;
using Unity;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Static access to the program's container for code that is not created by it; the start sets
    /// the container before any module runs.
    /// </summary>
    public static class FServiceLocator
    {
        private static IUnityContainer container;

        public static void SetContainer(IUnityContainer unityContainer)
        {
            container = unityContainer;
        }

        public static T GetInstance<T>()
        {
            if (container == null)
                throw new InvalidOperationException("Kontener usług nie został jeszcze utworzony.");
            return container.Resolve<T>();
        }
    }
}
