/*
 * Builds insert queries for rows of the MessageAuditItem table, one row per audit item. The
 * private Add fills the columns every item shares. Each public method then sets GenericType to a
 * fixed tag, fills the one raw column that suits the value, and targets the table. The queries are
 * only built here, and running them is up to the caller.
 */
using System;
using Shuttle.Auditing.DataAccess;
using Shuttle.Auditing.Messages;
using Shuttle.Core.Data;

namespace Shuttle.Auditing
{
    public class MessageAuditItemTableAccess
    {
        private const string TableName = "MessageAuditItem";

        /// <summary>
        /// A null RawValue is stored as an empty string and anything else through ToString, so this
        /// insert never passes null for RawString.
        /// </summary>
        public static IQuery AddString(Guid messageAuditId, MessageAuditItem item)
        {
            return
                Add(messageAuditId, item)
                    .Add(MessageAuditItemColumns.GenericType).WithValue("string")
                    .Add(MessageAuditItemColumns.RawString).WithValue(item.RawValue == null ? string.Empty : item.RawValue.ToString())
                    .Into(TableName);
        }

        /// <summary>
        /// The decimal comes in apart from the item, so the caller decides how the item's value
        /// becomes a number; RawString and RawDateTime are not part of this insert.
        /// </summary>
        public static IQuery AddNumeric(Guid messageAuditId, MessageAuditItem item, decimal value)
        {
            return
                Add(messageAuditId, item)
                    .Add(MessageAuditItemColumns.GenericType).WithValue("numeric")
                    .Add(MessageAuditItemColumns.RawNumeric).WithValue(value)
                    .Into(TableName);
        }

        public static IQuery AddDateTime(Guid messageAuditId, MessageAuditItem item, DateTime value)
        {
            return
                Add(messageAuditId, item)
                    .Add(MessageAuditItemColumns.GenericType).WithValue("datetime")
                    .Add(MessageAuditItemColumns.RawDateTime).WithValue(value)
                    .Into(TableName);
        }

        /// <summary>
        /// Columns common to every item type; messageAuditId ties the item to
        /// its MessageAudit row.
        /// </summary>
        private static IInsertBuilder Add(Guid messageAuditId, MessageAuditItem item)
        {
            return
                InsertBuilder.Insert()
                    .Add(MessageAuditItemColumns.MessageAuditId).WithValue(messageAuditId)
                    .Add(MessageAuditItemColumns.Name).WithValue(item.Name)
                    .Add(MessageAuditItemColumns.TypeCode).WithValue(item.TypeCode)
                    .Add(MessageAuditItemColumns.Value).WithValue(item.Value);
        }
    }
}
