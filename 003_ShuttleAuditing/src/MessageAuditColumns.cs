using System;
using Shuttle.Core.Data;

namespace Shuttle.Auditing
{
    /// <summary>
    /// Columns of the MessageAudit table; each name is also its parameter's name.
    /// </summary>
    public class MessageAuditColumns
    {
        public static readonly MappedColumn<Guid> Id = new MappedColumn<Guid>("Id");
        public static readonly MappedColumn<string> CorrelationId = new MappedColumn<string>("CorrelationId");
        public static readonly MappedColumn<string> MessageType = new MappedColumn<string>("MessageType");
        public static readonly MappedColumn<DateTime> AuditDate = new MappedColumn<DateTime>("AuditDate");
    }
}
