/*
 * Opens pricing views through the shell navigator. Each view is resolved from the Unity container
 * inside a factory that is handed to ShowView, and is then tagged with a view type through
 * ViewHelper. New price lists and price-edit views get a tag built from a fresh GUID, which
 * differs on every call. An opened price list gets a tag built from its id, so opening the same id
 * twice gives equal tags.
 */
using System;
using System.Collections.Generic;
using Unity;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Styles.Generic.Behaviors;
using Sage.PL.Forte.Handel.Pricing.Module.Views;
using Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists;
using Sage.PL.Handel.Interfaces.Navigation.Pricing;

namespace Sage.PL.Forte.Handel.Pricing.Module.Navigation
{
    public class PricingNavigator : IPricingNavigator
    {
        private IUnityContainer container;

        private IShellNavigator shellNavigator;

        public PricingNavigator(IUnityContainer container, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
        }

        public void NewPriceList()
        {
            // ShowView receives a factory, so the view is resolved and set up only when the shell
            // invokes it.
            shellNavigator.ShowView(() => 
            {
                var view = container.Resolve<PriceListMasterView>();
                // The tag includes a new GUID, so two new price lists never share a tag.
                ViewHelper.SetViewType(view, $"PriceList{Guid.NewGuid()}View");
                return view;
            });
        }

        public void OpenPriceList(int priceListId, bool editable = true)
        {
            shellNavigator.ShowView(() => 
            {
                var view = container.Resolve<PriceListMasterView>();
                // For id 42 the tag is "PriceList42View", the same on every opening of that list.
                ViewHelper.SetViewType(view, $"PriceList{priceListId}View");
                view.Edit(priceListId);
                return view;
            });
        }

        public void OpenPriceListsCardIndex()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Resolves a fresh edit view, passes it the selected product ids and tags it with
        /// "EditPriceListView" followed by a new GUID.
        /// </summary>
        private EditPriceListView CreateEditPriceListView(List<int> productIds)
        {
            var view = container.Resolve<EditPriceListView>();
            view.SetIds(productIds);
            ViewHelper.SetViewType(view, $"EditPriceListView{Guid.NewGuid()}");
            return view;
        }
        public void EditProductListPrice(List<int> selectedItemsIds)
        {
            shellNavigator.ShowView(() => CreateEditPriceListView(selectedItemsIds), true);
        }
        /// <summary>
        /// Resolves an EditMargeListView and passes it the product ids; unlike
        /// CreateEditPriceListView, it sets no view type.
        /// </summary>
        private EditMargeListView CreateEditMargeView(List<int> productIds)
        {
            var view = container.Resolve<EditMargeListView>();
            view.SetIds(productIds);            
            return view;
        }

        public void EditProductListMarge(List<int> selectedItemsIds)
        {
            shellNavigator.ShowView(() => CreateEditMargeView(selectedItemsIds), true);
        }
    }
}
