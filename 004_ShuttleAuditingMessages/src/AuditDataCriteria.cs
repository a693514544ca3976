/*
 * Groups an item name, a search field, a search operator and a search value held as text into one
 * criterion.
 */
namespace Shuttle.Auditing.Messages
{
    public class AuditDataCriteria
    {
        public string Name { get; set; }
        public AuditDataSearchField SearchField { get; set; }
        public AuditDataSearchOperator SearchOperator { get; set; }
        public string SearchValue { get; set; }
    }
}
