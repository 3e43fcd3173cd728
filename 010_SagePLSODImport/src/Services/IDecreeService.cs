/*
 * Contract returning AccountingDTO lists for an hmId in two variants, and adding data from an
 * SODVatNoteDetailDTO to a document by Guid.
 */
using System;
using System.Collections.Generic;
using Sage.PL.SODImport.DTO;

namespace Sage.PL.SODImport.Services
{
    public interface IDecreeService
    {
        List<AccountingDTO> GetDecreeSOD(int hmId);
        List<AccountingDTO> GetDecreeLorvomex(int hmId);
        void AddAccountDataToDocument(Guid docGuid, int hmId, SODVatNoteDetailDTO sod);
    }
}
