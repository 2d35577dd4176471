using System;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>A command over an execute delegate and an optional can-execute delegate.</summary>
    public class HardCommand : ICommand
    {
        private readonly Func<bool> _canExecute;
        private readonly Action _execute;

        public HardCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// With no can-execute delegate, the command can always execute.
        /// </summary>
        public bool CanExecute() => _canExecute == null || _canExecute();

        public void Execute() => _execute();

        /// <summary>
        /// Nothing raises this on its own. Callers call it when CanExecute's result may have
        /// changed.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
