using System;
using System.Windows.Input;

namespace mvvm
{
    /// <summary>
    /// A command that runs its action with the binding's parameter, as far as canExecute allows.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action<object> execute;
        private readonly bool canExecute;

        public Command(Action<object> execute, bool canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        // canExecute is fixed, so there is never a change to raise.
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return canExecute;
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
