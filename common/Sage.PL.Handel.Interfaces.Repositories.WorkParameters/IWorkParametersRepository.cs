using Sage.PL.Handel.BusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories.WorkParameters
{
    /// <summary>
    /// The company's work parameters (program settings).
    /// </summary>
    public interface IWorkParametersRepository
    {
        WorkParameter GetParameterById(int id);

        /// <summary>Whether an edited document is saved to the buffer automatically.</summary>
        bool AutoSaveDocumentToBuffer();

        /// <summary>Whether a document takes the contractor's default postal address.</summary>
        bool CanGetDefaultAddress();
    }
}
