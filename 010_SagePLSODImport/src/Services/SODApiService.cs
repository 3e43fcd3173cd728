/*
 * Calls a REST API whose base address is built from the tenant id and domain in settings, over one
 * static HttpClient shared by every instance. Each public call first runs configureApiSettings,
 * which re-reads settings and drops the bearer token when address or credentials changed. Requests
 * block on Task.Result. A 403 status or a body equal to CFGMISSING leads to Authorization, which
 * logs in and stores the token in the client's default headers; when that yields a token the
 * public call retries itself with the same arguments. Response JSON is read either from the value
 * of its first property or from a "data" array and deserialized into DTOs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sage.PL.Handel;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Unity;

namespace Sage.PL.SODImport.Services
{
    public class SODApiService : ISODApiService
    {
        /// <summary>
        /// getBaseAddress fills the placeholders; the trailing slash lets endpoint paths be
        /// appended directly.
        /// </summary>
        private const string SOD_API_BASE_ADDRESS = "https://{tenant_id}.{domain}/api.php/REST/";
        /// <summary>
        /// GetDocumentLink fills this; {tenant_id} appears twice and both occurrences are replaced.
        /// </summary>
        private const string SOD_DOCUMENT_LINK = "https://{tenant_id}.{domain}/apps/edokumenty/engine/{tenant_id}?DOCUMENT={document_id}";
        /// <summary>
        /// Static, so the client and its default Accept and Authorization headers are shared by all
        /// instances of this class.
        /// </summary>
        private static HttpClient _httpClient;
        /// <summary>
        /// The last applied address and credentials; configureApiSettings compares fresh settings
        /// against them to detect a change.
        /// </summary>
        private string _baseAddress;
        private string _username;
        private string _password;
        /// <summary>
        /// Empty until Authorization succeeds, and cleared again whenever settings change.
        /// </summary>
        private string _apiToken;
        ISettingsService settingsService;

        public SODApiService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
            configureApiSettings();
        }

        private void configureApiSettings()
        {
            Model.Settings settings = settingsService.ReadSettings();

            var baseAddress = getBaseAddress(settings.UrlDomain, settings.TenantID);
            var username = settings.ApiUsername;
            var password = settings.ApiPassword;

            // On the first call _baseAddress is still null while getBaseAddress never returns
            // null, so this branch always runs once. It resets the token and writes an empty
            // bearer value, so requests carry no token from before the change.
            if (baseAddress != _baseAddress || username != _username || password != _password)
            {
                _apiToken = string.Empty;
                _baseAddress = baseAddress;
                _username = username;
                _password = password;
                // The client is created once; later instances and setting changes reuse it.
                if (_httpClient == null)
                    _httpClient = new HttpClient();
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _apiToken);
            }
        }

        /// <summary>
        /// Each placeholder is removed together with its dot when its value is empty. With tenant T
        /// and domain D the host becomes T.D; with an empty tenant "{tenant_id}." is dropped and
        /// the host is just D.
        /// </summary>
        private string getBaseAddress(string domain, string tenantID)
        {
            return SOD_API_BASE_ADDRESS
                .Replace(".{domain}", !string.IsNullOrEmpty(domain) ? "." + domain : "")
                .Replace("{tenant_id}.", !string.IsNullOrEmpty(tenantID) ? tenantID + "." : "");
        }

        /// <summary>
        /// Returns true only when the login response yields a non-empty token. A non-success status
        /// throws from EnsureSuccessStatusCode, and the token is left empty.
        /// </summary>
        private bool Authorization()
        {
            // Settings are re-read so the login uses the current address and credentials.
            configureApiSettings();

            //Get response from server
            _apiToken = string.Empty;

            try
            {
                //Prepare content
                var authData = new
                {
                    username = _username,
                    password = _password
                };
                var response = _httpClient.PostAsync(_baseAddress + "custom/login", new StringContent(JsonConvert.SerializeObject(authData), Encoding.UTF8, "application/json")).Result
                                                                .EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                // A CFGMISSING body becomes an HttpRequestException with message "403". When
                // Authorization runs from a public method's handler, this exception leaves that
                // handler in place of the original one.
                if (response.Result == CFGMISSING)
                {
                    throw new HttpRequestException("403");
                }

                JObject loginAnswer = JsonConvert.DeserializeObject(response.Result) as JObject;
                // The token is taken as the value of the first property of the response object,
                // e.g. {"x":"abc"} gives abc.
                _apiToken = loginAnswer.First.First.ToString();
                // Accept is limited to JSON and the new bearer token is set; both then apply to
                // every later request on the shared client.
                _httpClient.DefaultRequestHeaders.Accept.Clear();
                _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _apiToken);
            }
            catch (HttpRequestException)
            {
                throw;
            }
            return !string.IsNullOrEmpty(_apiToken);
        }

        /// <summary>
        /// Every call compares the response body to this text, and a match is handled like a 403:
        /// log in, then retry.
        /// </summary>
        private const string CFGMISSING = "config file missing!";

        /// <summary>
        /// Returns invoices not yet exported. When states is null or empty, only the exported
        /// filter is sent; otherwise the states are joined with commas into one state parameter.
        /// </summary>
        public IEnumerable<SODVatNoteShortDTO> GetPurchaseInvoiceList(IEnumerable<string> states = null)
        {
            configureApiSettings();

            List<SODVatNoteShortDTO> invoiceList = new List<SODVatNoteShortDTO>();

            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;

            {
                NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);
                {
                    //Prepare content
                    queryString["exported"] = "false";
                    if (states != null && states.Any()) queryString["state"] = string.Join(",", states);
                }
                string queryStr = queryString.ToString();

                try
                {
                    //Get data from server
                    var url = _baseAddress + "custom/documents/invoices/all/data?" + queryStr;
                    httpResponseMessage = _httpClient.GetAsync(url);
                    // EnsureSuccessStatusCode throws HttpRequestException for a 403 too, so the
                    // handler below can still read the status from httpResponseMessage.
                    json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                    if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                    string validJson = json.Result;
                    {
                        //Fix

                        var fixes = new List<string> { "exchange_rate", "corrected_document" };

                        // An empty array in these fields is turned into null before parsing, e.g.
                        // "exchange_rate":[] becomes "exchange_rate":null. Only that exact
                        // spelling, with no whitespace, is matched.
                        validJson = clearEmptyArrays(validJson, fixes);
                    }

                    //Parse to class
                    var jsonObject = JsonConvert.DeserializeObject(validJson) as JObject;

                    // Each item of "data" is parsed on its own; an item that fails to parse is
                    // skipped silently, so the list can be shorter than the response.
                    foreach (var item in jsonObject["data"])
                    {
                        try
                        {
                            invoiceList.Add(JsonConvert.DeserializeObject<SODVatNoteShortDTO>(item.ToString()));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (HttpRequestException)
                {
                    //any
                    if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                    {
                        //retry
                        if (Authorization()) return GetPurchaseInvoiceList(states);
                    }
                    // Reached when the status was not 403 and the body was not CFGMISSING, or when
                    // login produced no token. The original exception is rethrown with its stack
                    // trace.
                    throw;
                }
            }
            return invoiceList;
        }

        /// <summary>
        /// Sends a bodiless PATCH to the document's status endpoint. Returns true once a success
        /// status and a non-CFGMISSING body arrive; failures surface as exceptions rather than
        /// false.
        /// </summary>
        public bool UpdateDocumentStatus(int docId)
        {
            configureApiSettings();

            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;

            //Get response from server
            bool response = false;
            try
            {
                var url = $"{_baseAddress}custom/documents/invoices/{docId}/status";
                var request = new HttpRequestMessage(new HttpMethod("PATCH"), url);

                httpResponseMessage = _httpClient.SendAsync(request);
                // The body is parsed only as a check that it is JSON; nothing is read from it.
                json = httpResponseMessage.Result
                                            .EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                JObject info = JsonConvert.DeserializeObject(json.Result) as JObject;
                response = true;
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return UpdateDocumentStatus(docId);
                }
                throw;
            }
            return response;
        }

        /// <summary>
        /// Sends the accounting symbol as {"symbol": docNumber} in a PATCH; a null number is sent
        /// as an empty string.
        /// </summary>
        public bool SetDocumentNumber(int docId, string docNumber)
        {
            configureApiSettings();

            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;

            //Get response from server
            bool response = false;
            try
            {
                var url = $"{_baseAddress}custom/documents/invoices/{docId}/accountingSymbol";
                var request = new HttpRequestMessage(new HttpMethod("PATCH"), url)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(new { symbol = docNumber ?? "" }), Encoding.UTF8, "application/json")
                };
                httpResponseMessage = _httpClient.SendAsync(request);
                json = httpResponseMessage.Result
                                            .EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                JObject info = JsonConvert.DeserializeObject(json.Result) as JObject;
                response = true;
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return SetDocumentNumber(docId, docNumber);
                }
                throw;
            }
            return response;
        }

        /// <summary>
        /// The list is read from the value of the response's first property.
        /// </summary>
        public IEnumerable<SODDocumentStateDTO> GetDocumentStates()
        {
            configureApiSettings();

            List<SODDocumentStateDTO> invoiceStatesList = new List<SODDocumentStateDTO>();
            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;
            try
            {
                //Get data from server
                httpResponseMessage = _httpClient.GetAsync(_baseAddress + "custom/documents/invoices/states");
                json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                //Parse to class
                var jsonObject = JsonConvert.DeserializeObject(json.Result) as JObject;

                invoiceStatesList = JsonConvert.DeserializeObject<List<SODDocumentStateDTO>>(jsonObject.First.First.ToString());
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return GetDocumentStates();
                }
                throw;
            }
            return invoiceStatesList;
        }

        /// <summary>
        /// Uses the v2 details endpoint and the same empty-array replacement as the invoice list.
        /// Parse and other non-HTTP errors are wrapped in an Exception whose message carries the
        /// document id and the inner exception text.
        /// </summary>
        public SODVatNoteDetailDTO GetInvoiceDetails(int id)
        {
            configureApiSettings();
            SODVatNoteDetailDTO sodDoc = null;
            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;
            try
            {
                //Get data from server
                httpResponseMessage = _httpClient.GetAsync(_baseAddress + $"custom/v2/documents/invoices/{ id }");
                json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                string validJson = json.Result;
                {
                    //Fix

                    var fixes = new List<string> { "exchange_rate", "corrected_document" };

                    validJson = clearEmptyArrays(validJson, fixes);
                }

                //Parse to class
                var jsonObject = JsonConvert.DeserializeObject(validJson) as JObject;
                sodDoc = JsonConvert.DeserializeObject<SODVatNoteDetailDTO>(jsonObject.First.First.ToString());
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return GetInvoiceDetails(id);
                }
                throw;
            }
            catch (Exception ex)
            {
                // An HttpRequestException is handled by the first catch and is not wrapped here.
                // An exception thrown from the retry inside that handler is not wrapped either,
                // because sibling catch blocks do not catch each other's exceptions.
                throw new Exception($"Dok id: {id} {ex}", ex);
            }
            return sodDoc;
        }

        /// <summary>
        /// Plain text replacement over the whole body, so a field with the same name in any nested
        /// object is changed as well.
        /// </summary>
        private string clearEmptyArrays(string responseString, List<string> fieldsArrayToNull)
        {
            foreach (var field in fieldsArrayToNull)
            {
                responseString = responseString
                .Replace($"\"{field}\":[]", $"\"{field}\":null");
            }
            return responseString;
        }

        /// <summary>
        /// Returns the attachment parsed from the value of the response's first property, or from
        /// the retry after a successful login.
        /// </summary>
        public SODFileAttachmentDTO GetDocumentAttachment(int docId, int fileId)
        {
            configureApiSettings();

            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;
            try
            {
                //Get data from server
                httpResponseMessage = _httpClient.GetAsync($"{_baseAddress}custom/documents/invoices/{docId}/attachments/{fileId}");
                json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                //Parse to class
                var jsonObject = JsonConvert.DeserializeObject(json.Result) as JObject;
                return JsonConvert.DeserializeObject<SODFileAttachmentDTO>(jsonObject.First.First.ToString());
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return GetDocumentAttachment(docId, fileId);
                }
                throw;
            }
        }

        /// <summary>
        /// Requests only the fields named by SODDocumentTypeDTO's public properties, found by
        /// reflection. Adding a property to the DTO therefore changes the query.
        /// </summary>
        public IEnumerable<SODDocumentTypeDTO> GetDocumentTypes()
        {
            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;

            try
            {
                configureApiSettings();
                NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);
                {
                    // Prepare content
                    queryString["_fields"] = string.Join(",", typeof(SODDocumentTypeDTO).GetProperties().Select(x => x.Name));
                }

                //Get data from server
                httpResponseMessage = _httpClient.GetAsync($"{_baseAddress}v1/dictionaries/typesOfAccountantsDocument?{queryString}");
                json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                //Parse to class
                var jsonObject = JsonConvert.DeserializeObject(json.Result) as JObject;
                // The filter keeps types whose type_of_document.dctptp equals "VatNoteInc",
                // ignoring case; entries without type_of_document are dropped. Where is deferred,
                // so this filter runs when the caller enumerates the result, outside this method's
                // exception handler.
                return JsonConvert.DeserializeObject<List<SODDocumentTypeDTO>>
                    (jsonObject.First.First.ToString())
                    .Where(x => x.type_of_document != null && x.type_of_document.dctptp.Equals("VatNoteInc", StringComparison.CurrentCultureIgnoreCase));
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return GetDocumentTypes();
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the accounting units parsed from the value of the response's first property,
        /// with the same login-and-retry handling as the other calls.
        /// </summary>
        public IEnumerable<SODOrganizationUnitDTO> GetAccountingUnits()
        {
            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;

            try
            {
                configureApiSettings();
                //Get data from server
                httpResponseMessage = _httpClient.GetAsync(_baseAddress + "custom/accounting_units");
                json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                //Parse to class
                var jsonObject = JsonConvert.DeserializeObject(json.Result) as JObject;
                return JsonConvert.DeserializeObject<List<SODOrganizationUnitDTO>>(jsonObject.First.First.ToString());
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return GetAccountingUnits();
                }
                throw;
            }
        }

        /// <summary>
        /// Uses the arguments, not the settings, and does not drop empty values as getBaseAddress
        /// does. With tenant T, domain D and id 5, the host is T.D, T is also the last path
        /// segment, and the query ends DOCUMENT=5.
        /// </summary>
        public string GetDocumentLink(string domain, string tenantId, int docId)
        {
            return SOD_DOCUMENT_LINK
                .Replace("{domain}", domain)
                .Replace("{tenant_id}", tenantId)
                .Replace("{document_id}", docId.ToString());
        }

        /// <summary>
        /// Returns the VAT rates from the "data" array; items that fail to parse are skipped
        /// silently.
        /// </summary>
        public IEnumerable<SODVatRateDTO> GetVatRates()
        {
            configureApiSettings();

            List<SODVatRateDTO> rateList = new List<SODVatRateDTO>();

            Task<HttpResponseMessage> httpResponseMessage = null;
            Task<string> json = null;
            try
            {
                var url = _baseAddress + "v1/dictionaries/vatRates";
                httpResponseMessage = _httpClient.GetAsync(url);
                json = httpResponseMessage.Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync();

                if (json.Result == CFGMISSING) { throw new HttpRequestException(); }

                //Parse to class
                var jsonObject = JsonConvert.DeserializeObject(json.Result) as JObject;

                foreach (var item in jsonObject["data"])
                {
                    try
                    {
                        rateList.Add(JsonConvert.DeserializeObject<SODVatRateDTO>(item.ToString()));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (HttpRequestException)
            {
                //any
                if (httpResponseMessage?.Result.StatusCode == HttpStatusCode.Forbidden || json?.Result == CFGMISSING)
                {
                    //retry
                    if (Authorization()) return GetVatRates();
                }
                throw;
            }

            return rateList;
        }
    }

}
