/*
 * Runs a bootstrapper with one module of each Prism generation and records, in the static Calls
 * list, the order in which the start calls its registration hooks and the module entry points.
 * ClassicModule uses the older IModule, registers itself with IModulesContainer in its constructor
 * and is post-initialized after the modules. ModernModule uses the RegisterTypes and OnInitialized
 * pair. Because Calls is static, the test clears it before running.
 */
using System.Collections.Generic;
using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.Common.Interfaces;
using Sage.PL.Forte.Handel.ManagedExtensions.Application;
using Unity;
using Xunit;

namespace Enterprise.Tests.P004
{
    public class StartTests
    {
        private static readonly List<string> Calls = new List<string>();

        public class ClassicModule : Microsoft.Practices.Prism.Modularity.IModule, IPostInitializableModule
        {
            private readonly IUnityContainer container;
            public ClassicModule(IUnityContainer container, IModulesContainer modulesContainer) { this.container = container; modulesContainer.Register(this); }
            public void Initialize()
            {
                Calls.Add("classic");
                // The older modules' way to have every named plug-in handed in as one collection.
                container.RegisterType<IEnumerable<System.IComparable>, System.IComparable[]>();
                // Unity builds an IComparable[] from every named IComparable registration, so "A"
                // and "B" come back as one collection; an unnamed registration would not be part
                // of it.
                container.RegisterInstance<System.IComparable>("first", "A");
                container.RegisterInstance<System.IComparable>("second", "B");
            }
            /// <summary>
            /// Runs after module initialization, when both named registrations exist; the test
            /// expects them in registration order, giving "AB".
            /// </summary>
            public void PostInitialize() { Calls.Add("classic.post:" + string.Concat(container.Resolve<IEnumerable<System.IComparable>>())); }
        }

        public class ModernModule : IModule
        {
            public void RegisterTypes(IContainerRegistry containerRegistry) { Calls.Add("modern.register"); }
            public void OnInitialized(IContainerProvider containerProvider) { Calls.Add("modern.initialized"); }
        }

        private class Bootstrapper : HMBootstrapperBase
        {
            public Bootstrapper() : base(false) { }
            /// <summary>
            /// No program modules are named, so only the two external modules enter the catalog.
            /// </summary>
            protected override IEnumerable<string> GetProgramModuleTypeNames() { return new string[0]; }
            protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
            {
                // The types are added to _externalModules before the base call, so they are in the
                // list when the base builds the catalog.
                _externalModules.Add(typeof(ClassicModule));
                _externalModules.Add(typeof(ModernModule));
                base.ConfigureModuleCatalog(moduleCatalog);
            }
            /// <summary>
            /// Each of the four registration hooks records the same entry, so the test checks only
            /// that all four run and that they run before any module.
            /// </summary>
            protected override void RegisterHMeArchiveImportService(IUnityContainer container) { Calls.Add("hook"); }
            protected override void RegisterHMTaxPayerSettingsRepository(IUnityContainer container) { Calls.Add("hook"); }
            protected override void RegisterCompanyStateProvider(IUnityContainer container) { Calls.Add("hook"); }
            protected override void RegisterBasUpdateLegacyService(IUnityContainer container) { Calls.Add("hook"); }
        }

        [Fact]
        public void Run_CallsTheHooks_InitializesModulesOfBothGenerationsInOrder_ThenPostInitializes_WithNamedPluginsAsOneCollection()
        {
            Calls.Clear();

            new Bootstrapper().Run(true);

            // The expected order is: the four hooks, then the classic Initialize, then the modern
            // RegisterTypes and OnInitialized, and last the classic post-initialization.
            Assert.Equal(new[] { "hook", "hook", "hook", "hook", "classic", "modern.register", "modern.initialized", "classic.post:AB" }, Calls);
        }
    }
}
