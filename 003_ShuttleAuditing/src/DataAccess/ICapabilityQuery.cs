/*
 * Declares reads over a DataSource that return capability data as DataTables (machines,
 * distributors, workers, and message-type handlers, senders and publishers), plus a yes-or-no
 * check on the structures.
 */
using System.Data;
using Shuttle.Core.Data;

namespace Shuttle.Auditing.DataAccess
{
    public interface ICapabilityQuery
    {
        DataTable Machines(DataSource source);
        DataTable Distributors(DataSource source);
        DataTable Workers(DataSource source);
        DataTable MessageTypeHandlers(DataSource source);
        DataTable MessageTypeSenders(DataSource source);
        DataTable MessageTypePublishers(DataSource source);
        bool HasCapabilityStructures(DataSource source);
    }
}
