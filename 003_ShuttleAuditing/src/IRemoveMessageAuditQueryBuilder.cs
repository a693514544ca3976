/*
 * Declares building the IQuery that carries out a RemoveMessageAuditCommand.
 */
using Shuttle.Auditing.Messages;
using Shuttle.Core.Data;

namespace Shuttle.Auditing
{
    public interface IRemoveMessageAuditQueryBuilder
    {
        IQuery Build(RemoveMessageAuditCommand command);
    }
}
