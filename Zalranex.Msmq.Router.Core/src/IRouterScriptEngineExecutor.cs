/*
 * Contract that binds to a loaded script engine before answering destination queries.
 */
using System.Messaging;

namespace Zalranex.Msmq.Router.Core
{
    public interface IRouterScriptEngineExecutor
    {
        void Init(IScriptEngine scriptEngine);
        string GetDestQueueByMessage(Message message);
    }
}
