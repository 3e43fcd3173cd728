/*
 * The handler of FContractors.ContractorChanged; the raiser discards the result it returns.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contractors
{
    public delegate IResult ContractorChangedEventHandler(object sender, ContractorChangedEventArgs args);
}
