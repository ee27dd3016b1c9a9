/*
 * Helpers shared by the tests. They give each test unique private queue paths on the local machine
 * and send and receive string messages with a label. They also write the two scripts to a new
 * temporary folder and build a RouteEngine from a queue reader, a queue writer and a script-driven
 * RouteDecider over those files.
 */
using System;
using System.IO;
using System.Messaging;

using Zalranex.Msmq.Router.Core;

namespace Zalranex.Msmq.Router.Tests
{
    /// <summary>
    /// Queues of the local server and script files for one test each.
    /// </summary>
    internal static class TestQueues
    {
        public static string NewPath()
        {
            // The N format gives 32 hex digits without hyphens, so the path is unique to one call.
            return @".\private$\router.test." + Guid.NewGuid().ToString("N");
        }

        public static void Send(string queuePath, string label, string body)
        {
            using (var queue = new MessageQueue(queuePath))
            {
                // The body comes first and the label second.
                queue.Send(body, label);
            }
        }

        /// <summary>
        /// Throws a MessageQueueException when no message arrives in time.
        /// </summary>
        public static Message Receive(string queuePath, double seconds)
        {
            using (var queue = new MessageQueue(queuePath))
            {
                // With string as its target type, the formatter can turn the body back into the
                // string that was sent.
                queue.Formatter = new XmlMessageFormatter(new[] { typeof(string) });
                return queue.Receive(TimeSpan.FromSeconds(seconds));
            }
        }

        public static string WriteScripts(string dataScript, string logicScript)
        {
            // A new folder on each call keeps the scripts of one test apart from those of another.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "data.py"), dataScript);
            File.WriteAllText(Path.Combine(folder, "logic.py"), logicScript);
            return folder;
        }

        public static RouteEngine Engine(string inboundPath, PythonScriptEngine scriptEngine, string dataScript, string logicScript)
        {
            // These file names match the files WriteScripts just wrote.
            var scriptsReader = new FileScriptsReader(WriteScripts(dataScript, logicScript), "logic.py", "data.py");
            var routeDecider = new RouteDecider(scriptEngine, new RouterScriptEngineExecutor(), scriptsReader);
            return new RouteEngine(new QueueReader(inboundPath, 200), new QueueWriter(), routeDecider, 100);
        }
    }
}
