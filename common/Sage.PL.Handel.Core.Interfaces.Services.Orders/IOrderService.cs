namespace Sage.PL.Handel.Core.Interfaces.Services.Orders
{
    /// <summary>
    /// Services of the orders (own and foreign), registered by the orders module.
    /// </summary>
    public interface IOrderService
    {
    }
}
