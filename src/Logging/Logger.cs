using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Google.Play.Games.Logging
{
    /// <summary>
    /// Writes log lines, each with its level and the logger's name, to standard error.
    /// </summary>
    public class Logger
    {
        private readonly string _name;

        private Logger(string name)
        {
            this._name = name;
        }

        /// <summary>
        /// Creates a logger named after the class whose code calls this, such as a static field's
        /// initializer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Logger ForEnclosingType()
        {
            return new Logger(new StackFrame(1).GetMethod()?.DeclaringType?.FullName);
        }

        /// <summary>
        /// Logs one sentence; its parts are joined with a space.
        /// </summary>
        public void Debug(params string[] messageParts) => this.Write("DEBUG", messageParts);

        /// <inheritdoc cref="Debug"/>
        public void Info(params string[] messageParts) => this.Write("INFO", messageParts);

        /// <inheritdoc cref="Debug"/>
        public void Warn(params string[] messageParts) => this.Write("WARN", messageParts);

        private void Write(string level, string[] messageParts)
        {
            Console.Error.WriteLine($"{DateTime.Now:O} {level} {this._name}: {string.Join(" ", messageParts)}");
        }
    }
}
