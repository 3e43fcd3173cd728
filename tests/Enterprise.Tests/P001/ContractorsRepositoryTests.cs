/*
 * Exercises the contractor repository's pure helpers and its change forwarding. The NIP layout,
 * NIP and REGON check digit and account-number cleanup tests call the helpers directly; the
 * non-public NIP spelling generator is reached through reflection. Change notifications are raised
 * on the static FContractors source and read back from the repository's ContractorDataChanged
 * event, which maps the change type and decides whether the change came from this session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Contractors;
using Sage.PL.App;
using Sage.PL.Forte.Subjects.DAL.Repositories;
using Sage.PL.Subjects.Interfaces.Contractors.Enum;
using Xunit;
using SubjectsArgs = Sage.PL.Subjects.Interfaces.Contractors.DTO.ContractorChangedEventArgs;

namespace Enterprise.Tests.P001
{
    public class ContractorsRepositoryTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own repository
        /// and handlers subscribed in one test never reach another.
        /// </summary>
        private readonly ContractorsRepository repository = new ContractorsRepository(new ApplicationInfo());

        /// <summary>The NIP spellings GetContractor(nip, ignoreFormat: true) looks for.</summary>
        private IList<string> Spellings(string nip) =>
            (IList<string>)typeof(ContractorsRepository)
                .GetMethod("GetAllFormatedNip", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(repository, new object[] { nip });

        [Theory]
        [InlineData("1234563218")]
        [InlineData("123-456-32-18")]
        [InlineData("12 34 563 218")]
        public void NipSpellings_CoverEveryLayoutOfTheSameNumber(string nip)
        {
            // A ten-digit number yields seven spellings: the bare digits plus the 3-3-2-2, 3-2-2-3
            // and 2-2-3-3 groupings, each with dashes and with spaces. Input in any of those
            // layouts gives the same set, and order is ignored by sorting both sides.
            var expected = new[] { "1234563218", "123-456-32-18", "123 456 32 18", "123-45-63-218", "123 45 63 218",
                "12-34-563-218", "12 34 563 218" };
            Assert.Equal(expected.OrderBy(s => s), Spellings(nip).OrderBy(s => s));
        }

        [Fact]
        public void NipSpellings_OfOtherLengthOrNull_KeepOriginalAndCleaned()
        {
            // Input that is not ten digits after cleanup is searched only as given and with spaces
            // and dashes removed, in that order; a null NIP yields a list with one null entry
            // rather than an empty list.
            Assert.Equal(new[] { "PL 123-456-32-18", "PL1234563218" }, Spellings("PL 123-456-32-18"));
            Assert.Equal(new string[] { null }, Spellings(null));
        }

        /// <summary>
        /// 1234563218 satisfies the NIP check digit: weights 6,5,7,2,3,4,5,6,7 on the first nine
        /// digits sum to 118, and 118 mod 11 is 8, the last digit. Changing the last digit must
        /// fail. 1234567890 has remainder 10, which no single check digit can equal. Nine digits, a
        /// letter or null are rejected.
        /// </summary>
        [Theory]
        [InlineData("123-456-32-18", true)]
        [InlineData("1234563218", true)]
        [InlineData("1234563219", false)]
        [InlineData("1234567890", false)]
        [InlineData("123456321", false)]
        [InlineData("12345632A8", false)]
        [InlineData(null, false)]
        public void CheckNIP(string nip, bool valid) => Assert.Equal(valid, repository.CheckNIP(nip));

        /// <summary>
        /// Dashes are accepted in a REGON. For the nine-digit case, weights 8,9,2,3,4,5,6,7 sum to
        /// 192, and 192 mod 11 is 5. The fourteen-digit case extends the valid nine digits; its
        /// weights 2,4,8,5,0,9,7,3,6,1,2,4,8 sum to 260, and 260 mod 11 is 7. Ten digits is neither
        /// length and is rejected.
        /// </summary>
        [Theory]
        [InlineData("123456785", true)]
        [InlineData("123-456-785", true)]
        [InlineData("123456786", false)]
        [InlineData("12345678512347", true)]
        [InlineData("12345678512348", false)]
        [InlineData("1234567851", false)]
        public void CheckREGON(string regon, bool valid) => Assert.Equal(valid, repository.CheckREGON(regon));

        /// <summary>
        /// The only-digit form drops the country letters as well as spaces and dashes. An input
        /// with no digits at all, such as "PL", comes back unchanged, and null stays null.
        /// </summary>
        [Theory]
        [InlineData("PL61 1090 1014 0000 0712 1981 2874", "61109010140000071219812874")]
        [InlineData("61-1090-1014-0000-0712-1981-2874", "61109010140000071219812874")]
        [InlineData("PL", "PL")]
        [InlineData(null, null)]
        public void GetUndecoratedOnlyDigitAccountNo(string accountNo, string expected) =>
            Assert.Equal(expected, repository.GetUndecoratedOnlyDigitAccountNo(accountNo));

        [Fact]
        public void GetUndecorated_StripsSpacesAndDashes()
        {
            // Unlike the only-digit form, these keep letters and remove only spaces and dashes.
            Assert.Equal("PL61109010140000071219812874", repository.GetUndecoratedAccountNo("PL61 1090-1014 0000 0712 1981 2874"));
            Assert.Equal("1234563218", repository.GetUndecoratedText("123-456-32 18"));
        }

        /// <summary>
        /// Subscribes to the repository's event, raises a change through the static FContractors
        /// source and returns the forwarded arguments, or null if nothing arrived. Each call adds
        /// one more handler to the same repository.
        /// </summary>
        private SubjectsArgs Raise(DataChangeType type, RemoteNotification remote, params int[] ids)
        {
            SubjectsArgs received = null;
            repository.ContractorDataChanged += args => received = args;
            FContractors.OnContractorChanged(new ContractorChangedEventArgs(type,
                ids.Select(id => (IIdentifier)new CIdentifier(id)).ToList(), remote));
            return received;
        }

        /// <summary>
        /// DCT_Add, DCT_Mod, Remove and DCT_None map to Created, Updated, Deleted and None. A null
        /// remote notification counts as a local change.
        /// </summary>
        [Theory]
        [InlineData(DataChangeType.DCT_Add, SubjectChangeType.Created)]
        [InlineData(DataChangeType.DCT_Mod, SubjectChangeType.Updated)]
        [InlineData(DataChangeType.Remove, SubjectChangeType.Deleted)]
        [InlineData(DataChangeType.DCT_None, SubjectChangeType.None)]
        public void ContractorChanged_LocalChange_IsForwardedWithItsType(DataChangeType type, SubjectChangeType expected)
        {
            var args = Raise(type, null, 7);
            Assert.Equal(new[] { 7 }, args.ContractorsIds);
            Assert.Equal(expected, args.ChangeType);
            Assert.True(args.LocalChange);
        }

        [Fact]
        public void ContractorChanged_RemoteNotification_IsLocalOnlyFromThisSession()
        {
            // The opened session's RuntimeUID marks notifications from this process. A
            // notification carrying another random id is remote; one carrying the session's id is
            // local.
            var session = FCommonServer.OpenSession();
            Assert.False(Raise(DataChangeType.Updated, new RemoteNotification(Guid.NewGuid()), 3).LocalChange);
            Assert.True(Raise(DataChangeType.Updated, new RemoteNotification(session.RuntimeUID), 3).LocalChange);
        }

        [Fact]
        public void ContractorChanged_SeveralIds_AreAllForwarded()
        {
            // All ids are forwarded in their order, not collapsed to the first.
            Assert.Equal(new[] { 1, 2, 3 }, Raise(DataChangeType.Deleted, null, 1, 2, 3).ContractorsIds);
        }
    }
}
