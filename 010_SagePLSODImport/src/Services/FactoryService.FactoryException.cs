/*
 * Builds an exception whose message joins the texts in XFactory.komunikaty, or uses a fixed
 * generic text when that collection is empty.
 */
using System;
using System.Security.Principal;

namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService: IFactoryService
    {
        /// <summary>
        /// Tworzy wyjątek z komunikatów zgłoszonych podczas wykonywania operacji
        /// </summary>
        private Exception FactoryException
        {
            get
            {
                string komunikatBledu = null;
                // With no collected messages, the fixed text keeps the message from being null.
                if (XFactory.komunikaty.Count == 0)
                {
                    komunikatBledu = "Błąd wykonania operacji w programie Lorvomex";
                }
                else
                {
                    // Items are read by index from 1 through Count inclusive.
                    for (int i = 1; (i <= XFactory.komunikaty.Count); i++)
                    {
                        // Appending to the null start gives just the text, and every text, the
                        // last one included, ends with a carriage return.
                        komunikatBledu += XFactory.komunikaty.Item(i).tresc + "\r";
                    };
                };
                // A new exception is created on each read and is returned, not thrown.
                return new Exception(komunikatBledu);
            }
        }

        
    }
}
