using System.Text;

namespace Google.Hpe.Utils
{
    /// <summary>
    /// Builds a command line that the Windows argument rules, which ProcessStartInfo.Arguments
    /// follows on every platform, split back into the arguments appended.
    /// </summary>
    public class ArgumentStringBuilder
    {
        private readonly StringBuilder _builder = new();

        /// <summary>
        /// Adds one argument, quoted and escaped where it needs to be.
        /// </summary>
        public void Append(string arg)
        {
            if (this._builder.Length > 0)
            {
                this._builder.Append(' ');
            }

            if (arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                this._builder.Append(arg);
                return;
            }

            this._builder.Append('"');
            int backslashes = 0;
            foreach (char c in arg)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes are literal unless they precede a quote, where each one is doubled
                // and the quote itself escaped.
                this._builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                this._builder.Append(c);
                backslashes = 0;
            }

            // Backslashes before the closing quote are doubled so that it stays a quote.
            this._builder.Append('\\', backslashes * 2);
            this._builder.Append('"');
        }

        public override string ToString() => this._builder.ToString();
    }
}
