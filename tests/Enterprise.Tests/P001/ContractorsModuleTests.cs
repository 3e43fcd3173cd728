/*
 * Checks that initializing the contractors module through a Unity container wires the contractor
 * repository interfaces to their concrete classes. The container first gets the two singletons the
 * module's dependencies need. The module is then resolved from that same container, so its
 * constructor dependencies come from it, and Initialize registers the repositories into it.
 */
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Forte.Subjects.DAL;
using Sage.PL.Forte.Subjects.DAL.Repositories;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using Unity;
using Xunit;

namespace Enterprise.Tests.P001
{
    public class ContractorsModuleTests
    {
        [Fact]
        public void Initialize_RegistersTheContractorRepositories()
        {
            var container = new UnityContainer();
            // Shared services the start registers before the modules.
            container.RegisterSingleton<Sage.PL.App.Interfaces.IApplicationInfo, Sage.PL.App.ApplicationInfo>();
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.Tags.Repositories.ICachedTagsRepository, Sage.PL.Common.Business.Tags.Repositories.CachedTagsRepository>();
            container.Resolve<ContractorsModule>().Initialize();

            Assert.IsType<ContractorsRepository>(container.Resolve<IContractorsRepository>());
            // Two resolves returning the same object show that the main repository is registered
            // as one shared instance, not built anew for each resolve.
            Assert.Same(container.Resolve<IContractorsRepository>(), container.Resolve<IContractorsRepository>());
            Assert.IsType<ContractorsTagsRepository>(container.Resolve<ICardIndexTagRepository<Contractor>>());
            Assert.IsType<ContractorsBankAccountWhiteListChecksRepository>(container.Resolve<IContractorsBankAccountWhiteListChecksRepository>());
            Assert.IsType<ContractorsVatPayerStatusChecksRepository>(container.Resolve<IContractorsVatPayerStatusChecksRepository>());
        }
    }
}
