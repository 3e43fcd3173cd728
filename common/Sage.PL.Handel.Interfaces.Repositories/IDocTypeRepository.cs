using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Reads the document types defined in the program.</summary>
    public interface IDocTypeRepository
    {
        /// <summary>The document types of one character, with their numbering series.</summary>
        IList<DocumentType> GetByCharacter(DocumentTypeEnum character);
    }
}
