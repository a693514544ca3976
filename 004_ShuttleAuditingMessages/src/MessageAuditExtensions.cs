/*
 * Turns arbitrary values into flat MessageAuditItem entries, checks the invariants of an audit,
 * and classifies and reads items by their TypeCode. AddItem deals with null values and hands every
 * other value to AddItemRecursively. That method expands collections into numbered entries
 * followed by a count, and stores each scalar value with its TypeCode, its raw value and a
 * shortened text. The Has*Value checks decide which Get*Value conversions are allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Shuttle.Auditing.Localisation;
using Shuttle.Core.Infrastructure;

namespace Shuttle.Auditing.Messages
{
    public static class MessageAuditExtensions
    {
        public static void AddItem(this MessageAudit @event, string name, object value)
        {
            Guard.AgainstNull(@event, "event");
            Guard.AgainstNullOrEmptyString(name, "name");

            // Items can be set to null through its setter, so it is recreated before anything is
            // added.
            if (@event.Items == null)
            {
                @event.Items = new List<MessageAuditItem>();
            }

            // Null is recorded as TypeCode.Empty with an empty Value text; it never reaches
            // value.GetType() below.
            if (value == null)
            {
                @event.Items.Add(new MessageAuditItem
                    {
                        Name = name,
                        TypeCode = TypeCode.Empty,
                        RawValue = value,
                        Value = string.Empty
                    });
                
                return;
            }

            AddItemRecursively(@event, name, value);
        }

        private static void AddItemRecursively(MessageAudit @event, string name, object value)
        {
            var type = value.GetType();

            // Strings are excluded because string is IEnumerable; without this check, each
            // character would become its own item.
            if (type != typeof(string) && type.IsAssignableTo(typeof(IEnumerable)))
            {
                // Worked example: name "Ids" with the list [5, 7] gives Ids-1 "5", Ids-2 "7", then
                // IdsCount "2". A nested list under Ids-1 gives Ids-1-1 and so on, and an empty
                // collection gives only IdsCount "0".
                var count = 0;

                foreach (var valueItem in (IEnumerable)value)
                {
                    // Nested elements go through AddItem, so a null element is kept as a null value
                    // is.
                    @event.AddItem(string.Format("{0}-{1}", name, ++count), valueItem);
                }

                // The count entry is added after its elements; it is typed Int32, so
                // HasNumericValue is true for it.
                @event.Items.Add(new MessageAuditItem
                    {
                        Name = string.Format("{0}Count", name),
                        TypeCode = TypeCode.Int32,
                        RawValue = count,
                        Value = count.ToString()
                    });

                return;
            }

            // Convert.ToString formats with the current culture, so numbers and dates render by
            // locale.
            var stringValue = Convert.ToString(value);

            // Example: a 200-character text keeps its first 127 characters plus "...", 130 in
            // total; a text of exactly 130 characters is kept whole.
            if (stringValue.Length > 130)
            {
                stringValue = string.Format("{0}...", stringValue.Substring(0, 127));
            }

            @event.Items.Add(new MessageAuditItem
                {
                    Name = name,
                    TypeCode = Type.GetTypeCode(type),
                    RawValue = value,
                    Value = stringValue
                });
        }

        /// <summary>
        /// Raises InvariantException through Guard when MessageType is null or empty, or when any
        /// item has an empty name; a null Items list passes.
        /// </summary>
        public static void ApplyInvariants(this MessageAudit @event)
        {
            Guard.AgainstNull(@event, "event");
            Guard.Against<InvariantException>(string.IsNullOrEmpty(@event.MessageType), AuditingResources.MessageTypeRequired);

            if (@event.Items == null)
            {
                return;
            }

            foreach (var item in @event.Items)
            {
                Guard.Against<InvariantException>(string.IsNullOrEmpty(item.Name), AuditingResources.MessageAuditItemNameRequired);
            }
        }

        public static bool HasStringValue(this MessageAuditItem item)
        {
            Guard.AgainstNull(item, "item");

            // A Char counts as a string value.
            return item.TypeCode == TypeCode.String || item.TypeCode == TypeCode.Char;
        }

        public static bool HasNumericValue(this MessageAuditItem item)
        {
            Guard.AgainstNull(item, "item");

            // Boolean counts as numeric; GetNumericValue turns true into 1 and false into 0.
            return item.TypeCode == TypeCode.Boolean ||
                   item.TypeCode == TypeCode.Byte ||
                   item.TypeCode == TypeCode.Decimal ||
                   item.TypeCode == TypeCode.Double ||
                   item.TypeCode == TypeCode.Int16 ||
                   item.TypeCode == TypeCode.Int32 ||
                   item.TypeCode == TypeCode.Int64 ||
                   item.TypeCode == TypeCode.SByte ||
                   item.TypeCode == TypeCode.Single ||
                   item.TypeCode == TypeCode.UInt16 ||
                   item.TypeCode == TypeCode.UInt32 ||
                   item.TypeCode == TypeCode.UInt64;
        }

        public static bool HasDateTimeValue(this MessageAuditItem item)
        {
            Guard.AgainstNull(item, "item");

            return item.TypeCode == TypeCode.DateTime;
        }

        public static decimal GetNumericValue(this MessageAuditItem item)
        {
            // The null check on item happens inside HasNumericValue; the error message is
            // formatted on every call, even when the check passes.
            Guard.Against<InvalidOperationException>(!item.HasNumericValue(),
                                                      string.Format(
                                                          AuditingResources.CannotGetNumericValue,
                                                          item.Name, item.Value, item.TypeCode));

            // Every integer type fits into decimal, but a Double or Single outside decimal range,
            // or NaN, makes ChangeType throw.
            return (decimal)Convert.ChangeType(item.RawValue, TypeCode.Decimal);
        }

        public static DateTime GetDateTimeValue(this MessageAuditItem item)
        {
            Guard.Against<InvalidOperationException>(!item.HasDateTimeValue(),
                                                      string.Format(
                                                          AuditingResources.CannotGetDateTimeValue,
                                                          item.Name, item.Value, item.TypeCode));

            // When RawValue is already a DateTime, ChangeType returns it unchanged.
            return (DateTime)Convert.ChangeType(item.RawValue, TypeCode.DateTime);
        }
    }
}
