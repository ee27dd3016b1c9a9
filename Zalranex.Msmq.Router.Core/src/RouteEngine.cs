/*
 * Drains a source queue on a timer, moving each message to the queue that the route decider picks.
 * Each message is received and sent in one MSMQ transaction, so a failed route rolls back and
 * leaves the message in the source queue. A lock keeps drains and disposal from running at the
 * same time, and Start must be called before any message is routed.
 */
using System;
using System.Messaging;
using System.Reflection;
using System.Threading;
using System.Timers;

using log4net;

namespace Zalranex.Msmq.Router.Core
{
    public class RouteEngine : IRouteEngine
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IQueueReader queueReader;
        private readonly IQueueWriter queueWriter;
        private readonly IRouteDecider routeDecider;
        private readonly System.Timers.Timer timer;
        private readonly object drainLock = new object();
        /// <summary>
        /// This is volatile because Stop writes it on one thread while the drain loop reads it on
        /// the timer's thread.
        /// </summary>
        private volatile bool running;

        public RouteEngine(IQueueReader queueReader, IQueueWriter queueWriter, IRouteDecider routeDecider, double checkInterval)
        {
            this.queueReader = queueReader;
            this.queueWriter = queueWriter;
            this.routeDecider = routeDecider;

            timer = new System.Timers.Timer(checkInterval);
            timer.Elapsed += OnTimerTick;
        }

        public void Start()
        {
            running = true;
            timer.Start();
        }
        public void Stop()
        {
            // Clearing the flag ends a running drain after its current message. A tick that was
            // already queued finds the flag false and exits without restarting the timer.
            running = false;
            timer.Stop();
        }

        /// <summary>
        /// The timer is stopped for the whole drain so ticks never overlap, and restarted
        /// afterwards whatever happened, unless the engine was stopped meanwhile.
        /// </summary>
        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            Logger.Debug("Entered OnTimerTick");
            lock (drainLock)
            {
                timer.Stop();
                // Drains the queue one message per transaction until a read finds nothing, any error
                // occurs or the engine is stopped.
                while (running)
                {
                    using (var trans = new MessageQueueTransaction())
                    {
                        try
                        {
                            trans.Begin();
                            Message message;
                            if (!queueReader.ReadMessage(trans, out message))
                            {
                                // An empty read ends this drain without a commit.
                                break;
                            }
                            var destQueuePath = routeDecider.GetDestQueuePathByMessage(message);

                            Logger.DebugFormat("About to route message to queue [{0}]", destQueuePath);
                            // The send joins the same transaction as the receive, so the commit
                            // moves the message in one step.
                            queueWriter.WriteMessage(destQueuePath, trans, message);

                            trans.Commit();
                        }
                        catch (MessageQueueException ex)
                        {
                            // A timeout on an empty queue is the normal way a drain ends, so only
                            // other error codes are logged.
                            if (ex.MessageQueueErrorCode != MessageQueueErrorCode.IOTimeout) Logger.Error("Failed to route message", ex);
                            // Aborting puts the received message back on the source queue, and the
                            // next tick tries it again, so a message that keeps failing is retried
                            // at every interval.
                            trans.Abort();

                            break;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Failed to route message - not an msmq excpetion", ex);
                            trans.Abort();
                            break;
                        }
                    }
                }
                // The timer restarts only if Stop was not called during the drain; otherwise this
                // would undo the Stop.
                if (running) timer.Start();
            }
        }

        public void Dispose()
        {
            // Calling Stop first makes a drain in progress exit after its current message, which
            // releases the lock soon.
            Stop();
            // Waits for a running drain, so the reader is not disposed under it.
            lock (drainLock)
            {
                timer.Dispose();
                queueReader.Dispose();
            }
        }
    }
}
