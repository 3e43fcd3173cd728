namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>
    /// Which unit of measure a product uses by default: its record (base) unit or one of its
    /// additional units.
    /// </summary>
    public enum ProductUnitOfMeasure
    {
        Base,
        LimitedBase,
        Alter0,
        Alter1,

        /// <summary>The record unit (the same value as <see cref="Base"/>).</summary>
        UnitOfMeassure = Base,

        /// <summary>No unit chosen: the record unit (the same value as <see cref="LimitedBase"/>).</summary>
        Undefined = LimitedBase,

        /// <summary>The first additional unit (the same value as <see cref="Alter0"/>).</summary>
        AdditionalUoM1 = Alter0
    }
}
