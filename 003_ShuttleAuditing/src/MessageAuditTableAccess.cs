/*
 * Builds the insert IQuery for one MessageAudit row. The row's id comes from the caller, not from
 * the event, and it is the id that MessageAuditItemTableAccess writes as each item's
 * MessageAuditId, so both must be given the same Guid.
 */
using System;
using Shuttle.Auditing.DataAccess;
using Shuttle.Auditing.Messages;
using Shuttle.Core.Data;

namespace Shuttle.Auditing
{
    public class MessageAuditTableAccess
    {
        private const string TableName = "MessageAudit";

        public static IQuery Add(Guid id, MessageAudit @event)
        {
            return
                InsertBuilder.Insert()
                    .Add(MessageAuditColumns.Id).WithValue(id)
                    .Add(MessageAuditColumns.CorrelationId).WithValue(@event.CorrelationId)
                    .Add(MessageAuditColumns.MessageType).WithValue(@event.MessageType)
                    .Add(MessageAuditColumns.AuditDate).WithValue(@event.AuditDate)
                    .Into(TableName);
        } 
    }
}
