using System;

namespace Sage.PL.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>A bank account of a taxpayer from the registry, with its white-list answer and the day it holds for.</summary>
    public class TaxPayerAccountDTO
    {
        public string AccountNo { get; set; }

        public bool Active { get; set; }

        public bool? WhiteList { get; set; }

        public DateTime? WhiteListDate { get; set; }
    }
}
