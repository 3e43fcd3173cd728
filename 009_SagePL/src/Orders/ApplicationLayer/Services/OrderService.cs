using Sage.PL.Handel.Core.Interfaces.Services.Orders;

namespace Sage.PL.Orders.ApplicationLayer.Services
{
    /// <summary>
    /// Services of the orders (own and foreign).
    /// </summary>
    public class OrderService : IOrderService
    {
    }
}
