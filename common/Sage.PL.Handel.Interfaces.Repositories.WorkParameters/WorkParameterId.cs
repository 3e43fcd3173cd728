namespace Sage.PL.Handel.Interfaces.Repositories.WorkParameters
{
    /// <summary>
    /// The ids of the work parameters the code reads.
    /// </summary>
    public enum WorkParameterId
    {
        /// <summary>Which wins between a product's own price relation and a price list: 2 gives the product relation priority.</summary>
        PriceFactorPriority = 1
    }
}
