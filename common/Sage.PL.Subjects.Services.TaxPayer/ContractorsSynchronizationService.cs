/*
 * Queries public registries over HTTP and turns their JSON answers into result objects. Every
 * request goes through Call, which does a blocking GET on one shared client, maps HTTP failures
 * and exceptions to error codes, and stamps successful results with the day the registry reports.
 * The taxpayer-list lookup feeds ToTaxPayerData, which splits addresses with a pattern and maps
 * status words. The VAT status and account checks reuse the list endpoints, while the GUS lookup
 * sends no request.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Services;
using Sage.PL.Subjects.Interfaces.TaxPayer;
using Sage.PL.Subjects.Interfaces.TaxPayer.DTO;
using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;

namespace Sage.PL.Subjects.Services.TaxPayer
{
    /// <summary>
    /// Reads contractor data from the public registries over their REST interfaces: the KAS
    /// taxpayer list (setting "WhiteListApiUrl") and the EU VIES check (setting "ViesApiUrl").
    /// The GUS registry needs a user key the program does not hold, so it answers with an error.
    /// </summary>
    public class ContractorsSynchronizationService : IContractorsSynchronizationService
    {
        /// <summary>
        /// Shared by every call so connections are reused; a request running past 30 seconds throws
        /// and Call reports it as a connection error.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>A white-list address: "ul. Długa 5/3, 00-950 Warszawa" (street, house/apartment, postal code and place).</summary>
        private static readonly Regex AddressPattern = new Regex(
            @"^\s*(?<street>.+?)\s+(?<house>\d[^\s/,]*)(?:\s*(?:/|\s(?:lok|m)\.)\s*(?<apartment>[^\s,]+))?\s*,\s*(?<code>\d{2}-\d{3})\s+(?<city>.+?)\s*$",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Read from configuration on each access, with the public endpoint as fallback; trimming
        /// the trailing slash keeps the appended "/api/..." path from doubling it.
        /// </summary>
        private static string WhiteListApiUrl => (ConfigurationManager.AppSettings["WhiteListApiUrl"] ?? "https://wl-api.mf.gov.pl").TrimEnd('/');

        private static string ViesApiUrl => (ConfigurationManager.AppSettings["ViesApiUrl"] ?? "https://ec.europa.eu/taxation_customs/vies/rest-api").TrimEnd('/');

        public ContractorSynchronizationResult<TaxPayerDataDTO> GetContractorDataFromGUS(TaxPayerId taxPayerId)
        {
            return new ContractorSynchronizationResult<TaxPayerDataDTO>
            {
                ErrorCode = "GUS",
                ErrorMessage = "Brak klucza dostępu do usługi GUS."
            };
        }

        public ContractorSynchronizationResult<TaxPayerDataDTO> GetContractorDataFromTaxPayerRegistry(TaxPayerId taxPayerId, DateTime date)
        {
            var kind = taxPayerId.Type == TaxPayerIdType.NIP ? "nip" : "regon";
            // The id value goes through Digits, so separators and a two-letter country prefix are
            // dropped, and the date is sent as year-month-day.
            return Call(WhiteListApiUrl + $"/api/search/{kind}/{Uri.EscapeDataString(Digits(taxPayerId.Value))}?date={date:yyyy-MM-dd}", json =>
            {
                var subject = json["result"]?["subject"];
                // A missing or JSON-null subject means the list does not hold the number: the call
                // succeeds with null ResultData instead of an error.
                return subject == null || subject.Type == JTokenType.Null ? null : ToTaxPayerData(subject, date);
            });
        }

        public ContractorSynchronizationResult<TaxPayerStatus> GetContractorStatusVatFromVatRegistry(string nip)
        {
            var data = GetContractorDataFromTaxPayerRegistry(new TaxPayerId(TaxPayerIdType.NIP, nip), DateTime.Today);
            // No answer from the registry gives no result; a NIP the list does not hold is an
            // unregistered taxpayer.
            return data.IsError ? null : new ContractorSynchronizationResult<TaxPayerStatus>
            {
                ResultData = data.ResultData?.StatusVat ?? TaxPayerStatus.Unregistered,
                ValidAt = data.ValidAt
            };
        }

        public ContractorSynchronizationResult<ViesInfoDTO> GetContractorStatusViesFromVatRegistry(string nip)
        {
            // Spaces and dashes are removed, then a two-letter prefix picks the member state: "DE
            // 123-456" gives DE and "123456", "pl123" gives PL and "123", and "1234" defaults to
            // PL and is sent whole.
            var text = (nip ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
            var country = text.Length > 2 && char.IsLetter(text[0]) && char.IsLetter(text[1]) ? text.Substring(0, 2).ToUpperInvariant() : "PL";
            var number = country == "PL" && !text.StartsWith("PL", StringComparison.OrdinalIgnoreCase) ? text : text.Substring(2);
            // Blank parts and the literal "---" are dropped before name and address are joined on
            // separate lines; a missing isValid counts as not valid.
            return Call(ViesApiUrl + $"/ms/{country}/vat/{Uri.EscapeDataString(number)}", json => new ViesInfoDTO
            {
                Valid = (bool?)json["isValid"] ?? false,
                RegisteredData = string.Join(Environment.NewLine, new[] { (string)json["name"], (string)json["address"] }
                    .Where(s => !string.IsNullOrWhiteSpace(s) && s != "---"))
            });
        }

        /// <summary>Whether the account is on the KAS taxpayer list for the NIP today, and the request's id.</summary>
        public ContractorSynchronizationResult<bool> CheckBankAccount(string nip, string accountNo, out string requestId)
        {
            // A lambda cannot assign an out parameter, so the id goes through this local; it stays
            // null when the call fails before the body is read.
            string id = null;
            var result = Call(WhiteListApiUrl + $"/api/check/nip/{Uri.EscapeDataString(Digits(nip))}/bank-account/{Uri.EscapeDataString(Digits(accountNo))}?date={DateTime.Today:yyyy-MM-dd}",
                json =>
                {
                    id = (string)json["result"]?["requestId"];
                    // Only "TAK" in any letter case counts as assigned; any other value or a
                    // missing field gives false.
                    return string.Equals((string)json["result"]?["accountAssigned"], "TAK", StringComparison.OrdinalIgnoreCase);
                });
            requestId = id;
            return result;
        }

        private static ContractorSynchronizationResult<T> Call<T>(string url, Func<JObject, T> read)
        {
            var result = new ContractorSynchronizationResult<T>();
            try
            {
                var response = Client.GetAsync(url).GetAwaiter().GetResult();
                var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                // An empty body becomes an empty object so the error branch can still look up code
                // and message; a body that is not JSON throws and ends as a connection error.
                var json = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                if (!response.IsSuccessStatusCode)
                {
                    // Prefers the JSON code, else the numeric status, so a bare 404 gives "404";
                    // the message falls back from message to errorCode to the reason phrase.
                    result.ErrorCode = (string)json["code"] ?? ((int)response.StatusCode).ToString(CultureInfo.InvariantCulture);
                    result.ErrorMessage = (string)json["message"] ?? (string)json["errorCode"] ?? response.ReasonPhrase;
                    return result;
                }
                result.ResultData = read(json);
                // ValidAt is the date part of result.requestDateTime when it parses as
                // day-month-year with time; otherwise it is today.
                var requestTime = (string)json["result"]?["requestDateTime"];
                result.ValidAt = DateTime.TryParseExact(requestTime, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var at)
                    ? at.Date
                    : DateTime.Today;
            }
            catch (Exception ex)
            {
                // Network failures, timeouts, JSON parse errors and exceptions from the read
                // delegate all end here under the one CONNECTION code, with the innermost message.
                result.ErrorCode = "CONNECTION";
                result.ErrorMessage = ex.GetBaseException().Message;
            }
            return result;
        }

        internal static TaxPayerDataDTO ToTaxPayerData(JToken subject, DateTime date)
        {
            // Working address first, then residence; blank ones are dropped and identical text is
            // kept once.
            var addresses = new[] { (string)subject["workingAddress"], (string)subject["residenceAddress"] }
                .Where(a => !string.IsNullOrWhiteSpace(a))
                .Distinct()
                .Select(ToAddress)
                .ToList();
            return new TaxPayerDataDTO
            {
                Name = (string)subject["name"],
                NIP = (string)subject["nip"],
                REGON = (string)subject["regon"],
                PESEL = (string)subject["pesel"],
                StatusVat = ToStatus((string)subject["statusVat"]),
                Addresses = addresses,
                HasVirtualAccounts = (bool?)subject["hasVirtualAccounts"] ?? false,
                Accounts = (subject["accountNumbers"] as JArray ?? new JArray())
                    .Select(a => new TaxPayerAccountDTO { AccountNo = (string)a, Active = true, WhiteList = true, WhiteListDate = date.Date })
                    .ToList()
            };
        }

        /// <summary>
        /// The address split into the contractor's address fields; text of another form stays
        /// unmatched, as free text only.
        /// </summary>
        private static TaxPayerAddressDTO ToAddress(string text)
        {
            // When the pattern fails, no group succeeds, so all split fields are null and only the
            // free text remains.
            var match = AddressPattern.Match(text);
            string Part(string name) => match.Groups[name].Success ? match.Groups[name].Value : null;
            return new TaxPayerAddressDTO
            {
                Address = text,
                IsAddressMatched = match.Success,
                Street = Part("street"),
                HouseNumber = Part("house"),
                ApartmentNumber = Part("apartment"),
                PostalCode = Part("code"),
                City = Part("city")
            };
        }

        private static TaxPayerStatus ToStatus(string status)
        {
            // Lower-casing makes "Czynny" map to Active; null, empty or any other word gives
            // Unregistered.
            switch ((status ?? string.Empty).ToLowerInvariant())
            {
                case "czynny": return TaxPayerStatus.Active;
                case "zwolniony": return TaxPayerStatus.Exempted;
                default: return TaxPayerStatus.Unregistered;
            }
        }

        private static string Digits(string value)
        {
            // Keeps letters and digits and drops a leading two-letter prefix when more follows:
            // "PL 12-34" gives "1234", while "AB" stays "AB".
            var text = new string((value ?? string.Empty).Where(char.IsLetterOrDigit).ToArray());
            return text.Length > 2 && char.IsLetter(text[0]) && char.IsLetter(text[1]) ? text.Substring(2) : text;
        }
    }
}
