/*
 * Tests the dictionary data-operations service through the main operations service, with one
 * in-memory store behind both dictionary interfaces. The store counts its reads, so the tests can
 * see when results come from the cache and when a notification for the same dictionary or a
 * database closure forces a new read. Further tests cover in-memory filtering of trade elements
 * and which paths and operations are served.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Events;
using Sage.PL.Common.Metadata.API.Repositories;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Services;
using Sage.PL.Database.Interfaces;
using Sage.PL.Database.Services;
using Unity;
using Xunit;

namespace Enterprise.Tests.P012
{
    public class DictionaryDataOperationsServiceTests
    {
        private readonly Store store = new Store();
        private readonly DataNotificationsService notifications = new DataNotificationsService();
        private readonly DatabaseManager database = new DatabaseManager();
        private readonly MainDataOperationsService service;

        /// <summary>
        /// The store is registered under both interfaces so every read lands on it. The
        /// notifications service and database manager are fields so tests can raise changes and
        /// closures. The dictionary service is then registered for its own data paths.
        /// </summary>
        public DictionaryDataOperationsServiceTests()
        {
            var container = new UnityContainer();
            container.RegisterInstance<IDictionaryElementsRepository>(store);
            container.RegisterInstance<ITradeDictionaryElementsService>(store);
            container.RegisterType<IMemoryElementsRepository, MemoryElementsRepository>();
            container.RegisterInstance<IDatabaseManager>(database);
            container.RegisterInstance<IDataNotificationsService>(notifications);
            container.RegisterInstance<ILoggerFacade>(new TextLogger());
            service = new MainDataOperationsService(container);
            service.RegisterDataOperationsService<DictionaryDataOperationsService>(DictionaryDataOperationsService.DataXPaths);
        }

        /// <summary>
        /// Runs a Read on a path with the filters under the Filters parameter and casts the result
        /// data to elements.
        /// </summary>
        private IEnumerable<DictionaryElement> Read(string path, params Filter[] filters)
        {
            var args = new ExecuteOperationArgs(path, "Read", null, new Dictionary<string, object> { { "Filters", filters } });
            return (IEnumerable<DictionaryElement>)service.ExecuteOperation(args).ResultData;
        }

        /// <summary>
        /// Picks a dictionary by shortcut; for KOL the value is Shortcut eq 'KOL'.
        /// </summary>
        private static Filter Dictionary(string shortcut) => new RelatedDataFilter { DataType = "Dictionary", Value = $"Shortcut eq '{shortcut}'" };

        [Fact]
        public void ReadIsCachedUntilTheDictionaryChangesOrTheDatabaseCloses()
        {
            var first = Read("/DictionaryElement", Dictionary("KOL")).ToList();
            Read("/DictionaryElement", Dictionary("KOL"));
            // The repeated read is served from the cache, so the store was read once.
            Assert.Equal(1, store.CommonReads);

            var element = first.Single(e => e.Shortcut == "R");
            // The extended attribute nazwa koloru comes back as a NazwaKoloru property on the
            // element's runtime type.
            Assert.Equal("czerwony", element.GetType().GetProperty("NazwaKoloru").GetValue(element));

            // A change to another dictionary keeps the KOL cache; the change to KOL below forces
            // the second read.
            notifications.Notify(new DataNotificationEventArgs("DictionaryElement", new Dictionary { Shortcut = "INNY" }));
            Read("/DictionaryElement", Dictionary("KOL"));
            Assert.Equal(1, store.CommonReads);

            notifications.Notify(new DataNotificationEventArgs("DictionaryElement", new Dictionary { Shortcut = "KOL" }));
            Read("/DictionaryElement", Dictionary("KOL"));
            Assert.Equal(2, store.CommonReads);

            // Closing the database drops the cache too.
            database.CloseDatabase("firma");
            Read("/DictionaryElement", Dictionary("KOL"));
            Assert.Equal(3, store.CommonReads);
        }

        /// <summary>
        /// Store trade elements: A is active, type 3 and in the VAT register; B is inactive, type
        /// 3; C is active, type 4. Hence A,C, then A,B, then B,C; the Shortcut ne 'A' case expects
        /// all three.
        /// </summary>
        [Theory]
        [InlineData("IsActive eq true", "A,C")]
        [InlineData("DocumentTypeId eq 3", "A,B")]
        [InlineData("IsVatRegister eq false", "B,C")]
        [InlineData("Shortcut ne 'A'", "A,B,C")]
        public void TradeElementsAreFilteredInMemoryOverOneCachedRead(string filter, string expected)
        {
            var read = Read("/TradeDictionaryElement", Dictionary("ZNC"), new Filter { Value = filter });
            // Another filter on the same dictionary reuses the cached list, so there is one trade
            // read.
            Read("/TradeDictionaryElement", Dictionary("ZNC"), new Filter { Value = "IsActive eq false" });

            Assert.Equal(expected, string.Join(",", read.Select(e => e.Shortcut)));
            Assert.IsAssignableFrom<IEnumerable<TradeDictionaryElement>>(read);
            Assert.Equal(1, store.TradeReads);
        }

        [Fact]
        public void ReadNeedsAFilterAndOtherPathsAreNotServed()
        {
            // An empty filter list throws instead of returning an error.
            Assert.Throws<ArgumentException>(() => Read("/DictionaryElement"));
            // Unregistered paths, and Read on /Dictionary even with a filter, come back as error
            // results.
            Assert.True(service.ExecuteOperation(new ExecuteOperationArgs("/Product", "Read", null)).IsError);
            Assert.True(service.ExecuteOperation(new ExecuteOperationArgs("/Dictionary", "Read", null, new Dictionary<string, object> { { "Filters", new[] { Dictionary("KOL") } } })).IsError);
            Assert.False(service.CanExecuteOperation(new ExecuteOperationArgs("/Dictionary", "Delete", null)).CanExecute);
            Assert.IsType<TradeDictionaryElement>(service.ExecuteOperation(new ExecuteOperationArgs("/TradeDictionaryElement", "New", null)).ResultData);
        }

        private class Store : IDictionaryElementsRepository, ITradeDictionaryElementsService
        {
            public int CommonReads { get; private set; }

            public int TradeReads { get; private set; }

            public IEnumerable<DictionaryElement> GetElements(string dictShortcut, bool readExtendedAttributes)
            {
                CommonReads++;
                // The same three elements come back for any shortcut: R with one extended
                // attribute, G with an empty list and B with none.
                return new[]
                {
                    new DictionaryElement { Shortcut = "R", IsActive = true, ExtendedAttributes = new[] { new ExAttribute { Name = "nazwa koloru", Value = "czerwony" } } },
                    new DictionaryElement { Shortcut = "G", IsActive = true, ExtendedAttributes = new ExAttribute[0] },
                    new DictionaryElement { Shortcut = "B", IsActive = true },
                };
            }

            /// <summary>
            /// Reads by GUID throw, so any such read fails the test.
            /// </summary>
            public IEnumerable<DictionaryElement> GetElements(Guid dictGuid, bool readExtendedAttributes = true) => throw new NotSupportedException();

            /// <summary>
            /// Ignores both arguments and returns trade elements typed as the base class.
            /// </summary>
            public IEnumerable<DictionaryElement> GetElements(string dictShortcut, Dictionary<string, object> serverFilterParams)
            {
                TradeReads++;
                return new DictionaryElement[]
                {
                    new TradeDictionaryElement { Shortcut = "A", IsActive = true, DocumentTypeId = 3, IsVatRegister = true },
                    new TradeDictionaryElement { Shortcut = "B", IsActive = false, DocumentTypeId = 3 },
                    new TradeDictionaryElement { Shortcut = "C", IsActive = true, DocumentTypeId = 4 },
                };
            }
        }
    }
}
