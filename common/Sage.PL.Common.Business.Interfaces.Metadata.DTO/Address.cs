using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Business.Interfaces.Metadata.DTO
{
    /// <summary>An address of the contractor card.</summary>
    public class Address : MetadataDTO
    {
        public DTOField<string> Street => Field<string>(nameof(Street));

        public DTOField<string> HouseNo => Field<string>(nameof(HouseNo));

        public DTOField<string> ApartmentNo => Field<string>(nameof(ApartmentNo));

        public DTOField<string> PostalCode => Field<string>(nameof(PostalCode));

        public DTOField<string> Post => Field<string>(nameof(Post));

        public DTOField<string> Place => Field<string>(nameof(Place));

        public DTOField<string> Province => Field<string>(nameof(Province));

        public DTOField<string> Country => Field<string>(nameof(Country));
    }
}
