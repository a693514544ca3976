/*
 * Holds one flattened audit entry: its name, its original TypeCode, its display text and its raw
 * value.
 */
using System;

namespace Shuttle.Auditing.Messages
{
    public class MessageAuditItem
    {
        public string Name { get; set; }
        public TypeCode TypeCode { get; set; }
        public string Value { get; set; }
        public object RawValue { get; set; }
    }
}
