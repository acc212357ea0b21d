using System.Collections.Generic;

namespace Belvara.Components.Command
{
    /// <summary>A named step the program runs; results for later steps go into its options.</summary>
    public abstract class AbstractCommand
    {
        protected AbstractCommand(string name)
        {
            Name = name;
            CommandOptions = new CommandOptions();
        }

        public string Name { get; private set; }

        public CommandOptions CommandOptions { get; private set; }

        public abstract void Execute();
    }

    /// <summary>Named values of a command.</summary>
    public class CommandOptions
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetValue(string name, object value)
        {
            values[name] = value;
        }

        /// <summary>The value stored under the name, or null.</summary>
        public object GetValue(string name)
        {
            values.TryGetValue(name, out var value);
            return value;
        }
    }
}
