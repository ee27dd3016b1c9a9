/*
 * Receives messages from one MSMQ queue under a transaction supplied by the caller, waiting up to
 * a fixed timeout for each one.
 */
using System;
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public class QueueReader : IQueueReader
    {
        private readonly MessageQueue queue;
        private readonly TimeSpan queueTimeout;

        /// <summary>
        /// Opens the queue for receiving only; by default each read waits one second.
        /// </summary>
        public QueueReader(string queuePath, double queueTimeoutInMilli = 1000) :
            this(new MessageQueue(queuePath, QueueAccessMode.Receive), TimeSpan.FromMilliseconds(queueTimeoutInMilli))
        {
        }

        public QueueReader(MessageQueue queue, TimeSpan queueTimeout)
        {
            this.queue = queue;
            this.queueTimeout = queueTimeout;
            // Asks MSMQ to fill in the sender id and source machine on received messages.
            this.queue.MessageReadPropertyFilter.SenderId = true;
            this.queue.MessageReadPropertyFilter.SourceMachine = true;
        }

        public bool ReadMessage(MessageQueueTransaction trans, out Message message)
        {
            // If no message arrives within the timeout, Receive throws a MessageQueueException
            // with code IOTimeout, and the caller treats that as an empty queue.
            message = queue.Receive(queueTimeout, trans);
            if (message != null)
            {
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            queue.Dispose();
        }
    }
}
