/*
 * Contract for sending a message to a named queue within a transaction.
 */
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public interface IQueueWriter
    {
        void WriteMessage(string queueWritePath, MessageQueueTransaction trans, Message message);
    }
}
