/*
 * Lists six comparison operators; they have no explicit values, so their order sets their integer
 * values from zero upwards.
 */
namespace Shuttle.Auditing.Messages
{
    public enum AuditDataSearchOperator
    {
        Equal,
        Like,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual
    }
}
