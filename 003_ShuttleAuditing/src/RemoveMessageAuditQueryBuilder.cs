/*
 * Turns a RemoveMessageAuditCommand into a raw delete query over MessageAudit joined to
 * MessageAuditItem. Build makes two passes in the same order. The first writes the where text,
 * flag by flag and then one exists subquery per item criterion. The second adds a value for every
 * placeholder the first pass wrote. The private helpers pick each criterion's column and
 * comparison, reject a field and operator pair that doesn't fit, and join conditions with and.
 */
using System;
using System.Text;
using Shuttle.Auditing.Localisation;
using Shuttle.Auditing.Messages;
using Shuttle.Core.Data;
using Shuttle.Core.Infrastructure;

namespace Shuttle.Auditing
{
    public class RemoveMessageAuditQueryBuilder : IRemoveMessageAuditQueryBuilder
    {
        #region Build
        public IQuery Build(RemoveMessageAuditCommand command)
        {
            Guard.AgainstNull(command, "command");

            // Conditions build up here without the where keyword, which is added only once at
            // least one condition has been written.
            var where = new StringBuilder();

            // The correlation condition comes first, while where is still empty, so it is appended
            // directly and needs no and.
            if (command.UseCorrelationId)
            {
                where.Append("me.CorrelationId = @CorrelationId ");
            }

            if (command.UseEventDateBefore)
            {
                And(where, "me.AuditDate < @AuditDateBefore ");
            }

            if (command.UseEventDateAfter)
            {
                And(where, "me.AuditDate > @AuditDateAfter ");
            }

            if (command.UseEventTypeLike)
            {
                And(where, "me.MessageType like @MessageType ");
            }

            // index numbers each criterion's alias and parameters, and index++ runs once per
            // format, so all three {1} slots share a number. For a first criterion with Name
            // Amount, field RawNumeric and operator GreaterThan, the text is exists (select null
            // from MessageAuditItem ed0 where ed0.MessageAuditId = me.Id and ed0.Name = @Name0 and
            // ed0.RawNumeric > @RawNumeric0).
            var index = 0;

            foreach (var criteria in command.EventDataCriteria)
            {
                // Validation runs before anything is written for the criterion, so a bad pair
                // throws and Build returns no query.
                ValidateOperator(criteria);

                // Each criterion tests an item row of its own, so criteria that name different
                // items can all hold for one audit.
                And(where,
                    string.Format("exists (select null from MessageAuditItem ed{1} where ed{1}.MessageAuditId = me.Id and ed{1}.{0} = @{0}{1} and ed{1}.{2} {3} @{2}{1}) ",
                        "Name",
                        index++,
                        SearchColumnName(criteria),
                        SearchColumnOperator(criteria)));
            }

            // With no flags set and no criteria, where stays empty and the delete has no where
            // clause.
            if (where.Length > 0)
            {
                where.Insert(0, "where ");
            }

            // The inner join means only audits with at least one item row can match. The form with
            // two from clauses is how Transact-SQL deletes through a join.
            var result =
                RawQuery.CreateFrom(
                    "delete from MessageAudit from MessageAudit me inner join MessageAuditItem ed on (ed.MessageAuditId = me.Id) " +
                    where);

            // Values are added under the same flags as the conditions, so each placeholder gets
            // one value. The date bounds use renamed AuditDate parameters, so before and after can
            // both be set.
            if (command.UseCorrelationId)
            {
                result.AddParameterValue(MessageAuditColumns.CorrelationId, command.CorrelationId);
            }

            if (command.UseEventDateBefore)
            {
                result.AddParameterValue(MessageAuditColumns.AuditDate.Rename("AuditDateBefore"), command.AuditDateBefore);
            }

            if (command.UseEventDateAfter)
            {
                result.AddParameterValue(MessageAuditColumns.AuditDate.Rename("AuditDateAfter"), command.AuditDateAfter);
            }

            if (command.UseEventTypeLike)
            {
                result.AddParameterValue(MessageAuditColumns.MessageType, command.MessageTypeLike);
            }

            // Starting again at zero and raising index only at the end of each pass keeps these
            // names in step with the ed0, ed1 numbering written above.
            index = 0;

            foreach (var criteria in command.EventDataCriteria)
            {
                result.AddParameterValue(MessageAuditItemColumns.Name.Rename(string.Format("Name{0}", index)), criteria.Name);

                // The parameter name must match the column SearchColumnName chose for this
                // criterion, for example RawNumeric0 for a first RawNumeric criterion.
                switch (criteria.SearchField)
                {
                    case AuditDataSearchField.RawString:
                    {
                        result.AddParameterValue(MessageAuditItemColumns.RawString.Rename(string.Format("RawString{0}", index)),
                            criteria.SearchValue);
                        break;
                    }
                    case AuditDataSearchField.RawDateTime:
                    {
                        result.AddParameterValue(MessageAuditItemColumns.RawDateTime.Rename(string.Format("RawDateTime{0}", index)),
                            criteria.SearchValue);
                        break;
                    }
                    case AuditDataSearchField.RawNumeric:
                    {
                        result.AddParameterValue(MessageAuditItemColumns.RawNumeric.Rename(string.Format("RawNumeric{0}", index)),
                            criteria.SearchValue);
                        break;
                    }
                    // Any other field falls back to the Value column, as in the default case of
                    // SearchColumnName.
                    default:
                    {
                        result.AddParameterValue(MessageAuditItemColumns.Value.Rename(string.Format("Value{0}", index)), criteria.SearchValue);
                        break;
                    }
                }

                index++;
            }

            return result;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Equal and any operator not listed here give =.
        /// </summary>
        private static string SearchColumnOperator(AuditDataCriteria criteria)
        {
            switch (criteria.SearchOperator)
            {
                case AuditDataSearchOperator.GreaterThan:
                {
                    return ">";
                }
                case AuditDataSearchOperator.LessThan:
                {
                    return "<";
                }
                case AuditDataSearchOperator.GreaterThanOrEqual:
                {
                    return ">=";
                }
                case AuditDataSearchOperator.LessThanOrEqual:
                {
                    return "<=";
                }
                case AuditDataSearchOperator.Like:
                {
                    return "like";
                }
                default:
                {
                    return "=";
                }
            }
        }

        private static string SearchColumnName(AuditDataCriteria criteria)
        {
            switch (criteria.SearchField)
            {
                case AuditDataSearchField.RawString:
                {
                    return "RawString";
                }

                case AuditDataSearchField.RawDateTime:
                {
                    return "RawDateTime";
                }

                case AuditDataSearchField.RawNumeric:
                {
                    return "RawNumeric";
                }

                default:
                {
                    return "Value";
                }
            }
        }

        /// <summary>
        /// RawString allows only Like, while RawDateTime and RawNumeric allow any operator but
        /// Like. Other fields are not checked. The message lists the name, field, operator and
        /// allowed operators.
        /// </summary>
        private static void ValidateOperator(AuditDataCriteria criteria)
        {
            switch (criteria.SearchField)
            {
                case AuditDataSearchField.RawString:
                {
                    if (criteria.SearchOperator != AuditDataSearchOperator.Like)
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                AuditingResources.InvalidOperatorException,
                                criteria.Name,
                                criteria.SearchField,
                                criteria.SearchOperator,
                                "Like"));
                    }

                    break;
                }

                case AuditDataSearchField.RawDateTime:
                case AuditDataSearchField.RawNumeric:
                {
                    if (criteria.SearchOperator == AuditDataSearchOperator.Like)
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                AuditingResources.InvalidOperatorException,
                                criteria.Name,
                                criteria.SearchField,
                                criteria.SearchOperator,
                                "Equal,GreaterThan,LessThan,GreaterThanOrEqual,LessThanOrEqual"));
                    }

                    break;
                }
            }
        }
        #endregion

        #region And
        /// <summary>
        /// Adds and before every condition but the first. Each fragment ends in a space, so the
        /// joined text stays separated.
        /// </summary>
        private static void And(StringBuilder where, string and)
        {
            if (where.Length > 0)
            {
                where.Append("and ");
            }

            where.Append(and);
        }
        #endregion
    }
}
