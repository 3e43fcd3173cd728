/*
 * Builds at run time a subclass of a given base type, with a public get/set property for each
 * named simple field in data metadata XML that the base type lacks. The types are defined in one
 * process-wide dynamic module and cached by base type and metadata text, so repeated requests for
 * the same pair return the same type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>
    /// Creates at run time a type derived from a base entity type with one public property for each
    /// simple field of the data metadata that the base type lacks. Types are cached by metadata.
    /// </summary>
    public class EntityFromDataMetadataCreator
    {
        private static readonly ModuleBuilder Module = AssemblyBuilder
            .DefineDynamicAssembly(new AssemblyName("EntitiesFromDataMetadata"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("EntitiesFromDataMetadata");

        /// <summary>
        /// Keyed by the base type's full name and the exact metadata text; the same metadata with
        /// other whitespace is a new key and builds a new type.
        /// </summary>
        private static readonly Dictionary<string, Type> Cache = new Dictionary<string, Type>();

        public Type CreateEntityType(string dataMetadataXml, Type baseType)
        {
            var key = baseType.FullName + "|" + dataMetadataXml;
            lock (Cache)
            {
                if (!Cache.TryGetValue(key, out var type))
                {
                    Cache[key] = type = Build(XDocument.Parse(dataMetadataXml).Root, baseType);
                }
                return type;
            }
        }

        private static Type Build(XElement metadata, Type baseType)
        {
            // A new guid in the name keeps type names unique in the shared module, since one base
            // type may get several metadata.
            var builder = Module.DefineType($"{baseType.Name}_{Guid.NewGuid():N}", TypeAttributes.Public | TypeAttributes.Class, baseType);
            builder.DefineDefaultConstructor(MethodAttributes.Public);
            // Descendants reaches simple fields at any depth, so fields nested in complex data
            // become flat properties of the one type.
            foreach (var field in metadata.Descendants("SimpleDataMetadata"))
            {
                var name = (string)field.Element("Name");
                if (string.IsNullOrEmpty(name) || baseType.GetProperty(name) != null)
                {
                    continue;
                }
                // A DataType for which Type.GetType returns null gives a string property.
                AddProperty(builder, name, Type.GetType((string)field.Attribute("DataType") ?? string.Empty) ?? typeof(string));
            }
            return builder.CreateType();
        }

        private static void AddProperty(TypeBuilder builder, string name, Type type)
        {
            var field = builder.DefineField("_" + name, type, FieldAttributes.Private);
            var property = builder.DefineProperty(name, PropertyAttributes.None, type, null);
            const MethodAttributes attributes = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;

            // Each property is a plain backing field: the getter loads this and returns the field,
            // and the setter stores its argument in it.
            var getter = builder.DefineMethod("get_" + name, attributes, type, Type.EmptyTypes);
            var il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            property.SetGetMethod(getter);

            var setter = builder.DefineMethod("set_" + name, attributes, null, new[] { type });
            il = setter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            property.SetSetMethod(setter);
        }
    }
}
