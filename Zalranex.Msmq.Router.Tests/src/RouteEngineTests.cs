/*
 * Runs the route engine against fresh private queues, with Python scripts written for each test.
 * The first test routes by label through a data script dictionary, with a default for unknown
 * labels. The second shows that a script which raises leaves its message on the inbound queue
 * while the engine keeps reading. The third shows that Stop during a drain leaves later messages
 * unread. The last two read a script list named calls from C# to learn how often the script ran.
 */
using System.Collections;
using System.Messaging;
using System.Threading;

using Xunit;

using Zalranex.Msmq.Router.Core;

namespace Zalranex.Msmq.Router.Tests
{
    public class RouteEngineTests
    {
        [Fact]
        public void RoutesEachMessageToTheQueueTheScriptChoseForItsLabel()
        {
            // Each path carries a new GUID, so messages from other tests or runs cannot be read
            // here.
            string inbound = TestQueues.NewPath(), orders = TestQueues.NewPath(), other = TestQueues.NewPath();
            TestQueues.Send(inbound, "orders", "first");
            // The label misc has no entry in Routes, so routes.get falls back to Default, which is
            // the other queue.
            TestQueues.Send(inbound, "misc", "second");
            // The logic script reads the data script's names as it loads, so it needs the data first.
            using (var engine = TestQueues.Engine(inbound, new PythonScriptEngine(),
                "Routes = {'orders': r'" + orders + "'}\nDefault = r'" + other + "'",
                "routes = dict(Routes)\ndef GetDestQueuePathByMessage(message):\n    return routes.get(message.Label, Default)"))
            {
                engine.Start();
                Message first = TestQueues.Receive(orders, 10);
                Message second = TestQueues.Receive(other, 10);
                engine.Stop();

                Assert.Equal(new[] { "orders", "first", "misc", "second" }, new[] { first.Label, first.Body, second.Label, second.Body });
            }
            // A timeout on the inbound queue shows that both messages were taken off it.
            Assert.Throws<MessageQueueException>(() => TestQueues.Receive(inbound, 0.5));
        }

        [Fact]
        public void LeavesAMessageWhoseScriptRaisesOnTheInboundQueueAndKeepsTicking()
        {
            string inbound = TestQueues.NewPath();
            TestQueues.Send(inbound, "unroutable", "body");
            var scriptEngine = new PythonScriptEngine();
            using (var engine = TestQueues.Engine(inbound, scriptEngine, "calls = []",
                "def GetDestQueuePathByMessage(message):\n    calls.append(message.Label)\n    raise ValueError('no route')"))
            {
                // The script's calls list is fetched through GetMethodByName, and the loop below
                // re-reads its Count as the script appends labels.
                var calls = (ICollection)scriptEngine.GetMethodByName("calls");
                engine.Start();
                // Polls up to 100 times at 100 ms each. Two calls mean the same message was read
                // again after the script raised.
                for (int wait = 0; wait < 100 && calls.Count < 2; wait++)
                {
                    Thread.Sleep(100);
                }
                engine.Stop();

                Assert.True(calls.Count >= 2);
            }
            // The message is still on the inbound queue after Stop, so the failed routing did not
            // consume it.
            Assert.Equal("unroutable", TestQueues.Receive(inbound, 5).Label);
        }

        [Fact]
        public void StopDuringADrainKeepsTheEngineStopped()
        {
            string inbound = TestQueues.NewPath(), dest = TestQueues.NewPath();
            TestQueues.Send(inbound, "first", "body");
            var scriptEngine = new PythonScriptEngine();
            using (var engine = TestQueues.Engine(inbound, scriptEngine, "calls = []",
                "def GetDestQueuePathByMessage(message):\n    calls.append(message.Label)\n    return r'" + dest + "'"))
            {
                var calls = (ICollection)scriptEngine.GetMethodByName("calls");
                engine.Start();
                // Polls every 10 ms, up to 1000 times, until the script has run once.
                for (int wait = 0; wait < 1000 && calls.Count < 1; wait++)
                {
                    Thread.Sleep(10);
                }
                // The drain is still under way: the script was called, the next read has not ended.
                engine.Stop();
                // Waits before and after sending, so an engine still running would have time to
                // take the second message.
                Thread.Sleep(500);
                TestQueues.Send(inbound, "second", "body");
                Thread.Sleep(1000);

                // The second message is still on the inbound queue, so no read happened after
                // Stop.
                Assert.Equal("second", TestQueues.Receive(inbound, 5).Label);
            }
        }
    }
}
