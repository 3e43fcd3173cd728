using System;
using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// An operation a data operations service offers for one data path, with its tags (such as
    /// "BuildIn", "WithUI", "CRUD"). Two operations are equal when path and name are.
    /// </summary>
    public class DataOperation
    {
        public DataOperation(string dataXPath, string operationName, params string[] tags)
        {
            DataXPath = dataXPath;
            OperationName = operationName;
            Tags = (tags ?? new string[0])
                .SelectMany(t => (t ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                .ToList();
        }

        public string DataXPath { get; private set; }

        public string OperationName { get; private set; }

        public IList<string> Tags { get; private set; }

        public int DisplayOrder { get; set; }

        /// <summary>Order in which operations run; lower runs first.</summary>
        public int ExecutionPriority { get; set; }

        public override bool Equals(object obj)
        {
            return obj is DataOperation other && other.DataXPath == DataXPath && other.OperationName == OperationName;
        }

        public override int GetHashCode()
        {
            return ((DataXPath ?? string.Empty) + "|" + (OperationName ?? string.Empty)).GetHashCode();
        }
    }
}
