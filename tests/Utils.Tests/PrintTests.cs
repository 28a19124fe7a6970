/*
 * Captures _print output through a trace listener writing into a StringWriter, and opens every
 * detail level with UInt64.MaxValue both before and after each test, since the filter is static.
 * TakeOutput flushes and then empties the buffer, so each assertion sees only what was written
 * since the last call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Utils;
using Xunit;

namespace Utils.Tests
{
    public class PrintTests : IDisposable
    {
        private readonly StringWriter m_out = new StringWriter();
        private readonly TextWriterTraceListener m_listener;

        public PrintTests()
        {
            m_listener = new TextWriterTraceListener(m_out);
            Trace.Listeners.Add(m_listener);
            _print.SetCurrentDetailFilter(UInt64.MaxValue);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(m_listener);
            _print.SetCurrentDetailFilter(UInt64.MaxValue);
        }

        private string TakeOutput()
        {
            m_listener.Flush();
            string text = m_out.ToString();
            m_out.GetStringBuilder().Clear();
            return text;
        }

        [Fact]
        public void OnlyTheLevelsTheFilterLetsThroughAreWritten()
        {
            // Only hi and raw pass, so the low and plain WriteFormatted lines produce nothing.
            _print.SetCurrentDetailFilter(_print.Priority.hi, _print.Priority.raw);
            _print.f_low("low {0}", 1);
            _print.WriteFormatted("normal");
            Assert.Equal("", TakeOutput());
            _print.f_hi("hi {0}", 2);
            _print._raw("raw");
            string text = TakeOutput();
            // Each written line carries the calling method's name followed by "@".
            Assert.Contains("OnlyTheLevelsTheFilterLetsThroughAreWritten@", text);
            Assert.Contains("hi 2", text);
            Assert.Contains("raw", text);

            _print.AddCurrentDetailFilter(_print.Priority.lowlow);
            // Without arguments the text comes out as given, even though "{}" is not a valid
            // format item.
            _print.f_lowlow("lowlow {}");
            Assert.Contains("lowlow {}", TakeOutput());
            _print.RemoveCurrentDetailFilter(_print.Priority.hi);
            _print.f_hi("hidden");
            Assert.Equal("", TakeOutput());
        }

        [Fact]
        public void SuspendLetsOnlyHiThroughAndResumeBringsBackNormal()
        {
            _print.suspend();
            _print.WriteFormatted("normal");
            _print.fstack("stack");
            _print.f_hi("hi");
            string text = TakeOutput();
            Assert.DoesNotContain("normal", text);
            Assert.DoesNotContain("stack", text);
            Assert.Contains("hi", text);

            // Resume restores a level set in which fstack passes but f_low does not, not the
            // all-levels filter from the constructor.
            _print.resume();
            _print.fstack("stack {0}", 1);
            _print.f_low("low");
            text = TakeOutput();
            Assert.Contains("stack 1", text);
            Assert.DoesNotContain("low", text);
        }

        [Fact]
        public void TheSecondTimeCallReportsTheIntervalAndTheHits()
        {
            // Calls alternate: the first of a pair records the time, the second writes "key:
            // interval:"; the hit count in that line grows by one with each report until
            // timeresethits zeroes it.
            _print.timeresethits();
            _print.time("key");
            Assert.Equal("", TakeOutput());
            _print.time("key");
            Assert.Contains("key: interval:", TakeOutput());
            _print.time("key");
            _print.time("key");
            Assert.Contains("(2 hit)", TakeOutput());
            _print.timeresethits();
            _print.time("key");
            _print.time("key");
            Assert.Contains("(1 hit)", TakeOutput());

            StartSample("sample");
            // The report appears only after a collection and the pending finalizers have run.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Contains("sample: interval:", TakeOutput());

            string a = "a", b = "b";
            Swapper.Swap(ref a, ref b);
            Assert.Equal("ba", a + b);
        }

        /// <summary>
        /// Kept out of line so the PrintSample is unreachable once this frame returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartSample(string key)
        {
            new PrintSample(key);
            Thread.Sleep(1);
        }
    }
}
