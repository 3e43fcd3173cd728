namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>
    /// A document with additional (user-defined) fields.
    /// </summary>
    public interface IAdditionalFieldsDTO
    {

        System.Collections.Generic.IDictionary<string, object> AdditionalFieldsValues { get; set; }
    }
}
