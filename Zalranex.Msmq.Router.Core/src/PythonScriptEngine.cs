/*
 * Hosts an IronPython engine with a single scope that every loaded script shares. Names defined by
 * one script stay visible to scripts loaded later, and they can be fetched as dynamic callables.
 */
using Microsoft.Scripting.Hosting;

using IronPython.Hosting;

namespace Zalranex.Msmq.Router.Core
{
    public class PythonScriptEngine : IScriptEngine
    {
        private readonly ScriptEngine scriptEngine;
        private readonly ScriptScope scriptScope;

        public PythonScriptEngine()
        {
            scriptEngine = Python.CreateEngine();
            scriptScope = scriptEngine.CreateScope();
        }

        public void LoadScript(string scriptContent)
        {
            // Runs the whole script at once, and its definitions remain in the shared scope.
            scriptEngine.Execute(scriptContent, scriptScope);
        }
        public dynamic GetMethodByName(string methodName)
        {
            return scriptScope.GetVariable(methodName);
        }
    }
}
