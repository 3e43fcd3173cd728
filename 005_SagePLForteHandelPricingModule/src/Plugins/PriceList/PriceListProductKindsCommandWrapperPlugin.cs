/*
 * Wraps an ICommand in CommandWrapperPlugin typed for PriceListProductKindPrice; it does no more
 * than forward the command to the base.
 */
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListProductKindsCommandWrapperPlugin : CommandWrapperPlugin<PriceListProductKindPrice>
    {
        public PriceListProductKindsCommandWrapperPlugin(ICommand command)
            : base(command)
        {
        }
    }
}
