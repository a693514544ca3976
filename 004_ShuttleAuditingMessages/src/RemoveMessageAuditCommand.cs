/*
 * Carries the filters of a remove request for audits. Each Use flag pairs with the value field
 * after it, so a date left unset stays at DateTime.MinValue. The constructor starts
 * EventDataCriteria as an empty list, so callers can add criteria straight away without a null
 * check.
 */
using System;
using System.Collections.Generic;
using Shuttle.ESB.Core;

namespace Shuttle.Auditing.Messages
{
    public class RemoveMessageAuditCommand : IMessage
    {
        public RemoveMessageAuditCommand()
        {
            EventDataCriteria = new List<AuditDataCriteria>();
        }

        public bool UseCorrelationId { get; set; }
        public string CorrelationId { get; set; }
        public bool UseEventDateBefore { get; set; }
        public DateTime AuditDateBefore { get; set; }
        public bool UseEventDateAfter { get; set; }
        public DateTime AuditDateAfter { get; set; }
        public bool UseEventTypeLike { get; set; }
        public string MessageTypeLike { get; set; }
        public List<AuditDataCriteria> EventDataCriteria { get; set; }
    }
}
