/*
 * Sends a message to a path given on each call, opening and disposing a queue handle every time
 * and enlisting the send in the caller's transaction.
 */
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public class QueueWriter : IQueueWriter
    {
        public void WriteMessage(string queueWritePath, MessageQueueTransaction trans, Message message)
        {
            using (var queue = new MessageQueue(queueWritePath))
            {
                queue.Send(message, trans);
            }
        }
    }
}
