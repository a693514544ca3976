/*
 * Declares storing a MessageAudit and removing the audits an IQuery selects.
 */
using Shuttle.Auditing.Messages;
using Shuttle.Core.Data;

namespace Shuttle.Auditing
{
    public interface IMessageAuditRepository
    {
        void Add(MessageAudit @event);
        void Remove(IQuery query);
    }
}
