/*
 * Wraps an ICommand in CommandWrapperPlugin typed for PriceListContractorKindInfo; it adds nothing
 * beyond forwarding the command to the base.
 */
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListContractorKindsCommandWrapperPlugin : CommandWrapperPlugin<PriceListContractorKindInfo>
    {
        public PriceListContractorKindsCommandWrapperPlugin(ICommand command)
            : base(command)
        {
        }
    }
}
