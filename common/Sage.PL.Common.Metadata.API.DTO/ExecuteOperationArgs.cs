using System.Collections.Generic;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// One request to a data operations service: the operation name, the data path it targets,
    /// the data (usually an XDocument) and named parameters.
    /// </summary>
    public class ExecuteOperationArgs
    {
        public ExecuteOperationArgs(string dataXPath, string operationName, object data, Dictionary<string, object> operationParams = null)
        {
            DataXPath = dataXPath;
            OperationName = operationName;
            Data = data;
            OperationParams = new OperationParameters(operationParams);
        }

        public string DataXPath { get; set; }

        public string OperationName { get; set; }

        public object Data { get; set; }

        public OperationParameters OperationParams { get; private set; }

        /// <summary>Adds or replaces a parameter.</summary>
        public void AddParam(string name, object value)
        {
            OperationParams[name] = value;
        }

        /// <summary>
        /// Returns the parameter as T, or the default value when it is missing or of another type.
        /// </summary>
        public T GetParam<T>(string name, T defaultValue = default(T))
        {
            return OperationParams[name] is T value ? value : defaultValue;
        }
    }
}
