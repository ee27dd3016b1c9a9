/*
 * Contract for receiving one message inside a caller's transaction.
 */
using System;
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public interface IQueueReader : IDisposable
    {
        bool ReadMessage(MessageQueueTransaction trans, out Message message);
    }
}
