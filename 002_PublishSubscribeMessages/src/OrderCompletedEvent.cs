/*
 * Plain data class holding one settable Guid, OrderId, with no behaviour.
 */
namespace PublishSubscribe.Messages
{
    using System;

    public class OrderCompletedEvent
    {
        public Guid OrderId { get; set; }
    }
}
