/*
 * Names the eight columns of the MessageAuditItem table as typed mapped columns, each name also
 * being the parameter an insert sends its value under. An item row fills only one of RawString,
 * RawNumeric or RawDateTime, and GenericType tells which one it is.
 */
using System;
using Shuttle.Core.Data;

namespace Shuttle.Auditing
{
    /// <summary>
    /// Columns of the MessageAuditItem table; each name is also its parameter's name.
    /// </summary>
    public class MessageAuditItemColumns
    {
        public static readonly MappedColumn<Guid> MessageAuditId = new MappedColumn<Guid>("MessageAuditId");
        public static readonly MappedColumn<string> Name = new MappedColumn<string>("Name");
        /// <summary>
        /// Holds the System.TypeCode of the item's value; an item added with a null value carries
        /// TypeCode.Empty.
        /// </summary>
        public static readonly MappedColumn<TypeCode> TypeCode = new MappedColumn<TypeCode>("TypeCode");
        public static readonly MappedColumn<string> Value = new MappedColumn<string>("Value");
        public static readonly MappedColumn<string> GenericType = new MappedColumn<string>("GenericType");
        public static readonly MappedColumn<string> RawString = new MappedColumn<string>("RawString");
        public static readonly MappedColumn<decimal> RawNumeric = new MappedColumn<decimal>("RawNumeric");
        public static readonly MappedColumn<DateTime> RawDateTime = new MappedColumn<DateTime>("RawDateTime");
    }
}
