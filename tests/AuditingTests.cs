/*
 * Checks the auditing library against the exact SQL and parameter values it produces, and against
 * the rules it keeps when collecting items. The removal tests pin the delete text, the and-joined
 * header filters and one exists subquery per criterion, whose alias and parameters carry the
 * criterion's index. The insert tests pin the column lists and values of the header and of each
 * typed item insert. The item tests cover how AddItem treats null, lists and long text, what
 * ApplyInvariants refuses, numeric conversion, and audits built from an exception or a system
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Shuttle.Auditing;
using Shuttle.Auditing.Messages;
using Shuttle.Core.Infrastructure;
using Xunit;

namespace Tests
{
    public class AuditingTests
    {
        /// <summary>
        /// Every removal query starts with this text, trailing space included. Each filter also
        /// ends in a space, so a command with no filters yields exactly this string.
        /// </summary>
        private const string Delete =
            "delete from MessageAudit from MessageAudit me inner join MessageAuditItem ed on (ed.MessageAuditId = me.Id) ";

        #region Remove query
        [Fact]
        public void Remove_query_joins_every_filter_with_and_and_gives_each_its_parameter()
        {
            var before = new DateTime(2026, 1, 2);
            // With all four header filters on, the where clause lists them in a fixed order:
            // correlation id, before date, after date and type pattern. The criteria follow in the
            // order they were added.
            var command = new RemoveMessageAuditCommand
                {
                    UseCorrelationId = true,
                    CorrelationId = "c-1",
                    UseEventDateBefore = true,
                    AuditDateBefore = before,
                    UseEventDateAfter = true,
                    AuditDateAfter = before.AddDays(-7),
                    UseEventTypeLike = true,
                    MessageTypeLike = "Order%"
                };

            // A criterion's index in EventDataCriteria suffixes its alias and parameters. This
            // first one uses ed0, @Name0 and @RawNumeric0, and the next uses ed1, @Name1 and
            // @RawDateTime1.
            command.EventDataCriteria.Add(new AuditDataCriteria
                {
                    Name = "Total", SearchField = AuditDataSearchField.RawNumeric,
                    SearchOperator = AuditDataSearchOperator.GreaterThanOrEqual, SearchValue = "10"
                });
            command.EventDataCriteria.Add(new AuditDataCriteria
                {
                    Name = "Due", SearchField = AuditDataSearchField.RawDateTime,
                    SearchOperator = AuditDataSearchOperator.LessThanOrEqual, SearchValue = "2026-01-01"
                });

            var query = new RemoveMessageAuditQueryBuilder().Build(command);

            // GreaterThanOrEqual is written as >= and LessThanOrEqual as <=, while the two date
            // filters compare with strict < and >.
            Assert.Equal(Delete +
                         "where me.CorrelationId = @CorrelationId and me.AuditDate < @AuditDateBefore " +
                         "and me.AuditDate > @AuditDateAfter and me.MessageType like @MessageType " +
                         "and exists (select null from MessageAuditItem ed0 where ed0.MessageAuditId = me.Id and ed0.Name = @Name0 and ed0.RawNumeric >= @RawNumeric0) " +
                         "and exists (select null from MessageAuditItem ed1 where ed1.MessageAuditId = me.Id and ed1.Name = @Name1 and ed1.RawDateTime <= @RawDateTime1) ",
                query.CommandText);
            // Every @name in the text must match exactly one parameter, with none left over. This
            // catches a filter written into the SQL without its value, or a value with no
            // placeholder.
            Assert.Equal(
                Regex.Matches(query.CommandText, @"@(\w+)").Select(match => match.Groups[1].Value).OrderBy(name => name),
                query.ParameterValues.Keys.OrderBy(name => name));
            Assert.Equal("c-1", query.ParameterValues["CorrelationId"]);
            Assert.Equal(before, query.ParameterValues["AuditDateBefore"]);
            Assert.Equal("Due", query.ParameterValues["Name1"]);
            // The search value is passed as the text given, not converted to a number.
            Assert.Equal("10", query.ParameterValues["RawNumeric0"]);
        }

        [Fact]
        public void Remove_query_without_filters_has_no_where()
        {
            // With no flag set and no criteria, there is no where clause and no parameter.
            var query = new RemoveMessageAuditQueryBuilder().Build(new RemoveMessageAuditCommand());

            Assert.Equal(Delete, query.CommandText);
            Assert.Empty(query.ParameterValues);
        }

        /// <summary>
        /// Equal on a string field and Like on a numeric field are both refused, and the message
        /// names the criterion.
        /// </summary>
        [Theory]
        [InlineData(AuditDataSearchField.RawString, AuditDataSearchOperator.Equal)]
        [InlineData(AuditDataSearchField.RawNumeric, AuditDataSearchOperator.Like)]
        public void Remove_query_refuses_an_operator_that_does_not_suit_the_field(AuditDataSearchField field, AuditDataSearchOperator @operator)
        {
            var command = new RemoveMessageAuditCommand();

            command.EventDataCriteria.Add(new AuditDataCriteria { Name = "Total", SearchField = field, SearchOperator = @operator });

            // The refusal happens when Build runs, not when the criterion is added to the list.
            var exception = Assert.Throws<InvalidOperationException>(() => new RemoveMessageAuditQueryBuilder().Build(command));

            Assert.Contains("Total", exception.Message);
        }
        #endregion

        #region Inserts
        [Fact]
        public void Inserts_carry_the_header_and_each_typed_item()
        {
            var id = Guid.NewGuid();
            var audit = new MessageAudit { CorrelationId = "c-1", MessageType = "OrderCompleted" };

            // The header insert takes its columns in MessageAuditColumns order and its AuditDate
            // from the audit itself.
            var header = MessageAuditTableAccess.Add(id, audit);

            Assert.Equal("insert into MessageAudit (Id, CorrelationId, MessageType, AuditDate) " +
                         "values (@Id, @CorrelationId, @MessageType, @AuditDate)", header.CommandText);
            // Values are compared in the order they were added, which relies on the parameter
            // dictionary enumerating in insertion order.
            Assert.Equal(new object[] { id, "c-1", "OrderCompleted", audit.AuditDate }, header.ParameterValues.Values);

            var date = new DateTime(2026, 3, 4);
            audit.AddItem("Total", 12m);
            audit.AddItem("Due", date);

            var numeric = MessageAuditItemTableAccess.AddNumeric(id, audit.Items[0], audit.Items[0].GetNumericValue());
            var dateTime = MessageAuditItemTableAccess.AddDateTime(id, audit.Items[1], audit.Items[1].GetDateTimeValue());
            // An item built directly, with an empty Value and TypeCode Empty, takes the string
            // insert and stores an empty RawString.
            var text = MessageAuditItemTableAccess.AddString(id, new MessageAuditItem { Name = "Note", TypeCode = TypeCode.Empty, Value = string.Empty });

            Assert.Equal("insert into MessageAuditItem (MessageAuditId, Name, TypeCode, Value, GenericType, RawNumeric) " +
                         "values (@MessageAuditId, @Name, @TypeCode, @Value, @GenericType, @RawNumeric)", numeric.CommandText);
            // The value 12m gives Value "12" and GenericType "numeric", while the decimal itself
            // goes into RawNumeric.
            Assert.Equal(new object[] { id, "Total", TypeCode.Decimal, "12", "numeric", 12m }, numeric.ParameterValues.Values);
            Assert.Equal("datetime", dateTime.ParameterValues["GenericType"]);
            Assert.Equal(date, dateTime.ParameterValues["RawDateTime"]);
            Assert.Equal("string", text.ParameterValues["GenericType"]);
            Assert.Equal(string.Empty, text.ParameterValues["RawString"]);
        }
        #endregion

        #region Audit items
        [Fact]
        public void AddItem_keeps_a_null_flattens_a_list_and_cuts_long_text()
        {
            var audit = new MessageAudit();

            // A null still adds an item, with TypeCode Empty and an empty Value.
            audit.AddItem("Missing", null);
            // A two-element list expands to Ids-1 and Ids-2, numbered from one, followed by
            // IdsCount.
            audit.AddItem("Ids", new List<int> { 7, 8 });
            // Value keeps 127 characters plus "...", 130 in all, while RawValue keeps all 200.
            audit.AddItem("Long", new string('x', 200));
            // A list holding one null still gives Notes-1, typed Empty, and NotesCount.
            audit.AddItem("Notes", new object[] { null });

            Assert.Equal(new[] { "Missing", "Ids-1", "Ids-2", "IdsCount", "Long", "Notes-1", "NotesCount" }, audit.Items.Select(item => item.Name));
            Assert.Equal(TypeCode.Empty, audit.Items[0].TypeCode);
            Assert.Equal(string.Empty, audit.Items[0].Value);
            Assert.Equal("8", audit.Items[2].Value);
            // The count is kept as the int 2 in RawValue.
            Assert.Equal(2, audit.Items[3].RawValue);
            Assert.Equal(new string('x', 127) + "...", audit.Items[4].Value);
            Assert.Equal(200, ((string)audit.Items[4].RawValue).Length);
            Assert.Equal(TypeCode.Empty, audit.Items[5].TypeCode);
        }

        [Fact]
        public void ApplyInvariants_requires_a_message_type_and_named_items()
        {
            // A fresh audit has no message type, so ApplyInvariants throws.
            var audit = new MessageAudit();

            Assert.Throws<InvariantException>(() => audit.ApplyInvariants());

            audit.MessageType = "OrderCompleted";
            // An item added straight to Items bypasses AddItem and has no name, which
            // ApplyInvariants refuses even once the type is set.
            audit.Items.Add(new MessageAuditItem());

            Assert.Throws<InvariantException>(() => audit.ApplyInvariants());
        }

        [Fact]
        public void GetNumericValue_turns_a_boolean_into_one_and_refuses_text()
        {
            var audit = new MessageAudit();

            // The boolean true converts to 1m. A string item reports HasStringValue, and
            // GetNumericValue on it throws a message naming the item.
            audit.AddItem("Paid", true);
            audit.AddItem("Note", "text");

            Assert.Equal(1m, audit.Items[0].GetNumericValue());
            Assert.True(audit.Items[1].HasStringValue());
            Assert.Contains("Note", Assert.Throws<InvalidOperationException>(() => audit.Items[1].GetNumericValue()).Message);
        }

        [Fact]
        public void Exception_and_SystemError_record_what_went_wrong()
        {
            MessageAudit exceptionAudit;

            // The exception is thrown from this test method, and the audit's Class item records
            // the throwing class as AuditingTests.
            try
            {
                throw new ArgumentException("bad argument");
            }
            catch (ArgumentException ex)
            {
                exceptionAudit = MessageAudit.Exception(ex, "c-1");
            }

            exceptionAudit.ApplyInvariants();
            // Exception audits use the fixed type SystemException, keep the given correlation id
            // and pass ApplyInvariants.
            Assert.Equal("SystemException", exceptionAudit.MessageType);
            Assert.Equal("c-1", exceptionAudit.CorrelationId);
            Assert.Equal(typeof(AuditingTests).FullName, exceptionAudit.Items.Single(item => item.Name == "Class").Value);
            Assert.Equal("bad argument", exceptionAudit.Items.Single(item => item.Name == "Message").Value);

            // The audit records the passed object's type by assembly-qualified name in RawValue,
            // and the details under Text.
            var errorAudit = MessageAudit.SystemError(this, "failed", "details");

            Assert.Equal("SystemError", errorAudit.MessageType);
            Assert.Equal(typeof(AuditingTests).AssemblyQualifiedName, errorAudit.Items.Single(item => item.Name == "AssemblyQualifiedName").RawValue);
            Assert.Equal("details", errorAudit.Items.Single(item => item.Name == "Text").Value);
        }
        #endregion
    }
}
