using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// Dictionary elements in the company database (SSCommon.STElements, their extended attributes
    /// in SSCommon.STElementAttributes).
    /// </summary>
    public static class FElements
    {
        /// <summary>
        /// Raised before an element is stored; a handler may cancel the change.
        /// </summary>
        public static event EventHandler<CancelElementChangingEventArgs> ElementChanging;

        /// <summary>
        /// Raised after an element was stored by this session (no remote notification).
        /// </summary>
        public static event ElementChangedEventHandler ElementChanged;

        private const string Select = "SELECT Id, Guid, KindGuid, Title, Shortcut, Active FROM SSCommon.STElements e ";

        private static CElement Map(IDataRecord r) => new CElement
        {
            Id = new CIdentifier(r.Get<int>("Id"), r.Get<Guid>("Guid")),
            ElementKind = new CIdentifier(r.Get<Guid>("KindGuid")),
            Title = r.Get<string>("Title"),
            Shortcut = r.Get<string>("Shortcut"),
            Active = r.Get<bool>("Active")
        };

        private static void LoadAttributes(CElement element)
        {
            element.ExtendedAttributes = SqlAccess.Query<IExAttribute>(
                "SELECT Name, Value FROM SSCommon.STElementAttributes WHERE ElementGuid = @guid",
                r => new CExAttribute(r.Get<string>("Name"), r.Get<string>("Value")),
                new SqlParameter("@guid", element.Id.GuidId)).ToArray();
        }

        /// <summary>
        /// The element with this id (or guid, when the id is 0) with its attributes; null when
        /// there is none.
        /// </summary>
        public static IResult GetElement(CIdentifier id, out IElement element)
        {
            element = null;
            try
            {
                var found = id.IntId != 0
                    ? SqlAccess.Query(Select + "WHERE e.Id = @id", Map, new SqlParameter("@id", id.IntId))
                    : SqlAccess.Query(Select + "WHERE e.Guid = @guid", Map, new SqlParameter("@guid", id.GuidId));
                var first = found.FirstOrDefault();
                if (first != null)
                    LoadAttributes(first);
                element = first;
                return CResult.Ok("GetElement");
            }
            catch (Exception ex)
            {
                return CResult.Fail("GetElement", ex.Message);
            }
        }

        /// <summary>
        /// The elements of the dictionary <paramref name="kind"/>, ordered by title; with
        /// <paramref name="withAttributes"/> their extended attributes are read too.
        /// </summary>
        public static IResult GetElements(CIdentifier kind, bool withAttributes, out DREnumerable<CElement> elements)
        {
            elements = new DREnumerable<CElement>(new CElement[0]);
            try
            {
                var found = SqlAccess.Query(Select + "WHERE e.KindGuid = @kind ORDER BY e.Title", Map,
                    new SqlParameter("@kind", kind.GuidId));
                if (withAttributes)
                    found.ForEach(LoadAttributes);
                elements = new DREnumerable<CElement>(found);
                return CResult.Ok("GetElements");
            }
            catch (Exception ex)
            {
                return CResult.Fail("GetElements", ex.Message);
            }
        }

        public static IResult GetElementGuidFromId(int id, out Guid guid)
        {
            guid = Guid.Empty;
            try
            {
                var value = SqlAccess.Scalar("SELECT Guid FROM SSCommon.STElements WHERE Id = @id", new SqlParameter("@id", id));
                if (value == null)
                    return CResult.Fail("GetElementGuidFromId", "Nie znaleziono elementu o identyfikatorze " + id + ".");
                guid = (Guid)value;
                return CResult.Ok("GetElementGuidFromId");
            }
            catch (Exception ex)
            {
                return CResult.Fail("GetElementGuidFromId", ex.Message);
            }
        }

        /// <summary>
        /// Inserts or updates the element and replaces its extended attributes; a new element
        /// gets its id back. Raises <see cref="ElementChanging"/> first (a cancel stops the save)
        /// and <see cref="ElementChanged"/> after.
        /// </summary>
        internal static void SaveElement(IElement element)
        {
            var changeType = element.Id != null && element.Id.IntId > 0 ? DataChangeType.DCT_Mod : DataChangeType.DCT_Add;
            var changing = new CancelElementChangingEventArgs(element, changeType);
            ElementChanging?.Invoke(null, changing);
            if (changing.Cancel)
                throw new InvalidOperationException(changing.CancelReason);
            element.Id = SqlAccess.Save("SSCommon.STElements", element.Id, new Dictionary<string, object>
            {
                ["KindGuid"] = element.ElementKind.GuidId,
                ["Title"] = element.Title,
                ["Shortcut"] = element.Shortcut,
                ["Active"] = element.Active
            });
            SqlAccess.Scalar("DELETE FROM SSCommon.STElementAttributes WHERE ElementGuid = @guid",
                new SqlParameter("@guid", element.Id.GuidId));
            foreach (var attribute in element.ExtendedAttributes ?? new IExAttribute[0])
                SqlAccess.Scalar("INSERT INTO SSCommon.STElementAttributes (ElementGuid, Name, Value) VALUES (@guid, @name, @value)",
                    new SqlParameter("@guid", element.Id.GuidId),
                    new SqlParameter("@name", attribute.Name),
                    new SqlParameter("@value", attribute.Value?.ToString()));
            ElementChanged?.Invoke(null, new ElementChangedEventArgs(element, changeType));
        }
    }
}
