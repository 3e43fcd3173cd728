using System;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>Reads and writes values of operation data (XML) by XPath.</summary>
    public interface IDataToValuesService
    {
        object GetValueByXPath(object data, string xPath, Type type = null);

        void SetValueByXPath(object data, string xPath, object value);

        int GetNumberOfChildren(object data, string xPath);
    }
}
