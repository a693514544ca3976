/*
 * Lists four search fields with explicit integer values, so their numbers stay fixed wherever they
 * are stored.
 */
namespace Shuttle.Auditing.Messages
{
    public enum AuditDataSearchField
    {
        Value = 0,
        RawString = 1,
        RawNumeric = 2,
        RawDateTime = 3
    }
}
