// Stand-in for the SQLite.CodeFirst package (not served by any registry here), written for this project.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Annotations;
using System.Linq;
using System.Reflection;

namespace SQLite.CodeFirst
{
    /// <summary>
    /// Turns the store model of a built EF model into SQLite CREATE TABLE and CREATE INDEX
    /// statements.
    /// </summary>
    internal static class SqliteSchemaBuilder
    {
        public static IList<string> GetStatements(DbModel model)
        {
            EdmModel store = model.StoreModel;
            HashSet<EdmProperty> autoincrementColumns = FindAutoincrementColumns(model);
            var statements = new List<string>();

            foreach (EntitySet set in store.Container.EntitySets)
            {
                statements.Add(CreateTable(store, set, autoincrementColumns));
            }
            foreach (EntitySet set in store.Container.EntitySets)
            {
                statements.AddRange(CreateIndexes(set));
            }
            return statements;
        }

        private static string CreateTable(EdmModel store, EntitySet set, HashSet<EdmProperty> autoincrementColumns)
        {
            EntityType type = set.ElementType;
            IList<EdmProperty> keys = type.KeyProperties;
            // A single integer key becomes SQLite's rowid ("INTEGER PRIMARY KEY"), so that a row
            // inserted without it (EF's identity convention) gets a new id. EF's provider names the
            // Int32 type "int", which SQLite would not treat as the rowid.
            EdmProperty rowidKey = keys.Count == 1 && IsInteger(keys[0]) ? keys[0] : null;
            var lines = new List<string>();

            foreach (EdmProperty column in type.Properties)
            {
                if (column == rowidKey)
                {
                    lines.Add(Quote(column.Name) + " INTEGER PRIMARY KEY"
                        + (autoincrementColumns.Contains(column) ? " AUTOINCREMENT" : ""));
                    continue;
                }
                // Column lines here carry only the type, its length and NOT NULL; SQLite.CodeFirst
                // also turns its [Collate], [SqlDefaultValue] and [Unique] attributes into
                // COLLATE, DEFAULT and UNIQUE clauses, which this stub never writes.
                lines.Add(Quote(column.Name) + " " + ColumnType(column) + (column.Nullable ? "" : " NOT NULL"));
            }

            if (rowidKey == null && keys.Count > 0)
            {
                lines.Add("PRIMARY KEY (" + QuoteList(keys) + ")");
            }

            foreach (AssociationSet associationSet in store.Container.AssociationSets)
            {
                ReferentialConstraint constraint = associationSet.ElementType.Constraint;
                if (constraint == null || associationSet.AssociationSetEnds[constraint.ToRole.Name].EntitySet != set)
                {
                    continue;
                }
                EntitySet principal = associationSet.AssociationSetEnds[constraint.FromRole.Name].EntitySet;
                string line = "FOREIGN KEY (" + QuoteList(constraint.ToProperties) + ") REFERENCES "
                    + Quote(TableName(principal)) + " (" + QuoteList(constraint.FromProperties) + ")";
                if (constraint.FromRole.DeleteBehavior == OperationAction.Cascade)
                {
                    line += " ON DELETE CASCADE";
                }
                lines.Add(line);
            }

            return "CREATE TABLE " + Quote(TableName(set)) + " (\n    " + string.Join(",\n    ", lines) + "\n)";
        }

        private static IEnumerable<string> CreateIndexes(EntitySet set)
        {
            string table = TableName(set);
            // Index name -> (unique, columns with their order). Unnamed indexes get one per column.
            var indexes = new Dictionary<string, Tuple<bool, List<Tuple<int, string>>>>();

            foreach (EdmProperty column in set.ElementType.Properties)
            {
                foreach (MetadataProperty annotation in column.MetadataProperties)
                {
                    var indexAnnotation = annotation.Value as IndexAnnotation;
                    if (indexAnnotation == null)
                    {
                        continue;
                    }
                    foreach (IndexAttribute index in indexAnnotation.Indexes)
                    {
                        string name = index.Name ?? "IX_" + column.Name;
                        Tuple<bool, List<Tuple<int, string>>> entry;
                        if (!indexes.TryGetValue(name, out entry))
                        {
                            entry = Tuple.Create(index.IsUniqueConfigured && index.IsUnique, new List<Tuple<int, string>>());
                            indexes.Add(name, entry);
                        }
                        entry.Item2.Add(Tuple.Create(index.Order, column.Name));
                    }
                }
            }

            foreach (KeyValuePair<string, Tuple<bool, List<Tuple<int, string>>>> index in indexes)
            {
                // SQLite index names are global to the file, so the table name is part of them.
                IEnumerable<string> columns = index.Value.Item2.OrderBy(c => c.Item1).Select(c => Quote(c.Item2));
                yield return "CREATE " + (index.Value.Item1 ? "UNIQUE " : "") + "INDEX "
                    + Quote(table + "_" + index.Key) + " ON " + Quote(table) + " (" + string.Join(", ", columns) + ")";
            }
        }

        private static string ColumnType(EdmProperty column)
        {
            string name = column.TypeUsage.EdmType.Name;
            if (name.EndsWith("char", StringComparison.OrdinalIgnoreCase) && column.MaxLength.HasValue && !column.IsMaxLength)
            {
                return name + "(" + column.MaxLength.Value + ")";
            }
            return name;
        }

        private static bool IsInteger(EdmProperty column)
        {
            if (!column.IsPrimitiveType)
            {
                return false;
            }
            switch (column.PrimitiveType.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16:
                case PrimitiveTypeKind.Int32:
                case PrimitiveTypeKind.Int64:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Finds the store columns mapped from CLR properties that carry [Autoincrement].
        /// </summary>
        private static HashSet<EdmProperty> FindAutoincrementColumns(DbModel model)
        {
            var result = new HashSet<EdmProperty>();
            foreach (EntitySetMapping setMapping in model.ConceptualToStoreMapping.EntitySetMappings)
            {
                foreach (EntityTypeMapping typeMapping in setMapping.EntityTypeMappings)
                {
                    List<Type> clrTypes = typeMapping.EntityTypes.Concat(typeMapping.IsOfEntityTypes)
                        .Select(t => GetClrType(t)).Where(t => t != null).ToList();
                    foreach (MappingFragment fragment in typeMapping.Fragments)
                    {
                        foreach (ScalarPropertyMapping mapping in fragment.PropertyMappings.OfType<ScalarPropertyMapping>())
                        {
                            if (clrTypes.Any(t => IsAutoincrement(t, mapping.Property.Name)))
                            {
                                result.Add(mapping.Column);
                            }
                        }
                    }
                }
            }
            return result;
        }

        private static Type GetClrType(EntityTypeBase conceptualType)
        {
            // Code First stores the CLR type as a custom annotation whose name ends in "ClrType".
            return conceptualType.MetadataProperties
                .Where(p => p.Name.EndsWith("ClrType", StringComparison.Ordinal))
                .Select(p => p.Value as Type)
                .FirstOrDefault(t => t != null);
        }

        private static bool IsAutoincrement(Type type, string propertyName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type current = type; current != null; current = current.BaseType)
            {
                PropertyInfo property = current.GetProperty(propertyName, flags);
                if (property != null)
                {
                    return Attribute.IsDefined(property, typeof(AutoincrementAttribute), true);
                }
            }
            return false;
        }

        private static string TableName(EntitySet set)
        {
            return set.Table ?? set.Name;
        }

        private static string QuoteList(IEnumerable<EdmProperty> columns)
        {
            return string.Join(", ", columns.Select(c => Quote(c.Name)));
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
