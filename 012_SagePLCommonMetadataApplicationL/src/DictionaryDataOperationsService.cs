/*
 * Serves the "New" and "Read" data operations for dictionary elements of four data paths, and
 * refuses create, update and delete. A read turns its filters into a dictionary shortcut or GUID,
 * server filter parameters and in-memory conditions. It then loads the elements once per cache key
 * from the trade service, the common repository or the memory repository, and filters the cached
 * list on each call. For common dictionaries, extended attributes are turned into properties of a
 * runtime-generated subtype. The shared MemoryCache is cleared whole on database close or
 * dictionary-level notifications, or per key on element notifications, always under a lock on the
 * cache itself.
 */
using Microsoft.Practices.Prism.Logging;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Events;
using Sage.PL.Common.Metadata.API.Repositories;
using Sage.PL.Common.Metadata.API.Metadata;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Tools;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Tools;
using Sage.PL.Database.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Reflection;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// Implements IDataOperationsService only for the paths in DataXPaths; any other path or
    /// operation gets the "not implemented" error result.
    /// </summary>
    public class DictionaryDataOperationsService : IDataOperationsService
    {
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;

        private readonly IDictionaryElementsRepository dictionaryElementsRepository;
        private readonly IMemoryElementsRepository memoryDataRepository;

        private readonly DictionaryDataMetadataGenerator dictionaryDataMetadataGenerator;
        private readonly EntityFromDataMetadataCreator entityFromDataMetadataCreator;

        private readonly ILoggerFacade logger;

        /// <summary>
        /// One entry per cache key built by GetDictElemsCacheKey, each holding a CachedDictionary;
        /// the cache object also serves as the lock guarding lookups, inserts and clears.
        /// </summary>
        private readonly MemoryCache readCache = new MemoryCache($"{nameof(DictionaryDataOperationsService)}readCache");
        /// <summary>
        /// Created lazily by the properties below and shared by every entry that uses them: one
        /// hour sliding expiry for plain reads, five seconds for reads with server filter
        /// parameters.
        /// </summary>
        private CacheItemPolicy readCacheItemPolicyLong;
        private CacheItemPolicy readCacheItemPolicyShort;
        private CacheItemPolicy ReadCacheItemPolicyLong
        {
            get
            {
                if (this.readCacheItemPolicyLong == null)
                {
                    this.readCacheItemPolicyLong = new CacheItemPolicy() { SlidingExpiration = new TimeSpan(1, 0, 0) };
                }
                return this.readCacheItemPolicyLong;
            }
        }
        private CacheItemPolicy ReadCacheItemPolicyShort
        {
            get
            {
                if (this.readCacheItemPolicyShort == null)
                {
                    this.readCacheItemPolicyShort = new CacheItemPolicy() { SlidingExpiration = new TimeSpan(0, 0, 5) };
                }
                return this.readCacheItemPolicyShort;
            }
        }

        /// <summary>
        /// Both subscriptions are made here and never removed, so the cache stays tied to database
        /// and data-change events for the instance's whole life.
        /// </summary>
        public DictionaryDataOperationsService(                                      
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IDictionaryElementsRepository dictionaryElementsRepository,
            IMemoryElementsRepository memoryDataRepository,
            IDatabaseManager databaseManager,
            IDataNotificationsService notificationsService,
            DictionaryDataMetadataGenerator dictionaryDataMetadataGenerator,
            EntityFromDataMetadataCreator entityFromDataMetadataCreator,
            ILoggerFacade logger)
        {
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.dictionaryElementsRepository = dictionaryElementsRepository;
            this.memoryDataRepository = memoryDataRepository;
            this.dictionaryDataMetadataGenerator = dictionaryDataMetadataGenerator;
            this.entityFromDataMetadataCreator = entityFromDataMetadataCreator;
            this.logger = logger;

            databaseManager.DatabaseClosed += DatabaseManager_DatabaseClosed;

            // The handler receives only these four data names; each name decides between a full
            // clear and a per-dictionary clear in OnDataChangeNotification.
            notificationsService.RegisterForDataNotifications(new[] { "Dictionary", "DictionaryElement", "TradeDictionary", "TradeDictionaryElement" },
                OnDataChangeNotification, null);
        }

        /// <summary>
        /// Every cached list belongs to the closed database, so all entries are dropped.
        /// </summary>
        private void DatabaseManager_DatabaseClosed(object sender, DatabaseEventArgs e)
        {
            lock (this.readCache)
            {
                this.ClearCache();
            }
        }

        /// <summary>
        /// Dictionary-level changes clear the whole cache; for other names, only the keys of the
        /// affected dictionary are removed when the related data is a Dictionary.
        /// </summary>
        private void OnDataChangeNotification(DataNotificationEventArgs e)
        {
            if (string.Equals(e.DataName, "Dictionary") || string.Equals(e.DataName, "TradeDictionary") || string.Equals(e.DataName, "MemoryDictionary"))
            {
                lock (this.readCache)
                {
                    this.ClearCache();
                }
            }
            else if (e.RelatedData is Dictionary dict)
            {
                // Konkretny słownik do wyczyszczenia
                List<string> cacheKeys = new List<string>();
                // Removes both the plain and the extended-attribute variant, since a read may have
                // cached either one under the same dictionary.
                if (!string.IsNullOrEmpty(dict.Shortcut))
                {
                    cacheKeys.Add(this.GetDictElemsCacheKey(e.DataName, dict.Shortcut, Guid.Empty, false));
                    cacheKeys.Add(this.GetDictElemsCacheKey(e.DataName, dict.Shortcut, Guid.Empty, true));
                }

                // A read keys by shortcut when it has one and by GUID otherwise, so both key forms
                // are removed to cover either kind of earlier read. Keys that carry server filter
                // parameters are not built here; those entries leave through their five-second
                // expiry or a full clear.
                if (dict.Guid != Guid.Empty)
                {
                    cacheKeys.Add(this.GetDictElemsCacheKey(e.DataName, string.Empty, dict.Guid, false));
                    cacheKeys.Add(this.GetDictElemsCacheKey(e.DataName, string.Empty, dict.Guid, true));
                }

                lock (this.readCache)
                {
                    this.ClearCache(cacheKeys.ToArray());
                }
            }
        }

        /// <summary>
        /// Builds "path_shortcut_flag" or "path_guid_flag", with the shortcut taking precedence,
        /// then adds "_name_value" for each extra parameter. Example: path "X", shortcut "S", flag
        /// true, params {b:2, a:1} gives "X_S_True_a_1_b_2".
        /// </summary>
        private string GetDictElemsCacheKey(string dataXPath, string dictShortcut, Guid dictGuid, bool readExtendedAttributes, Dictionary<string, object> additionalParams = null)
        {
            // A key needs at least one dictionary identifier; a read whose filters yielded neither
            // fails here with ArgumentException.
            if (string.IsNullOrEmpty(dictShortcut) && dictGuid == Guid.Empty)
            {
                throw new ArgumentException("GetDictElemsCacheKey: Niepoprawne parametry: dictShortcut, dictGuid");
            }

            // A path given with or without the root prefix yields the same key, so notification
            // data names and rooted read paths meet.
            if (dataXPath.StartsWith(XPathExtensions.Root))
            {
                dataXPath = dataXPath.Remove(0, XPathExtensions.Root.Length);
            }

            string cacheKey;
            if (!string.IsNullOrEmpty(dictShortcut))
            {
                cacheKey = $"{dataXPath}_" +
                    $"{dictShortcut}_" +
                    $"{readExtendedAttributes}";
            }
            else
            {
                cacheKey = $"{dataXPath}_" +
                    $"{dictGuid.ToString()}_" +
                    $"{readExtendedAttributes}";
            }
            if (additionalParams != null)
            {
                // Sorting by name makes the key independent of the order in which the filters
                // added the parameters.
                foreach (KeyValuePair<string, object> pair in additionalParams.OrderBy(x => x.Key))
                {
                    cacheKey = $"{cacheKey}_" +
                        $"{pair.Key}_" +
                        $"{pair.Value}";
                }
            }
            return cacheKey;
        }

        /// <summary>
        /// A missing or expired key, or a value of another type, gives false and a null out value.
        /// </summary>
        private bool TryGetValue(string key, out CachedDictionary dict)
        {
            dict = this.readCache.Get(key) as CachedDictionary;
            return dict != null;
        }

        private void AddValue(string key, CachedDictionary dict, CacheItemPolicy cacheItemPolicy)
        {
            this.readCache.Set(key, dict, cacheItemPolicy);
        }

        /// <summary>
        /// A cache entry whose elements field stays null until the first reader holding its lock
        /// loads it; the stored path selects the source used for loading.
        /// </summary>
        private class CachedDictionary
        {
            private readonly string dataXPath;
            public IEnumerable<DictionaryElement> elements;

            /// <summary>
            /// These three flags are mutually exclusive. For the rooted "Dictionary" path none of
            /// them is true, so nothing is loaded.
            /// </summary>
            public bool IsTradeDictionary
            {
                get => string.Equals(this.dataXPath, XPathExtensions.JoinWithRoot(nameof(TradeDictionaryElement)));
            }

            public bool IsCommonDictionary
            {
                get => string.Equals(this.dataXPath, XPathExtensions.JoinWithRoot(nameof(DictionaryElement)));
            }

            public bool IsMemoryDictionary
            {
                get => string.Equals(this.dataXPath, XPathExtensions.JoinWithRoot(nameof(MemoryDictionaryElement)));
            }

            public CachedDictionary(string dataXPath)
            {
                this.dataXPath = dataXPath;
                this.elements = null;
            }
        }

        /// <summary>
        /// Callers hold the readCache lock. With no keys, every current key is snapshotted first,
        /// because removing while enumerating the cache directly is avoided this way.
        /// </summary>
        private void ClearCache(params string[] cacheKeys)
        {
            if (cacheKeys == null || cacheKeys.Length == 0)
            {
                cacheKeys = this.readCache.Select(x => x.Key).ToArray();
            }
            foreach (string key in cacheKeys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    this.readCache.Remove(key);
                }
            }
        }

        /// <summary>
        /// Reports whether an operation is allowed; it answers true for New and Read, false for
        /// Create, Update and Delete, and the error result for anything else.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (DataXPaths.Contains(operationArgs.DataXPath))
            {
                switch (operationArgs.OperationName)
                {
                    case "New": 
                    case "Read":
                        {
                            return new OperationResult(operationArgs, (object)true);
                        }
                    case "Create":
                    case "Update":
                    case "Delete":
                        {
                            return new OperationResult(operationArgs, (object)false);
                        }
                }
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Only New and Read are dispatched; every other operation gets the error result.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (DataXPaths.Contains(operationArgs.DataXPath))
            {
                switch (operationArgs.OperationName)
                {
                    case "New": return this.ExecuteNew(operationArgs);
                    case "Read": return this.ExecuteRead(operationArgs);
                }
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Returns an empty element with no data loaded, typed as a trade element for the trade
        /// path and as a common element for every other supported path.
        /// </summary>
        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            DictionaryElement dictionaryElement;
            if (string.Equals(operationArgs.DataXPath, XPathExtensions.JoinWithRoot(nameof(TradeDictionaryElement))))
            {
                dictionaryElement = new TradeDictionaryElement();
            }
            else
            {
                dictionaryElement = new DictionaryElement();
            }
            return new OperationResult(operationArgs, dictionaryElement);
        }

        /// <summary>
        /// Trade elements are looked up by shortcut and server parameters only; the GUID and the
        /// extended-attribute flag are not passed on.
        /// </summary>
        private IEnumerable<DictionaryElement> GetTradeElements(string dictShortcut, Dictionary<string, object> serverFilterParams)
        {
            return this.tradeDictionaryElementsService.GetElements(dictShortcut, serverFilterParams);
        }

        /// <summary>
        /// A non-blank shortcut wins; otherwise the GUID is used, which may be Guid.Empty if no
        /// GUID filter parsed.
        /// </summary>
        private IEnumerable<DictionaryElement> GetCommonElements(string dictShortcut, Guid dictGuid, bool readExtendedAttributes)
        {
            if (!string.IsNullOrWhiteSpace(dictShortcut))
            {
                return this.dictionaryElementsRepository.GetElements(dictShortcut, readExtendedAttributes);
            }
            else
            {
                return this.dictionaryElementsRepository.GetElements(dictGuid, readExtendedAttributes);
            }
        }

        /// <summary>
        /// Memory elements are always requested with extended attributes, whatever the caller asked
        /// for.
        /// </summary>
        private IEnumerable<DictionaryElement> GetMemoryElements(string dictShortcut, Guid dictGuid)
        {
            if (!string.IsNullOrWhiteSpace(dictShortcut))
            {
                return ((IDictionaryElementsRepository)this.memoryDataRepository).GetElements(dictShortcut, true);
            }
            else
            {
                return ((IDictionaryElementsRepository)this.memoryDataRepository).GetElements(dictGuid, true);
            }
        }

        /// <summary>
        /// Needs at least one filter naming the dictionary. Results come from the cache entry for
        /// the key unless IgnoreCacheValues forces a fresh entry.
        /// </summary>
        private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            if (!DataXPaths.Contains(operationArgs.DataXPath))
            {
                return ExecuteOperationNotImplemented(operationArgs);
            }

            Filter[] filters = operationArgs.GetParam<Filter[]>("Filters", null);
            bool ignoreCacheValues = operationArgs.GetParam<bool>("IgnoreCacheValues", false); 
            // A missing or null ReadExtendedAttributes parameter counts as true.
            bool readExtendedAttributes = operationArgs.GetParam<bool?>("ReadExtendedAttributes", null) ?? true;

            if (filters == null || filters.Length == 0)
            {
                throw new ArgumentException("Odczyt elementów wymaga podania filtra", "Filters");
            }

            string dictShortcut = null;
            Guid dictGuid = Guid.Empty;
            bool? isActive = null;
            int? documentTypeId = null;
            bool? isVatRegister = null;
            Dictionary<string, object> serverFilterParams = null;
            // Filters are read in order, so a later filter for the same field overwrites an
            // earlier one, except server parameters, where a repeated name makes Dictionary.Add
            // throw.
            foreach (Filter filter in filters)
            {
                // Only non-empty values that parse as a simple "eq" comparison count; every other
                // filter is skipped silently.
                if (!string.IsNullOrEmpty(filter.Value) && ODataParseHelper.TryParseSimpleComparisonExpression(filter.Value, 
                    out ODataExpression expression, "eq"))
                {
                    string propertyName = expression.Field?.Value;
                    // A related-data filter naming any of the three dictionary types supplies the
                    // dictionary identity; property names compare case-insensitively.
                    if (filter is RelatedDataFilter refDataFilter &&
                        (string.Equals(refDataFilter.DataType, nameof(Dictionary)) ||
                        string.Equals(refDataFilter.DataType, nameof(TradeDictionary)) ||
                        string.Equals(refDataFilter.DataType, nameof(MemoryDictionary))))
                    {
                        if (string.Equals(propertyName, nameof(Dictionary.Shortcut), StringComparison.OrdinalIgnoreCase))
                        {
                            dictShortcut = expression.Value;
                        }
                        else if (string.Equals(propertyName, nameof(Dictionary.Guid), StringComparison.OrdinalIgnoreCase))
                        {
                            // An unparseable GUID leaves dictGuid as Guid.Empty, since TryParse
                            // writes the default on failure.
                            Guid.TryParse(expression.Value, out dictGuid);
                        }
                    }
                    else if (filter is FilterByRelatedFieldOnServer)
                    {
                        // The dictionary is created even if this filter adds nothing, which still
                        // switches the entry to the short expiry policy.
                        if (serverFilterParams == null)
                        {
                            serverFilterParams = new Dictionary<string, object>();
                        }

                        if (!string.IsNullOrEmpty(propertyName) && !string.IsNullOrEmpty(expression.Value))
                        {
                            serverFilterParams.Add(propertyName, expression.Value);
                        }
                    }
                    else if (string.Equals(propertyName, nameof(TradeDictionaryElement.IsActive), StringComparison.OrdinalIgnoreCase))
                    {
                        // Values that fail to parse leave the condition unset, so that filter does
                        // not restrict the result.
                        if (bool.TryParse(expression.Value, out bool pb))
                        {
                            isActive = pb;
                        }
                    }
                    else if (string.Equals(propertyName, nameof(TradeDictionaryElement.DocumentTypeId), StringComparison.OrdinalIgnoreCase))
                    {
                        if (int.TryParse(expression.Value, out int pi))
                        {
                            documentTypeId = pi;
                        }
                    }
                    else if (string.Equals(propertyName, nameof(TradeDictionaryElement.IsVatRegister), StringComparison.OrdinalIgnoreCase))
                    {
                        if (bool.TryParse(expression.Value, out bool pb))
                        {
                            isVatRegister = pb;
                        }
                    }
                }
            }

            CachedDictionary cd = null;
            string cacheKey = GetDictElemsCacheKey(operationArgs.DataXPath, dictShortcut, dictGuid, readExtendedAttributes, 
                serverFilterParams);
            // Server-filtered lists are per-parameter snapshots, so they are kept only five
            // seconds of inactivity instead of an hour.
            CacheItemPolicy cacheItemPolicy = serverFilterParams != null ? this.ReadCacheItemPolicyShort : this.ReadCacheItemPolicyLong;
            // Lookup and insert happen under one lock, so concurrent readers of a missing key
            // share one new entry. IgnoreCacheValues replaces the entry with an empty one.
            lock (this.readCache)
            {
                if (ignoreCacheValues || !this.TryGetValue(cacheKey, out cd))
                {
                    cd = new CachedDictionary(operationArgs.DataXPath);
                    this.AddValue(cacheKey, cd, cacheItemPolicy);
                }
            }
            // Locking the entry means one reader loads while others with the same key wait, then
            // reuse the loaded list.
            lock (cd)
            {
                if (cd.elements == null)
                {
                    IEnumerable<DictionaryElement> elements = null;
                    // The source follows the entry's path flag; a path matching none of them
                    // leaves elements null.
                    if (cd.IsTradeDictionary)
                    {
                        elements = this.GetTradeElements(dictShortcut, serverFilterParams);
                    }
                    else if (cd.IsCommonDictionary)
                    {
                        elements = this.GetCommonElements(dictShortcut, dictGuid, readExtendedAttributes);

                        // Zdarza się że 'ExtAttrib' do słowników mają niepoprawną nazwę (np. 'Pierwszy tekst z formularza'),
                        // wtedy brak jest mapowania na właściwość encji i nie można odwołać się do takich atrybutów.
                        if (readExtendedAttributes)
                        {
                            // The first element with any extended attributes among the first 100
                            // serves as the template for generating the extended type; if none has
                            // any, the elements are returned unchanged.
                            DictionaryElement firstElementWithExtendedAttributes = elements.Take(100)
                                .FirstOrDefault(e => e.ExtendedAttributes?.Length > 0);

                            if (firstElementWithExtendedAttributes != null)
                            {

                                string xml = this.dictionaryDataMetadataGenerator.GetDataMetadataXml(firstElementWithExtendedAttributes, true, null, null);
                                // The generated type is built from the template's metadata on top
                                // of DictionaryElement, so its instances can be cast back to
                                // DictionaryElement below.
                                Type extendedEntityType = this.entityFromDataMetadataCreator.CreateEntityType(xml, typeof(DictionaryElement));

                                // Captured by the projection below; because ToList runs it at once
                                // inside the entry lock, the limit of five logged errors applies
                                // per load.
                                int exceptionsLogged = 0;
                                elements = elements.Select(e =>
                                {
                                    // Each element is copied into a new instance of the generated
                                    // type, then its attributes are written as properties.
                                    DictionaryElement newEntity = (DictionaryElement)Activator.CreateInstance(extendedEntityType);
                                    ObjectHelper.CopyProperties(newEntity, e);
                                    // Attributes whose name maps to no generated property make
                                    // GetProperty return null; the resulting exception is caught,
                                    // so only that attribute is skipped.
                                    foreach (ExAttribute item in e.ExtendedAttributes ?? new ExAttribute[0])
                                    {
                                        try
                                        {
                                            string name = ObjectHelper.MakePropertyName(item.Name);
                                            PropertyInfo pi = newEntity.GetType().GetProperty(name);
                                            object value = item.Value;
                                            // Values of another runtime type are converted with
                                            // Convert.ChangeType; a conversion that fails is
                                            // caught like a missing property.
                                            if (value?.GetType() != pi.PropertyType)
                                            {
                                                value = Convert.ChangeType(value, pi.PropertyType);
                                            }
                                            pi.SetValue(newEntity, value);
                                        }
                                        catch (Exception ex)
                                        {
                                            // Only the first five failures per load are logged, so
                                            // one bad attribute repeated on every element cannot
                                            // flood the log.
                                            if (exceptionsLogged < 5)
                                            {
                                                exceptionsLogged++;
                                                this.logger.Log($"{nameof(DictionaryDataOperationsService)}" +
                                                   $": Błąd odczytu atrybutu '{item.Name}' do obiektu encji: {ex}",
                                                   Category.Exception, Priority.High);
                                            }
                                        }
                                    }
                                    return newEntity;
                                });
                            }
                        }
                    }
                    else if (cd.IsMemoryDictionary)
                    {
                        elements = this.GetMemoryElements(dictShortcut, dictGuid);
                    }

                    // ToList runs the whole load, including the projection, inside the lock, so
                    // the cache holds a finished list and not a lazy query.
                    cd.elements = elements?.ToList();

                    // Setting the entry again makes the key point to this populated object, even
                    // if the entry was cleared or replaced while loading ran.
                    lock (this.readCache)
                    {
                        this.AddValue(cacheKey, cd, cacheItemPolicy);
                    }
                }
            }

            // A null list means nothing was loaded for this path, which is reported as an error
            // result.
            if (cd.elements == null)
            {
                return new OperationResult(operationArgs, 
                    $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie zwróciła wyników", 
                    MessageSeverity.Error);
            }

            // Filtering is lazy and runs over the shared cached list each time the caller
            // enumerates the result, so the list itself is never narrowed.
            IEnumerable<DictionaryElement> filteredElements = cd.elements.Where(e =>
            {
                if (isActive != null && e.IsActive != isActive) return false;
                // Once a VAT-register condition is set, elements that are not trade elements are
                // always excluded.
                if (isVatRegister != null && !(e is TradeDictionaryElement te && te.IsVatRegister == isVatRegister)) return false;
                // A document type condition likewise keeps only trade elements with that exact
                // type id.
                if (documentTypeId != null)
                {
                    return e is TradeDictionaryElement t && t.DocumentTypeId.Equals(documentTypeId.Value);
                }
                return true;
            });

            // Only the first element decides the result type; an empty list returns the untyped
            // sequence.
            if (cd.elements.FirstOrDefault() is TradeDictionaryElement)
            {
                IEnumerable<TradeDictionaryElement> result = filteredElements.Select(x => x as TradeDictionaryElement);
                return new OperationResult(operationArgs, result);
            }
            else
            {
                return new OperationResult(operationArgs, filteredElements);
            }
        }

        /// <summary>
        /// Both supported operations are listed for any known path; an unknown path gets an empty
        /// list.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> operations = new List<DataOperation>();
            if (DataXPaths.Contains(dataXPath))
            {
                string[] model = { "BuildIn", "Dictionary" };

                operations.AddRange(new DataOperation[] {
                    new UIDataOperationExt(dataXPath, "Read", "Odczyt", "", null, model),
                    new UIDataOperationExt(dataXPath, "New", "Nowy", "", null, model)});
            }
            return operations;
        }

        /// <summary>
        /// Looks up by name in the list built by GetOperations, so only "Read" and "New" can be
        /// found.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }

        /// <summary>
        /// Builds a new array of the four rooted paths on each access, so callers cannot change the
        /// shared set.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get => new[] {
                nameof(Dictionary),
                nameof(DictionaryElement),
                nameof(TradeDictionaryElement),
                nameof(MemoryDictionaryElement)}
            .Select(n => XPathExtensions.JoinWithRoot(n)).ToArray();
        }
    }
}
