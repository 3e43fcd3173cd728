namespace Sage.PL.Forte.Products.Module
{
    using Common.Interfaces;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Modularity;
    using Unity;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO.Packaging;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Threading;
    using Entities = HandelBusinessLayer.Entities;
    using Handel = Sage.PL.Handel;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Application;
    using Sage.PL.Common.Metadata.API.Services;
    using ExcelDataReader;

    public partial class ProductsModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Set Currency Context
        /// </summary>
        public bool SetPriceTypeCurrency(string priceTypeValue, Handel.Interfaces.Metadata.DTO.Product product, List<Entities.Currency> allCurrencies, string currencyName)
        {
            // The result starts as false and becomes true only when a shortcut matches or when the
            // name is empty.
            bool validCurrencyCheck = false;
            // Both null and "" skip the lookup and the assignment, so the price level keeps
            // whatever currency it already had, and the method still reports success.
            if (!string.IsNullOrEmpty(currencyName))
            {
                // Check if Currency is lready loaded or not
                foreach (var singleCurrency in allCurrencies)
                {
                    // Matching is an exact, case-sensitive ordinal comparison against Shortcut, so
                    // "eur" does not match "EUR" and surrounding spaces make a name unknown. A
                    // duplicate shortcut in the list changes nothing, since the first hit ends the
                    // search.
                    if (singleCurrency.Shortcut == currencyName)
                    {
                        validCurrencyCheck = true;
                        // A single match is enough to prove the name is known, so the rest of the
                        // list is not scanned.
                        break;
                    }
                }

                // This placeholder is replaced by the branch whose letter matches. Each branch
                // keeps the first price level of the product whose Type.Value equals that letter,
                // so the order of PriceTypes decides which of several same-letter entries is
                // changed.
                Handel.Interfaces.Metadata.DTO.PriceType currentPrice = new Handel.Interfaces.Metadata.DTO.PriceType();
                // The letter code is compared exactly: only single uppercase letters from A to T
                // select a price level. A lowercase "a" matches no branch.
                if (priceTypeValue == "A")
                {
                    // Get Price Type for COST - A
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "A").FirstOrDefault();
                }
                else if (priceTypeValue == "B")
                {
                    // Get Price Type for MSRP - B
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "B").FirstOrDefault();
                }
                else if (priceTypeValue == "C")
                {
                    // Get Price Type for Retail Price   - C
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "C").FirstOrDefault();
                }
                else if (priceTypeValue == "D")
                {
                    // Get Price Type for Dealer Price -D
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "D").FirstOrDefault();
                }
                else if (priceTypeValue == "E")
                {
                    // Get Price Type for OfferPrice -E
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "E").FirstOrDefault();
                }
                else if (priceTypeValue == "F")
                {
                    // Get Price Type for E-tail Price -F
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "F").FirstOrDefault();
                }
                else if (priceTypeValue == "G")
                {
                    // Get Price Type for Price Type 4  - G
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "G").FirstOrDefault();
                }
                else if (priceTypeValue == "H")
                {
                    // Get Price Type for Price Type 5 - H
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "H").FirstOrDefault();
                }
                else if (priceTypeValue == "I")
                {
                    // Get Price Type for Price Type 6 -I
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "I").FirstOrDefault();
                }
                else if (priceTypeValue == "J")
                {
                    // Get Price Type for Price Type 7 -J
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "J").FirstOrDefault();
                }
                else if (priceTypeValue == "K")
                {
                    // Get Price Type for Price Type 8 - K
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "K").FirstOrDefault();
                }
                else if (priceTypeValue == "L")
                {
                    // Get Price Type for Price Type 9 - L
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "L").FirstOrDefault();
                }
                else if (priceTypeValue == "M")
                {
                    // Get Price Type for Price Type 10 - M
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "M").FirstOrDefault();
                }
                else if (priceTypeValue == "N")
                {
                    // Get Price Type for Price Type 11 -N
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "N").FirstOrDefault();
                }
                else if (priceTypeValue == "O")
                {
                    // Get Price Type for Price Type 12 - O
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "O").FirstOrDefault();
                }
                else if (priceTypeValue == "P")
                {
                    // Get Price Type for Price Type 13 - P
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "P").FirstOrDefault();
                }
                else if (priceTypeValue == "Q")
                {
                    // Get Price Type for Price Type 14 - Q
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "Q").FirstOrDefault();
                }
                else if (priceTypeValue == "R")
                {
                    // Get Price Type for Price Type 15 - R
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "R").FirstOrDefault();
                }
                else if (priceTypeValue == "S")
                {
                    // Get Price Type for Price Type 16 - S
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "S").FirstOrDefault();
                }
                else if (priceTypeValue == "T")
                {
                    // Get Price Type for Price Type 17 - T
                    currentPrice = product.PriceTypes.GetItems<Handel.Interfaces.Metadata.DTO.PriceType>().Where(x => x.Type.Value == "T").FirstOrDefault();
                }
                // The name is written to the matched price level whether or not it was found in
                // allCurrencies, so callers must check the return value to tell a known currency
                // from an unknown one. A priceTypeValue outside A to T keeps the new PriceType
                // made above, which belongs to no product, so the product's own price levels stay
                // unchanged.
                if (currentPrice != null)
                {
                    currentPrice.Currency.Value = currencyName;
                }
            }
            else
            {
                // An empty currency name counts as valid, so clearing the field is never reported
                // as an error. The currency itself is not changed here.
                validCurrencyCheck = true;
            }
            // True means the name was empty or appeared in allCurrencies. False means a non-empty
            // name matched no shortcut, and this includes an empty allCurrencies list, where every
            // non-empty name is reported as unknown.
            return validCurrencyCheck;
        }
    }
}
