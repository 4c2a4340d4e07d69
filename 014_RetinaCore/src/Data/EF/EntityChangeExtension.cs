/*
 * Hooks an ObjectContext so that, each time it saves, every deleted or modified entity entry whose
 * entity is assignable to a chosen type is turned into a caller-defined record built from its
 * original values. That record is then handed to a caller-supplied action. The Field helpers let
 * the mapping read those original values by ordinal or by property selector, with database nulls
 * turned into null before the cast.
 */
using System;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Data.Objects.DataClasses;

namespace Retina.Core.Data.EF
{
    public static class EntityChangeExtension
    {
        /// <summary>
        /// Whenever the context saves changes, passes the original values of every deleted or modified
        /// entity of the source type to the mapping function and hands the result to addToContext.
        /// </summary>
        public static void Audit<fromType, toType>(this ObjectContext context,
                 Func<IDataRecord, EntityState, toType> mapping, Action<toType> addToContext)
        {
            // Each call adds one more handler capturing these arguments, so calling Audit twice
            // with the same types produces two records per change.
            context.SavingChanges += (o, e) =>
                CreateAuditRecord<fromType, toType>(context, mapping, addToContext);
        }

        private static void CreateAuditRecord<fromType, toType>(ObjectContext context,
            Func<IDataRecord, EntityState, toType> mapping, Action<toType> addToContext)
        {
            // The relationship test runs first because relationship entries have no Entity, so the
            // && keeps GetType from being called on null.
            var changes = from e in context.ObjectStateManager.GetObjectStateEntries
                            (EntityState.Deleted | EntityState.Modified)
                          where !e.IsRelationship
                            && typeof(fromType).IsAssignableFrom(e.Entity.GetType())
                          select e;
            foreach (var change in changes)
            {
                // For a modified entity, OriginalValues holds the values as loaded, so the record
                // captures the row before the edit.
                toType row = mapping((IDataRecord)change.OriginalValues, change.State);
                addToContext(row);
            }
        }

        public static T Field<E, T>(this IDataRecord record,
            Expression<Func<E, T>> propertySelector)
            where E : EntityObject
        {
            // The selector must be a plain member access such as j => j.RTD, whose property name
            // is then looked up as the column name.
            var member = propertySelector.Body as MemberExpression;
            var property = member.Member;
            int ordinal = record.GetOrdinal(property.Name);
            return Field<T>(record, ordinal);
        }

        public static T Field<T>(this IDataRecord record, int ordinal)
        {
            // A database null becomes null, which the cast accepts only for reference or nullable
            // types.
            object value = (record.IsDBNull(ordinal)) ? null : record.GetValue(ordinal);
            return (T)value;
        }

    }
}
