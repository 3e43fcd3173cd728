using System;
using System.Linq;
using Unity;
using Unity.Builder;
using Unity.Strategies;

namespace Sage.PL.Forte.Handel.ManagedExtensions.Application
{
    /// <summary>
    /// Lets the modules' <c>RegisterType&lt;IEnumerable&lt;T&gt;, T[]&gt;()</c> mappings work on the one Unity 5
    /// container as they did on the older Unity: an array is built from every named registration of its
    /// element type, not through a constructor.
    /// </summary>
    internal class ArrayMappingExtension : Unity.Extension.UnityContainerExtension
    {
        protected override void Initialize()
        {
            Context.Strategies.Add(new ArrayStrategy(), Unity.Builder.UnityBuildStage.PreCreation);
        }

        private class ArrayStrategy : BuilderStrategy
        {
            public override void PreBuildUp(ref BuilderContext context)
            {
                if (context.Existing == null && context.Type.IsArray)
                {
                    Type elementType = context.Type.GetElementType();
                    object[] all = context.Container.ResolveAll(elementType).ToArray();
                    Array array = Array.CreateInstance(elementType, all.Length);
                    Array.Copy(all, array, all.Length);
                    context.Existing = array;
                    context.BuildComplete = true;
                }
            }
        }
    }
}
