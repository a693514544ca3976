/*
 * Plain message carrying one settable ReversedText string; nothing here computes, sets or checks
 * its value.
 */
namespace RequestResponse.Messages
{
    public class TextReversedEvent
    {
        public string ReversedText { get; set; }
    }
}
