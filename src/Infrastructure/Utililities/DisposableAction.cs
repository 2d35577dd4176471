using System;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>Runs an action once when disposed.</summary>
    public sealed class DisposableAction : IDisposable
    {
        private Action _action;

        public DisposableAction(Action action) => _action = action;

        public void Dispose()
        {
            _action?.Invoke();
            // Clearing the action makes a second Dispose do nothing.
            _action = null;
        }
    }
}
