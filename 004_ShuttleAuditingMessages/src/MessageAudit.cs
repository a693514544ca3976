/*
 * Builds audit event messages that carry a correlation id, a message type, an audit date and a
 * list of named items. The static factories Exception and SystemError create an instance and fill
 * its items through the AddItem extension, which flattens and truncates each value. Shorter
 * overloads pass empty strings for the omitted text and correlation id. SystemError looks up the
 * stack to record which method outside this class asked for the audit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Shuttle.Core.Infrastructure;
using Shuttle.ESB.Core;

namespace Shuttle.Auditing.Messages
{
    public class MessageAudit : IEventMessage
    {
        public MessageAudit()
        {
            Items = new List<MessageAuditItem>();
            // Local time from DateTime.Now, not UTC; callers may overwrite it after construction.
            AuditDate = DateTime.Now;
        }

        public string CorrelationId { get; set; }
        public string MessageType { get; set; }
        public DateTime AuditDate { get; set; }
        public List<MessageAuditItem> Items { get; set; }

        public static MessageAudit Exception(Exception ex)
        {
            // An empty string rather than null stands for "no correlation".
            return Exception(ex, string.Empty);
        }

        public static MessageAudit Exception(Exception ex, string correlationId)
        {
            Guard.AgainstNull(ex, "ex");

            var @event = new MessageAudit
                {
                    CorrelationId = correlationId,
                    MessageType = "SystemException"
                };

            // Items are added in this fixed order, so Class and Method always follow Source.
            @event.AddItem("Source", ex.Source);
            // TargetSite is null for an exception that was never thrown; Class and Method are
            // then kept as null values.
            @event.AddItem("Class", ex.TargetSite?.DeclaringType?.ToString());
            @event.AddItem("Method", ex.TargetSite?.ToString());
            @event.AddItem("Type", ex.GetType().FullName);
            @event.AddItem("Message", ex.Message);
            @event.AddItem("StackTrace", ex.StackTrace);
            // AddItem truncates each Value text to 130 characters, so long stack traces and the
            // full Text survive only in RawValue.
            @event.AddItem("Text", ex.ToString());

            return @event;
        }

        public static MessageAudit SystemError(object source, string message)
        {
            return SystemError(source, message, string.Empty, string.Empty);
        }

        public static MessageAudit SystemError(object source, string message, string text)
        {
            return SystemError(source, message, text, string.Empty);
        }

        public static MessageAudit SystemError(object source, string message, string text, string correlationId)
        {
            Guard.AgainstNull(source, "source");

            // The first frame outside this class is the caller, past the shorter overloads.
            var stackFrame = new StackTrace().GetFrames().First(frame => frame.GetMethod().DeclaringType != typeof(MessageAudit));

            var @event = new MessageAudit
                {
                    CorrelationId = correlationId,
                    MessageType = "SystemError"
                };

            // Only the source object's type is recorded, never the object's own state.
            @event.AddItem("AssemblyQualifiedName", source.GetType().AssemblyQualifiedName);
            // The method of the caller frame found above, for example the method that called
            // SystemError(this, "...").
            @event.AddItem("Method", stackFrame.GetMethod().ToString());
            @event.AddItem("Message", message);
            @event.AddItem("Text", text);
            // Captured here, so this trace also includes this method and any overloads that led to
            // it.
            @event.AddItem("StackTrace", Environment.StackTrace);

            return @event;
        }
    }
}
