/*
 * Sets up script-based routing when the object is built: the data script and then the logic script
 * run in one engine, and after that the executor is bound to the engine. Each routing request goes
 * to that executor, and failures are logged with the message and rethrown.
 */
using System;
using System.Messaging;
using System.Reflection;

using log4net;

namespace Zalranex.Msmq.Router.Core
{
    public class RouteDecider : IRouteDecider
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IRouterScriptEngineExecutor scriptExecutor;

        public RouteDecider(IScriptEngine scriptEngine, IRouterScriptEngineExecutor scriptExecutor, IScriptsReader scriptsReader)
        {
            scriptEngine.LoadScript(scriptsReader.DataScript);
            scriptEngine.LoadScript(scriptsReader.LogicScript);
            // Init must come after both loads, because the executor looks up its routing function
            // among the names the scripts defined.
            scriptExecutor.Init(scriptEngine);
            this.scriptExecutor = scriptExecutor;
        }

        public string GetDestQueuePathByMessage(Message message)
        {
            try
            {
                return scriptExecutor.GetDestQueueByMessage(message);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("error getting destination queue by message [{0}]", message), ex);
                // Rethrowing lets the route engine abort the transaction, so the message stays on
                // the source queue.
                throw;
            }
        }
    }
}
