/*
 * Loads the console program's shipped config from the test output folder and lets its unity
 * section register types in a fresh container. It then empties the two queues the config routes
 * between, resolves the route engine and sends one message labelled invoices. The test expects
 * that message on the invoices queue with its label and body unchanged.
 */
using System;
using System.Configuration;
using System.IO;
using System.Messaging;

using Microsoft.Practices.Unity.Configuration;
using Unity;
using Xunit;

using Zalranex.Msmq.Router.Core;

namespace Zalranex.Msmq.Router.Tests
{
    public class ProgramConfigTests
    {
        [Fact]
        public void ShippedConfigAndScriptsRouteALabelledMessage()
        {
            // The file map points at the program's config beside the test binaries rather than at
            // the test host's own config.
            var map = new ExeConfigurationFileMap
            {
                ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zalranex.Msmq.Router.Console.exe.config")
            };
            // The cast holds only while the config declares its unity section with
            // UnityConfigurationSection as the handler.
            var section = (UnityConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("unity");
            var container = new UnityContainer();
            section.Configure(container);
            // Messages left by earlier runs of the program would be read first. The provider's Exists
            // answers false for every queue and its Purge fails on a missing one; a peek makes it.
            foreach (string path in new[] { @".\private$\router.inbound", @".\private$\router.invoices" })
            {
                using (var queue = new MessageQueue(path))
                {
                    try
                    {
                        // A zero timeout makes the peek return at once, and the exception it
                        // throws on an empty queue is ignored.
                        queue.Peek(TimeSpan.Zero);
                    }
                    catch (MessageQueueException)
                    {
                    }
                    queue.Purge();
                }
            }
            TestQueues.Send(@".\private$\router.inbound", "invoices", "shipped");

            Message routed;
            // Disposing the engine at the end of the block runs even when Receive throws.
            using (var engine = container.Resolve<IRouteEngine>())
            {
                engine.Start();
                // Waits up to 15 seconds, and a timeout throws MessageQueueException and fails the
                // test.
                routed = TestQueues.Receive(@".\private$\router.invoices", 15);
                engine.Stop();
            }
            Assert.Equal(new[] { "invoices", "shipped" }, new[] { routed.Label, routed.Body });
        }
    }
}
