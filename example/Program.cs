/*
 * Parses command-line ranges into a merged interval set, lists them with their totals, writes the
 * listing to a temporary store, logs one event and then shows the read-back text in a dialog. The
 * dialog is opened from a timer tick so that it runs inside the message loop that Application.Run
 * starts.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Utils;
using Utils.Intervals;

namespace Example
{
    static class Program
    {
        /// <summary>
        /// Inserts ranges such as "1-5 3-8 20-22" into a TIntervals, keeps the result in a
        /// TTempStore and shows what was read back in an ErrMsg dialog.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Sends trace output, including the _print line written for each range in Parse, to
            // the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            ErrMsg.LogError = (sender, e) => Console.WriteLine("log [{0}] id {1}: {2}", e.ObjType, e.ObjId, e.Message);

            TIntervals intervals = Parse(args);
            var text = new StringBuilder();
            foreach (TInterval interval in intervals)
                text.AppendFormat("[{0}, {1}]\n", interval.Start, interval.End);
            // For "1-5 3-8 20-22" the first two ranges merge into [1, 8], giving 11 numbers in 2
            // intervals.
            text.AppendFormat("{0} numbers in {1} intervals", intervals.Count, intervals.CountIntervals);

            ITempStore store = TTempStore.GetStore("Example", ".txt");
            ((TTempStore)store).SaveFileWithName(text, "intervals");
            string readBack = Encoding.UTF8.GetString(store.GetFileByName("intervals"));
            ErrMsg.LogEvent("intervals", intervals.CountIntervals, store.FindFileByName("intervals"));

            var start = new Timer { Interval = 1 };
            start.Tick += (sender, e) =>
            {
                start.Stop();
                Console.WriteLine("dialog closed with {0}", ErrMsg.Show(readBack, ErrFlags.Info));
                Application.ExitThread();
            };
            start.Start();
            Application.Run();
        }

        static TIntervals Parse(string[] ranges)
        {
            var intervals = new TIntervals();
            foreach (string range in ranges)
            {
                string[] bounds = range.Split('-');
                // Takes the first and last piece of the split, so "7" alone becomes [7, 7].
                intervals.Insert(new TInterval(int.Parse(bounds[0]), int.Parse(bounds[bounds.Length - 1])));
                _print.WriteFormatted("inserted {0}", range);
            }
            return intervals;
        }
    }
}
