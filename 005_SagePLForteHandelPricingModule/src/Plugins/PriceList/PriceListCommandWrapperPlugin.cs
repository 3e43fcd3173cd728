/*
 * Wraps an ICommand in CommandWrapperPlugin typed for ProductPricingInfo; it only forwards the
 * command to the base constructor.
 */
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using System.Windows.Input;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListCommandWrapperPlugin : CommandWrapperPlugin<ProductPricingInfo>
    {
        public PriceListCommandWrapperPlugin(ICommand command) : base(command)
        {
        }
    }
}
