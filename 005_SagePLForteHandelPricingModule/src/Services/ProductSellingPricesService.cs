/*
 * Prepares selling price types for display, copying each type into a SellingPriceTypeChange paired
 * with an icon. The icon is looked up from application resources by the type's id. The lookup goes
 * through Application.Current, so it needs a running WPF application whose resources define the
 * named keys.
 */
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Sage.PL.Forte.Handel.Pricing.Module.Services
{
    public class ProductSellingPricesService 
    {
        /// <summary>
        /// Copies Id, IsActive, IsGross and Name, fetches the icon per type, and leaves
        /// connectedWithBasePrice, margin, markUp and vatRateID null. The output keeps the input
        /// order. An empty list gives an empty result, and a null list throws at the foreach.
        /// </summary>
        public List<SellingPriceTypeChange> GetSelingPriceChangeTypes(List<SellingPriceType> SellingTypes)
        {
            List<SellingPriceTypeChange> result = new List<SellingPriceTypeChange>();
            
            foreach (var type in SellingTypes)
            {
                result.Add(new SellingPriceTypeChange { Id = type.Id, IsActive = type.IsActive, IsGross = type.IsGross, Name = type.Name, Icon = GetImageIcon(type.Id), connectedWithBasePrice = null, margin = null, markUp = null, vatRateID = null });
                
            }

            return result;
        }
        
        /// <summary>
        /// Matches the id against the SellingPriceInfo constants and loads that price group's
        /// DrawingImage resource; for example, the priceGroupAId value gives "PriceGroupAIcon".
        /// FindResource throws ResourceReferenceKeyNotFoundException when the key is not defined. A
        /// resource of another type yields null through the as cast.
        /// </summary>
        public System.Windows.Media.DrawingImage GetImageIcon(int id)
        {
            switch (id)
            {
                case (int)SellingPriceInfo.priceGroupAId:
                    return Application.Current.FindResource("PriceGroupAIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupBId:
                    return Application.Current.FindResource("PriceGroupBIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupCId:
                    return Application.Current.FindResource("PriceGroupCIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupDId:
                    return Application.Current.FindResource("PriceGroupDIcon") as System.Windows.Media.DrawingImage;
                // This group's key is "PriceGroupIndividualIcon" rather than a letter-based name.
                case (int)SellingPriceInfo.indivisualPriceGroupId:
                    return Application.Current.FindResource("PriceGroupIndividualIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupEId:
                    return Application.Current.FindResource("PriceGroupEIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupFId:
                    return Application.Current.FindResource("PriceGroupFIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupGId:
                    return Application.Current.FindResource("PriceGroupGIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupHId:
                    return Application.Current.FindResource("PriceGroupHIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupIId:
                    return Application.Current.FindResource("PriceGroupIIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupJId:
                    return Application.Current.FindResource("PriceGroupJIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupKId:
                    return Application.Current.FindResource("PriceGroupKIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupLId:
                    return Application.Current.FindResource("PriceGroupLIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupMId:
                    return Application.Current.FindResource("PriceGroupMIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupNId:
                    return Application.Current.FindResource("PriceGroupNIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupOId:
                    return Application.Current.FindResource("PriceGroupOIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupPId:
                    return Application.Current.FindResource("PriceGroupPIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupQId:
                    return Application.Current.FindResource("PriceGroupQIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupRId:
                    return Application.Current.FindResource("PriceGroupRIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupSId:
                    return Application.Current.FindResource("PriceGroupSIcon") as System.Windows.Media.DrawingImage;
                case (int)SellingPriceInfo.priceGroupTId:
                    return Application.Current.FindResource("PriceGroupTIcon") as System.Windows.Media.DrawingImage;
            }
            // An id matching none of the constants has no icon and gets null.
            return null;

        }

    }
}
