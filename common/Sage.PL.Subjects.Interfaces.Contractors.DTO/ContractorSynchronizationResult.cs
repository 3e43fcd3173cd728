using System;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// The answer of a registry call: its data, or an error code and message; ValidAt is the day
    /// the registry's answer holds for.
    /// </summary>
    public class ContractorSynchronizationResult<T>
    {
        public T ResultData { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public DateTime? ValidAt { get; set; }

        public bool IsError => !string.IsNullOrEmpty(ErrorCode) || !string.IsNullOrEmpty(ErrorMessage);
    }
}
