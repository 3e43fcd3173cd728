namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Kind of a change of stored data. Created, Updated, Deleted and Remove name the same values
    /// as DCT_Add, DCT_Mod and DCT_Del.
    /// </summary>
    public enum DataChangeType
    {
        DCT_None = 0,
        DCT_Add = 1,
        DCT_Mod = 2,
        DCT_Del = 3,
        Created = DCT_Add,
        Updated = DCT_Mod,
        Deleted = DCT_Del,
        Remove = DCT_Del
    }
}
