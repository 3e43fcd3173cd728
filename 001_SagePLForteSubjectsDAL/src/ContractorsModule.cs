using Microsoft.Practices.Prism.Modularity;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Forte.Subjects.DAL.Repositories;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.Forte.Subjects.DAL
{
    /// <summary>
    /// The "Contractors" module other modules depend on: registers the contractor repositories
    /// under their interfaces.
    /// </summary>
    [Module(ModuleName = "Contractors", OnDemand = false)]
    public class ContractorsModule : IModule
    {
        private readonly IUnityContainer container;

        public ContractorsModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // One instance each: they subscribe to the facades' change events when created.
            container.RegisterType<IContractorsRepository, ContractorsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICardIndexTagRepository<Contractor>, ContractorsTagsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IContractorsBankAccountWhiteListChecksRepository, ContractorsBankAccountWhiteListChecksRepository>();
            container.RegisterType<IContractorsVatPayerStatusChecksRepository, ContractorsVatPayerStatusChecksRepository>();
        }
    }
}
