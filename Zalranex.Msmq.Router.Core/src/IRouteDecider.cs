/*
 * Contract that maps a received message to a destination queue path.
 */
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public interface IRouteDecider
    {
        string GetDestQueuePathByMessage(Message message);
    }
}
