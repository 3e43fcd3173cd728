/*
 * Supplies a server-mode lookup data source whose query follows the user session. On log-on it
 * creates a working context and binds QueryableSource to its own Products property on the UI
 * dispatcher. On log-off it clears that binding on the dispatcher and disposes the context.
 * Products yields only active short product records from the repository.
 */
using DevExpress.Xpf.Core.ServerMode;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Users.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Sage.PL.Forte.Handel.Core.Module.LookUpEditSources
{
    public class ProductsLookUpEditSource : EntityServerModeDataSource
    {

        private ILoginService loginService;
        private IProductRepository productRepository;

        private WorkingContext wc;

        public ProductsLookUpEditSource(
            ILoginService loginService,
            IProductRepository productRepository)
        {

            this.loginService = loginService;
            this.productRepository = productRepository;

            // The source stays unbound until a log-on event is raised after construction.
            this.loginService.UserLoggedOn += LoginService_UserLoggedOn;
            this.loginService.UserLoggedOff += LoginService_UserLoggedOff;

        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindingOperations.ClearBinding(this, QueryableSourceProperty);
            });
            // The null check lets a log-off with no prior log-on skip disposal.
            if (wc != null)
            {
                wc.Dispose();
                wc = null;
            }
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            wc = new WorkingContext();
            Binding binding = new Binding("Products") { Source = this };
            Application.Current.Dispatcher.Invoke(() =>
            {
                SetBinding(QueryableSourceProperty, binding);
            });
        }
        public IQueryable<ProductsShort> Products
        {
            get
            {
                // Calling Where on the IQueryable adds the filter to the returned query.
                return productRepository.GetProductsShortIQueryable().Where(p => p.IsActive);
            }
        }
    }
}
