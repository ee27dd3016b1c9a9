/*
 * Contract for running script text and then fetching a value it defined.
 */
namespace Zalranex.Msmq.Router.Core
{
    public interface IScriptEngine
    {
        void LoadScript(string scriptContent);
        dynamic GetMethodByName(string methodName);
    }
}
