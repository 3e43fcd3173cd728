using System;
using System.Transactions;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// A database transaction around the facade calls made inside it: committed by
    /// <see cref="Complete"/>, rolled back when disposed without it. Scopes nest into the outer
    /// one.
    /// </summary>
    public sealed class TransScope : IDisposable
    {
        private readonly TransactionScope scope = new TransactionScope(TransactionScopeOption.Required);

        public void Complete() => scope.Complete();

        public void Dispose() => scope.Dispose();
    }
}
