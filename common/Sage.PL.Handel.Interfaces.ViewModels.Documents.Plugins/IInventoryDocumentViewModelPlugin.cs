using System;

namespace Sage.PL.Handel.Interfaces.ViewModels.Documents.Plugins
{
    /// <summary>An extension of the inventory document screen, registered under a unique key.</summary>
    public interface IInventoryDocumentViewModelPlugin : IDisposable
    {
        string PluginUniqueKeyName { get; }
    }
}
