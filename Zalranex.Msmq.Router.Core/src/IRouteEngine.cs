/*
 * Contract for a disposable routing loop that can be started and stopped.
 */
using System;

namespace Zalranex.Msmq.Router.Core
{
    public interface IRouteEngine : IDisposable
    {
        void Start();
        void Stop();
    }
}
