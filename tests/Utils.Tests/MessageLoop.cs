using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Utils.Tests
{
    internal static class MessageLoop
    {
        private static readonly BlockingCollection<Action> s_uiWork = StartUiThread();

        /// <summary>
        /// Under Mono a message loop on a second thread gets no timer ticks, so every loop runs on
        /// this one STA thread, one after another.
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            var work = new BlockingCollection<Action>();
            var thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return work;
        }

        /// <summary>
        /// Runs show inside a message loop; each time an ErrMsg is up, onDialog gets it.
        /// </summary>
        public static T Run<T>(Func<T> show, Action<ErrMsg> onDialog)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            s_uiWork.Add(() =>
            {
                var start = new System.Windows.Forms.Timer { Interval = 1 };
                var watch = new System.Windows.Forms.Timer { Interval = 50 };
                start.Tick += (s, e) =>
                {
                    start.Stop();
                    watch.Start();
                    try { result = show(); } catch (Exception ex) { error = ex; }
                    watch.Stop();
                    Application.ExitThread();
                };
                watch.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ErrMsg>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    watch.Stop();
                    try { onDialog(dialog); } catch (Exception ex) { error = ex; dialog.Close(); }
                    watch.Start();
                };
                start.Start();
                // Mono raises Application.ApplicationExit as each loop ends.
                try { Application.Run(); } catch (Exception ex) { error = ex; }
                done.Set();
            });
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "the message loop did not end");
            if (error != null) throw error;
            return result;
        }
    }
}
