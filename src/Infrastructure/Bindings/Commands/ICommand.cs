using System;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    public interface ICommand
    {
        event EventHandler CanExecuteChanged;

        bool CanExecute();

        void Execute();

        /// <summary>
        /// Tells listeners that CanExecute may now return another result.
        /// </summary>
        void RaiseCanExecuteChanged();
    }
}
