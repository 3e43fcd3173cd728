using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Reads the payment forms.</summary>
    public interface IPaymentFormRepository
    {
        IList<PaymentForm> GetAll();

        /// <summary>The payment form with the id; null when there is none.</summary>
        PaymentForm GetById(int id);
    }
}
