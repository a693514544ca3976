/*
 * Declares the calls that register a node's capabilities; each takes the inbox work queue URI
 * along with the machine name, host name and IP addresses, except RegisterMachine, which takes
 * only a machine name.
 */
namespace Shuttle.Auditing
{
    public interface ICapabilityRepository
    {
        void RegisterDistributor(string inboxWorkQueueUri, string machineName, string hostName, string ipAddresses);
        void RegisterWorker(string inboxWorkQueueUri, string distributorControlInboxWorkQueueUri, string machineName, string hostName, string ipAddresses);
        void RegisterMessageTypeHandler(string inboxWorkQueueUri, string messageType, string machineName, string hostName, string ipAddresses);
        /// <summary>
        /// A sender registration also records the recipient's inbox work queue URI next to the
        /// message type.
        /// </summary>
        void RegisterMessageTypeSender(string inboxWorkQueueUri, string messageType, string recipientInboxWorkQueueUri, string machineName, string hostName, string ipAddresses);
        void RegisterMessageTypePublisher(string inboxWorkQueueUri, string messageType, string machineName, string hostName, string ipAddresses);
        void RegisterMachine(string machineName);
    }
}
