/*
 * Plays the caller's part for the message and auditing libraries and prints what they build. It
 * creates a request and its reply, and prints the published events. It then audits the reply and
 * prints the header insert, one insert per item and a removal query. The audit is checked with
 * ApplyInvariants before any insert is built. One generated id ties the header row to every item
 * row, and no query is run against a database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PublishSubscribe.Messages;
using RequestResponse.Messages;
using Shuttle.Auditing;
using Shuttle.Auditing.Messages;
using Shuttle.Core.Data;

namespace Example
{
    /// <summary>
    /// Does the caller's part for the message and auditing libraries and prints what they give back.
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            // 001: a request and the reply that a responder would send back.
            var command = new ReverseTextCommand { Text = args.Length > 0 ? args[0] : "request and response" };
            // The responder's work is done inline by reversing the characters, so "abc" would give
            // "cba".
            var reply = new TextReversedEvent { ReversedText = new string(command.Text.Reverse().ToArray()) };

            Console.WriteLine("ReverseTextCommand.Text: {0}", command.Text);
            Console.WriteLine("TextReversedEvent.ReversedText: {0}", reply.ReversedText);

            // 002: the published events.
            Console.WriteLine("OrderCompletedEvent.OrderId: {0}", new OrderCompletedEvent { OrderId = Guid.NewGuid() }.OrderId);
            Console.WriteLine("WorkDoneEvent.Comment: {0}", new WorkDoneEvent { Comment = "work done" }.Comment);

            // 004 then 003: an audit of the reply and the inserts that store it.
            var audit = new MessageAudit { CorrelationId = "order-42", MessageType = typeof(TextReversedEvent).FullName };

            audit.AddItem("ReversedText", reply.ReversedText);
            audit.AddItem("Total", 99.5m);
            audit.AddItem("Due", new DateTime(2026, 12, 31));
            // A list is flattened into one item per element plus a count, here Lines-1, Lines-2
            // and LinesCount with raw value 2.
            audit.AddItem("Lines", new List<int> { 3, 5 });
            // A null value still adds an item, with TypeCode Empty and an empty Value.
            audit.AddItem("Discount", null);
            audit.ApplyInvariants();

            // Becomes the header's Id and every item row's MessageAuditId, which is what links
            // them.
            var id = Guid.NewGuid();

            Print(MessageAuditTableAccess.Add(id, audit));

            foreach (var item in audit.Items)
            {
                // Numeric is tested first, then date/time, and anything else takes the string
                // insert. So Total is stored in RawNumeric and Due in RawDateTime, each converted
                // value being passed in alongside the item.
                Print(item.HasNumericValue()
                          ? MessageAuditItemTableAccess.AddNumeric(id, item, item.GetNumericValue())
                          : item.HasDateTimeValue()
                                ? MessageAuditItemTableAccess.AddDateTime(id, item, item.GetDateTimeValue())
                                : MessageAuditItemTableAccess.AddString(id, item));
            }

            // Only filters whose Use flag is set reach the where clause. Here they are this
            // correlation id and an audit date more than thirty days back.
            var remove = new RemoveMessageAuditCommand
                {
                    UseCorrelationId = true,
                    CorrelationId = audit.CorrelationId,
                    UseEventDateBefore = true,
                    AuditDateBefore = DateTime.Now.AddDays(-30)
                };

            // Each criterion becomes an exists subquery on an item of that name. Its operator must
            // suit the field, and a mismatch such as Like on RawNumeric throws when Build runs.
            remove.EventDataCriteria.Add(new AuditDataCriteria { Name = "Total", SearchField = AuditDataSearchField.RawNumeric, SearchOperator = AuditDataSearchOperator.GreaterThan, SearchValue = "50" });
            remove.EventDataCriteria.Add(new AuditDataCriteria { Name = "ReversedText", SearchField = AuditDataSearchField.RawString, SearchOperator = AuditDataSearchOperator.Like, SearchValue = "%esnopser%" });

            Print(new RemoveMessageAuditQueryBuilder().Build(remove));
        }

        private static void Print(IQuery query)
        {
            Console.WriteLine();
            Console.WriteLine(query.CommandText);

            foreach (var parameter in query.ParameterValues)
            {
                Console.WriteLine("  @{0} = {1}", parameter.Key, parameter.Value);
            }
        }
    }
}
