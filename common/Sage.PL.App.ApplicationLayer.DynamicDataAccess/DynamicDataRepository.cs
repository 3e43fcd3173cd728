/*
 * Reads the rows of a database view or table-valued function into objects of a class emitted at
 * run time. That class subclasses the configured base type and adds one property for each extra
 * column the base type lacks. Initialize sets the source, schema, parameters, columns and base
 * type. GetDataQueryable, and the object GetDynamicDb returns, both go through Read. Read builds
 * or reuses the class, runs the SQL and returns the loaded rows as an in-memory queryable. Emitted
 * classes live in one static module and one cache, shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.Common.SQL.DAL;

namespace Sage.PL.App.ApplicationLayer.DynamicDataAccess
{
    /// <summary>
    /// Reads a view or table-valued function of the company database into a data class built at
    /// run time: a subclass of the base type with a property for each extra column not in it.
    /// </summary>
    public class DynamicDataRepository : IDynamicDataRepository
    {
        private static readonly ModuleBuilder Module = AssemblyBuilder
            .DefineDynamicAssembly(new AssemblyName("DynamicDataClasses"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("DynamicDataClasses");

        /// <summary>
        /// Maps a key made of the base type and the added columns to the class emitted for it.
        /// Repeated reads with the same shape therefore reuse one type instead of emitting a new
        /// one.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> DataClasses = new ConcurrentDictionary<string, Type>();

        private string dataSourceName;
        private string dataSourceSchema = "HM";
        private ObjectParameter[] parameters;
        private ColumnDescriptionDTO[] extraColumns = new ColumnDescriptionDTO[0];
        private Type baseType = typeof(object);

        public string DataClassName { get; set; }

        public void Initialize(string dataSourceName, string dataSourceSchema, ObjectParameter[] parameters,
            ColumnDescriptionDTO[] extraColumns, Type baseType)
        {
            this.dataSourceName = dataSourceName;
            // Null arguments fall back to the same defaults the fields start with: schema "HM", no
            // extra columns, and object as the base type.
            this.dataSourceSchema = dataSourceSchema ?? "HM";
            this.parameters = parameters;
            this.extraColumns = extraColumns ?? new ColumnDescriptionDTO[0];
            this.baseType = baseType ?? typeof(object);
        }

        public IQueryable GetDataQueryable()
        {
            return Read(dataSourceName);
        }

        public IDynamicDbBase GetDynamicDb()
        {
            return new DynamicDb(this, DataClassName);
        }

        private IQueryable Read(string source)
        {
            var type = DataClass();
            // Example: source "Items" in schema "HM" with parameters a and b gives "SELECT * FROM
            // [HM].[Items](@a, @b)". With parameters null no list is appended, so a view is read.
            // An empty array gives "()".
            string sql = "SELECT * FROM [" + dataSourceSchema + "].[" + source + "]";
            object[] sqlParameters = new object[0];
            if (parameters != null)
            {
                sql += "(" + string.Join(", ", parameters.Select(p => "@" + p.Name)) + ")";
                // A null parameter value is sent as DBNull.Value, so the database receives a SQL
                // NULL.
                sqlParameters = parameters.Select(p => (object)new SqlParameter("@" + p.Name, p.Value ?? DBNull.Value)).ToArray();
            }
            // Rows are copied into a List of the emitted type while the context is open. The
            // returned queryable therefore runs in memory after the context is disposed. SqlQuery
            // fills each object's properties from the result columns of the same name.
            var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            using (var context = new BaseDbContext())
            {
                foreach (var row in context.Database.SqlQuery(type, sql, sqlParameters))
                    rows.Add(row);
            }
            return Queryable.AsQueryable(rows);
        }

        private Type DataClass()
        {
            // Columns the base type already has as properties are dropped, so only missing ones
            // are emitted and the base type's own properties are not redefined.
            var columns = extraColumns.Where(c => baseType.GetProperty(c.FieldName) == null).ToList();
            // Example: base type "App.Row" with an extra decimal column Price gives the key
            // "App.Row|Price:System.Decimal". With no extra columns the key is "App.Row|".
            string key = baseType.FullName + "|" + string.Join("|", columns.Select(c => c.FieldName + ":" + ColumnType(c).FullName));
            return DataClasses.GetOrAdd(key, k =>
            {
                lock (Module)
                {
                    // The type name is the base type's name plus the number of classes cached at
                    // that moment. The lock keeps the emitting calls on the shared module one at a
                    // time.
                    var builder = Module.DefineType("DynamicData." + baseType.Name + "_" + DataClasses.Count,
                        TypeAttributes.Public | TypeAttributes.Class, baseType);
                    foreach (var column in columns)
                        AddProperty(builder, column.FieldName, ColumnType(column));
                    return builder.CreateType();
                }
            });
        }

        private static Type ColumnType(ColumnDescriptionDTO column)
        {
            // An explicit FieldType wins. Next, FieldTypeName is resolved; a name that does not
            // resolve gives null. In every remaining case the column is typed as string.
            return column.FieldType ?? (column.FieldTypeName != null ? Type.GetType(column.FieldTypeName) : null) ?? typeof(string);
        }

        private static void AddProperty(TypeBuilder builder, string name, Type type)
        {
            // Each property is backed by a private field named with a leading underscore. Its
            // getter and setter just load and store that field, which is what SqlQuery needs to
            // set values by name.
            var field = builder.DefineField("_" + name, type, FieldAttributes.Private);
            var property = builder.DefineProperty(name, PropertyAttributes.None, type, null);
            const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;
            var getter = builder.DefineMethod("get_" + name, accessor, type, Type.EmptyTypes);
            var il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            var setter = builder.DefineMethod("set_" + name, accessor, null, new[] { type });
            il = setter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            property.SetGetMethod(getter);
            property.SetSetMethod(setter);
        }

        /// <summary>The view named by DataClassName, read with the same columns.</summary>
        private class DynamicDb : IDynamicDbBase
        {
            private readonly DynamicDataRepository repository;
            private readonly string source;

            public DynamicDb(DynamicDataRepository repository, string source)
            {
                this.repository = repository;
                this.source = source;
            }

            public IQueryable GetIQuerable()
            {
                // The view named by DataClassName at the time GetDynamicDb was called is read with
                // the repository's current schema, parameters, columns and base type.
                return repository.Read(source);
            }
        }
    }
}
