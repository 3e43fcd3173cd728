namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// The ids of the selling price types (price groups A to T and the individual price).
    /// </summary>
    public enum SellingPriceInfo
    {
        priceGroupAId = 1,
        priceGroupBId = 2,
        priceGroupCId = 3,
        priceGroupDId = 4,
        indivisualPriceGroupId = 5,
        priceGroupEId = 16,
        priceGroupFId = 17,
        priceGroupGId = 18,
        priceGroupHId = 19,
        priceGroupIId = 20,
        priceGroupJId = 21,
        priceGroupKId = 22,
        priceGroupLId = 23,
        priceGroupMId = 24,
        priceGroupNId = 25,
        priceGroupOId = 26,
        priceGroupPId = 27,
        priceGroupQId = 28,
        priceGroupRId = 29,
        priceGroupSId = 30,
        priceGroupTId = 31
    }
}
