/*
 * Wraps an ICommand in CommandWrapperPlugin typed for PriceListProductPrice; it only passes the
 * command on to the base constructor.
 */
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListProductsCommandWrapperPlugin : CommandWrapperPlugin<PriceListProductPrice>
    {
        public PriceListProductsCommandWrapperPlugin(ICommand command) : base(command)
        {
        }
    }
}
