/*
 * Wraps an ICommand in CommandWrapperPlugin typed for PriceListContractorInfo; the class only
 * forwards the command to its base.
 */
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListContractorsCommandWrapperPlugin : CommandWrapperPlugin<PriceListContractorInfo>
    {
        public PriceListContractorsCommandWrapperPlugin(ICommand command)
            : base(command)
        {
        }
    }
}
