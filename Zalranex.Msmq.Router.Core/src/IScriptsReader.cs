/*
 * Contract that exposes the text of the data and logic scripts.
 */
namespace Zalranex.Msmq.Router.Core
{
    public interface IScriptsReader
    {
        string DataScript { get; }
        string LogicScript { get; }
    }
}
