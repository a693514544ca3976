/*
 * Plain message carrying one settable Text string, which stays null unless a caller assigns it.
 */
namespace RequestResponse.Messages
{
    public class ReverseTextCommand
    {
        public string Text { get; set; }
    }
}
