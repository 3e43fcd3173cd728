/*
 * Reads the active accounting schemes from a late-bound factory object supplied by the injected
 * resolver and copies them into AccountingScheme entities. GetAccountingSchemas creates the
 * collection object, loads it, walks it, then releases it.
 */
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.SODImport.Services;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
        private readonly IXFactoryResolver _xFactoryResolver;
        public dynamic XFactory
        {
            get 
            {
                return _xFactoryResolver.GetXFactory();
            }
        }
        public FactoryService(IXFactoryResolver xFactoryResolver)
        {
            _xFactoryResolver = xFactoryResolver;
        }
        public IList<AccountingScheme> GetAccountingSchemas()
        {
            var res = new List<AccountingScheme>();
            var factory = XFactory.NewObject("BKsSchZk");
            factory.Load();
            // The collection is 1-based and Count is inclusive, so a Count of 3 visits items 1, 2
            // and 3.
            for (int i = 1; i <= factory.Count; i++)
            {
                // Only items with a nonzero aktywny value are copied. An empty collection yields
                // an empty list.
                if (factory.Item(i).aktywny != 0)
                {
                    var item = factory.Item(i);
                    res.Add(new AccountingScheme
                    {
                        Id = item.id,
                        Shortcut = item.skrot,
                        Name = item.nazwa
                    });
                }
            }
            // ReleaseComObject throws for non-COM objects, so it is called only when IsComObject
            // is true.
            if (Marshal.IsComObject(factory)) Marshal.ReleaseComObject(factory);
            return res;
        }
    }
}
