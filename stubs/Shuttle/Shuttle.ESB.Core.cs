// Stand-in for the Shuttle.ESB.Core package, which no registry reached here serves: only the
// marker interfaces that the auditing messages implement.
namespace Shuttle.ESB.Core
{
    public interface IMessage
    {
    }

    public interface IEventMessage
    {
    }
}
