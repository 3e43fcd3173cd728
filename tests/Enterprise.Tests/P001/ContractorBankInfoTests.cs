/*
 * Checks how the contractors repository merges an edited contractor's bank accounts and addresses
 * into a stored contractor. A nested subclass exposes the protected preparation steps, and a
 * helper builds a stored contractor with one main account. Each test runs one step and then
 * inspects the stored object.
 */
using System;
using System.Collections.Generic;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.BankingInfos;
using Lorvomex.Common.Subjects.Contractors;
using Sage.PL.App;
using Sage.PL.Forte.Subjects.DAL.Repositories;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Xunit;

namespace Enterprise.Tests.P001
{
    public class ContractorBankInfoTests
    {
        /// <summary>
        /// Subclassed only to reach the repository's protected preparation methods.
        /// </summary>
        private class Repository : ContractorsRepository
        {
            public Repository() : base(new ApplicationInfo()) { }

            public void Prepare(Contractor contractor, IContractor stored, bool onlyWhiteList) =>
                PrepareContractorBankInfo(contractor, stored, onlyWhiteList);

            public void PrepareAddressesOf(Contractor contractor, IContractor stored) => PrepareAddresses(contractor, stored);
        }

        /// <summary>
        /// One stored account, also set as the main account, is handed out so tests can check that
        /// the same object survives the merge.
        /// </summary>
        private static IContractor Stored(out CAccount account)
        {
            account = new CAccount(new CIdentifier(5, Guid.NewGuid()), "Firmowy", "Bank", "12-3456", "", false, "", false, false, null);
            var bankingInfo = new CBankingInfo("ContractorBankingInfo_A", new IAccount[] { account });
            bankingInfo.MainAccount = account;
            return new CContractor { BankingInfo = bankingInfo };
        }

        [Fact]
        public void WhiteListCheck_ChangesOnlyTheWhiteListOfTheStoredAccount()
        {
            var stored = Stored(out var account);
            var checkedAt = new DateTime(2024, 3, 1);
            var contractor = new Contractor
            {
                Name = "A",
                BankAccounts = new List<BankAccount> { new BankAccount { Id = 0, AccountNo = "123456", AccountName = "Inny", IsDefault = true, WhiteList = true, WhiteListDate = checkedAt } }
            };

            // 123456 differs from the stored 12-3456 only by the dash, yet the stored account must
            // be matched. In white-list mode only its white-list flag and date are taken over.
            new Repository().Prepare(contractor, stored, true);

            var saved = Assert.Single(stored.BankingInfo.Accounts);
            Assert.Same(account, saved);
            Assert.Equal("Firmowy", saved.AccountName);
            Assert.False(saved.Active);
            Assert.True(saved.WhiteList);
            Assert.Equal(checkedAt, saved.WhiteListDate);
            Assert.Same(account, stored.BankingInfo.MainAccount);
        }

        [Fact]
        public void NewAccount_IsAddedActiveAndElectronic_AndAbsentOnesDropped()
        {
            var stored = Stored(out _);
            var contractor = new Contractor { Name = "A", BankAccounts = new List<BankAccount> { new BankAccount { AccountNo = "999", IsActive = false } } };

            // In a full merge the stored account that is absent from the incoming list is dropped.
            // The new one gets id 0 and is active and electronic despite IsActive false. Not being
            // default, it leaves no main account.
            new Repository().Prepare(contractor, stored, false);

            var saved = Assert.Single(stored.BankingInfo.Accounts);
            Assert.Equal("999", saved.AccountNo);
            Assert.Equal(0, saved.Id.IntId);
            Assert.True(saved.Active && saved.Electronic);
            Assert.Null(stored.BankingInfo.MainAccount);
        }

        [Fact]
        public void SaveWithoutAddresses_LeavesTheStoredContactAsItIs()
        {
            var stored = new CContractor();

            // Without addresses, no contact is created on the stored contractor.
            new Repository().PrepareAddressesOf(new Contractor { Name = "A" }, stored);

            Assert.Null(stored.Contact);
        }
    }
}
