/*
 * Plain data class with one settable string, Comment, which defaults to null.
 */
namespace PublishSubscribe.Messages
{
    public class WorkDoneEvent
    {
        public string Comment { get; set; }
    }
}
