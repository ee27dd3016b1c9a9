/*
 * Binds to a loaded engine by fetching its GetDestQueuePathByMessage callable, then calls it with
 * each message and returns the result as a string. Init must run before any query.
 */
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public class RouterScriptEngineExecutor : IRouterScriptEngineExecutor
    {
        private IScriptEngine myScriptEngine;

        private dynamic methodHandler;

        public void Init(IScriptEngine scriptEngine)
        {
            myScriptEngine = scriptEngine;
            methodHandler = scriptEngine.GetMethodByName("GetDestQueuePathByMessage");
        }

        public string GetDestQueueByMessage(Message message)
        {
            return methodHandler(message);
        }
    }
}
