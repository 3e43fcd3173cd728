/*
 * Reads a department's registries through late-bound dynamic objects obtained from XFactory and
 * maps each active one into a CashRegistry list. A parameter object carries the department id into
 * getObject, and afterwards both objects are released as COM objects before the list is returned.
 */
namespace Sage.PL.SODImport.Services
{
    using Sage.PL.HandelBusinessLayer.Entities;
    using System.Collections.Generic;

    public partial class FactoryService : IFactoryService
    {
        public IList<CashRegistry> GetUserCashRegistries(int departmentId)
        {
            var registers = new List<CashRegistry>();
            dynamic handelFactory;
            handelFactory = XFactory.NewObject("XParams");
            handelFactory.id = departmentId;
            dynamic department = XFactory.getObject("BDzial", handelFactory);
            if (department != null)
            {
                // The collection is read from 1 to Count inclusive; with Count 3 the loop reads
                // Item(1), Item(2) and Item(3).
                for (int i = 1; i <= department.rejestry.Count; i++)
                {
                    dynamic user = department.rejestry.Item(i).rejestr;
                    // Only entries whose aktywny equals 1 are mapped; any other value skips the
                    // entry.
                    if (user.aktywny == 1)
                    {
                        // Both payment-form ids take the same formaPl.id value, cast to a nullable
                        // int.
                        registers.Add(new CashRegistry
                        {
                            Id = (int)user.id,
                            RegistryType = (int)user.typRejestru,
                            Code = (string)user.kod,
                            Name = (string)user.nazwa,
                            DefaultIdPaymentForm = (int?)user.formaPl.id,
                            IdPaymentForm = (int?)user.formaPl.id,
                        });
                    }
                }
            }

            // When getObject returned null, no department is released and the empty list is
            // returned.
            if (department != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(department)) System.Runtime.InteropServices.Marshal.ReleaseComObject(department);
            }
            if (System.Runtime.InteropServices.Marshal.IsComObject(handelFactory)) System.Runtime.InteropServices.Marshal.ReleaseComObject(handelFactory);

            return registers;
        }
    }
}
