/*
 * Tests three helpers. ArgumentStringBuilder must quote arguments the way Windows command lines
 * are parsed. LogUtil.BackUpLogFileIfLarge must leave files alone while they stay under the limit.
 * Once any file reaches the limit, it renames the base log and its separator-named run logs to
 * .bak and removes the older backup. ToAsyncDisposable must dispose the wrapped object only once,
 * and must also accept a null receiver.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Hpe.Utils;
using Xunit;

namespace Google.Play.Games.GpuCheck.Tests
{
    public class UtilsTest
    {
        [Fact]
        public void ArgumentStringBuilderQuotesByTheWindowsRules()
        {
            var args = new ArgumentStringBuilder();
            foreach (string arg in new[] { "plain", "two words", "say \"hi\"", @"C:\dir with space\", @"a\\b", "" })
            {
                args.Append(arg);
            }

            // Tracing each argument: plain stays bare, and two words is quoted. The inner quotes
            // in say "hi" become \". A trailing backslash before the closing quote is doubled,
            // giving space\\". a\\b has no space, so its backslashes stay bare. The empty string
            // becomes "".
            Assert.Equal(@"plain ""two words"" ""say \""hi\"""" ""C:\dir with space\\"" a\\b """"", args.ToString());
        }

        [Fact]
        public void BackUpLogFileIfLargeBacksUpTheLogAndItsRunFilesOnlyOverTheLimit()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string basePath = Path.Combine(dir, "gpu.log");
            File.WriteAllText(basePath, "base");
            File.WriteAllText(Path.Combine(dir, "gpu-run1.log"), "run");
            File.WriteAllText(Path.Combine(dir, "gpu-old.log.bak"), "old backup");
            File.WriteAllText(Path.Combine(dir, "other.log"), "other");

            // With "-" as separator, gpu-run1.log counts as a run log of gpu.log. Nothing is large
            // yet, so all four files stay as they are.
            LogUtil.BackUpLogFileIfLarge(basePath, new[] { "-" });
            Assert.Equal(4, Directory.GetFiles(dir).Length);
            Assert.True(File.Exists(basePath));

            using (var large = File.Create(Path.Combine(dir, "gpu-run2.log")))
            {
                // The run file is exactly MaxLogSize bytes long, so the test expects a file at the
                // limit to trigger the backup.
                large.SetLength(LogUtil.MaxLogSize);
            }

            LogUtil.BackUpLogFileIfLarge(basePath, new[] { "-" });

            // The base log and both run logs become .bak files, and gpu-old.log.bak is gone.
            // other.log is left alone because it does not match the base name.
            Assert.Equal(
                new[] { "gpu-run1.log.bak", "gpu-run2.log.bak", "gpu.log.bak", "other.log" },
                Directory.GetFiles(dir).Select(Path.GetFileName).Order());
            // The backup keeps the base log's earlier contents.
            Assert.Equal("base", File.ReadAllText(basePath + ".bak"));
        }

        [Fact]
        public async Task ToAsyncDisposableDisposesTheWrappedObjectOnce()
        {
            var disposable = new CountingDisposable();
            IAsyncDisposable adapter = disposable.ToAsyncDisposable();

            await adapter.DisposeAsync();
            await adapter.DisposeAsync();
            // An extension method can be called on a null reference, and disposing its adapter is
            // expected to do nothing and not throw.
            await ((IDisposable)null).ToAsyncDisposable().DisposeAsync();

            // Two DisposeAsync calls on the same adapter lead to only one Dispose.
            Assert.Equal(1, disposable.DisposeCount);
        }

        private sealed class CountingDisposable : IDisposable
        {
            public int DisposeCount { get; private set; }

            public void Dispose() => this.DisposeCount++;
        }
    }
}
