using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>The contact person of the contractor card.</summary>
    public class ContactPerson : MetadataDTO
    {
        public DTOField<string> Telephone1 => Field<string>(nameof(Telephone1));

        public DTOField<string> Email => Field<string>(nameof(Email));
    }
}
