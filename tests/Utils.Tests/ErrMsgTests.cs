/*
 * Drives ErrMsg through MessageLoop.Run, which calls the show delegate inside a message loop and
 * hands each visible dialog to a callback that reads its controls and clicks a button. The
 * constructor routes the static LogError hook into m_log, and Dispose clears that hook, shutup and
 * the m_answerOk subscription, since all three are static and would otherwise carry into the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Utils;
using Wintellect.PowerCollections;
using Xunit;

namespace Utils.Tests
{
    public class ErrMsgTests : IDisposable
    {
        private readonly List<LogErrorEventArgs> m_log = new List<LogErrorEventArgs>();
        /// <summary>
        /// Answers a prompt with OK before any dialog appears; kept in a field so Dispose can
        /// unsubscribe the same delegate.
        /// </summary>
        private readonly ErrMsg.TBeforeErrorMessageEventHandler m_answerOk = args => args.DialogResult = DialogResult.OK;

        public ErrMsgTests()
        {
            ErrMsg.LogError = (sender, args) => m_log.Add(args);
        }

        public void Dispose()
        {
            ErrMsg.LogError = null;
            ErrMsg.shutup = false;
            ErrMsg.BeforeErrorMessage -= m_answerOk;
        }

        /// <summary>
        /// Walks the control tree depth first, a parent before its children, so buttons inside
        /// panels are found too.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in AllControls(c)) yield return inner;
            }
        }

        private static Button FindButton(ErrMsg dialog, string caption)
        {
            // Single fails the test when no button, or more than one, carries the caption.
            return AllControls(dialog).OfType<Button>().Single(b => b.Text == caption);
        }

        [Fact]
        public void AskShowsItsIconAndButtonsAndTheDetailsAndReturnsTheClickedAnswer()
        {
            int closedHeight = 0, openHeight = 0;
            bool hiddenWhileUp = false;
            var result = MessageLoop.Run(() => ErrMsg.Show("Сохранить?", ErrFlags.Ask, "подробности"), dialog =>
            {
                // Read while the dialog is up; the test expects it set here and cleared once Show
                // returns.
                hiddenWhileUp = ProgressObject.globalHideFlag;
                Assert.NotNull(AllControls(dialog).OfType<PictureBox>().Single().Image);
                Assert.Equal(new[] { "Да", "Нет", "Подробнее >>>" },
                    AllControls(dialog).OfType<Button>().Select(b => b.Text).OrderBy(t => t).ToArray());
                closedHeight = dialog.Height;
                // The details button flips its caption between ">>>" and "<<<", grows the form and
                // shows the details box; the second click restores the height.
                FindButton(dialog, "Подробнее >>>").PerformClick();
                openHeight = dialog.Height;
                Assert.True(AllControls(dialog).OfType<TextBox>().Single(t => t.Text == "подробности").Visible);
                FindButton(dialog, "Подробнее <<<").PerformClick();
                Assert.Equal(closedHeight, dialog.Height);
                FindButton(dialog, "Да").PerformClick();
            });
            Assert.Equal(DialogResult.Yes, result);
            Assert.True(openHeight > closedHeight);
            Assert.True(hiddenWhileUp);
            Assert.False(ProgressObject.globalHideFlag);
        }

        [Fact]
        public void CustomButtonsReturnTheResultPairedWithTheClickedCaption()
        {
            var buttons = new List<Pair<string, DialogResult>>
            {
                new Pair<string, DialogResult>("Первый", DialogResult.Abort),
                new Pair<string, DialogResult>("Второй", DialogResult.Ignore),
            };
            // The result is the DialogResult paired with the clicked caption, here Ignore for
            // "Второй".
            var result = MessageLoop.Run(() => ErrMsg.Show("Выберите", ErrFlags.EnterButtonName, buttons),
                dialog => FindButton(dialog, "Второй").PerformClick());
            Assert.Equal(DialogResult.Ignore, result);
        }

        [Fact]
        public void TheWideFormTakesThreeQuartersOfTheScreen()
        {
            int width = 0;
            MessageLoop.Run(() => ErrMsg.Show("широко", ErrFlags.Info, "", "", 10.2, true), dialog =>
            {
                width = dialog.Width;
                FindButton(dialog, "OK").PerformClick();
            });
            // Integer division comes first: a 1366-pixel working area gives 1366 / 4 = 341, times
            // 3 = 1023.
            Assert.Equal(Screen.PrimaryScreen.WorkingArea.Width / 4 * 3, width);
        }

        [Fact]
        public void AHandlerAnswersForTheUserShutupShowsNothingAndNoLoopGivesCancel()
        {
            string seen = null;
            ErrMsg.TBeforeErrorMessageEventHandler record = args => seen = args.Text;
            ErrMsg.BeforeErrorMessage += record;
            try
            {
                // Without a running message loop Show returns Cancel at once, raising no
                // BeforeErrorMessage and leaving the hide flag clear.
                Assert.Equal(DialogResult.Cancel, ErrMsg.Show("без цикла"));
                Assert.Null(seen);
                Assert.False(ProgressObject.globalHideFlag);

                // With shutup the handler still sees the text, yet Show returns Cancel; the
                // callback closes any dialog that does come up.
                ErrMsg.shutup = true;
                Assert.Equal(DialogResult.Cancel, MessageLoop.Run(() => ErrMsg.Show("молчим"), dialog => dialog.Close()));
                Assert.Equal("молчим", seen);
                ErrMsg.shutup = false;

                // A handler that sets DialogResult decides the result itself, so Ask returns OK
                // and the hide flag stays clear.
                ErrMsg.BeforeErrorMessage += m_answerOk;
                Assert.Equal(DialogResult.OK, MessageLoop.Run(() => ErrMsg.Show("отвечу сам", ErrFlags.Ask), dialog => dialog.Close()));
                Assert.Equal("отвечу сам", seen);
                Assert.False(ProgressObject.globalHideFlag);
            }
            finally
            {
                ErrMsg.BeforeErrorMessage -= record;
            }
        }

        [Fact]
        public void ShowErrorLogsTheFormattedTextAndShowsTheErrorDialog()
        {
            // The message holds a backslash followed by n; the logged text has a real line break
            // there, so ShowError converts it.
            var ex = new InvalidOperationException("сбой\\nвторая строка", new Exception("внутри"));
            string details = null;
            MessageLoop.Run(() => { ErrMsg.ShowError("Загрузка", ex, true); return 0; }, dialog =>
            {
                details = string.Join("|", AllControls(dialog).OfType<TextBox>().Select(t => t.Text));
                FindButton(dialog, "OK").PerformClick();
            });
            // The overload taking true logged exactly one entry, tagged "выводош", and the inner
            // exception text appears both in the log and in the dialog's text boxes.
            var entry = Assert.Single(m_log);
            Assert.Equal("выводош", entry.ObjType);
            Assert.StartsWith("Загрузка: сбой\nвторая строка", entry.Message);
            Assert.Contains("INNER EXCEPTION:внутри", entry.Message);
            Assert.Contains("INNER EXCEPTION:внутри", details);

            MessageLoop.Run(() => { ErrMsg.ShowError("Без лога", ex, "вызов"); return 0; },
                dialog => FindButton(dialog, "OK").PerformClick());
            // The overload taking a caller string showed the dialog but added no entry.
            Assert.Single(m_log);
        }

        [Fact]
        public void LogCallsReachTheHandlerWithTheirTagIdAndDuration()
        {
            ErrMsg.LogUnShownError("скрытая");
            ErrMsg.LogShownError("показанная");
            ErrMsg.LogEvent("документ", 42, "открыт", 150);
            ErrMsg.LogEvent("документ", 7, "закрыт");
            string text = ErrMsg.LogUnShownError(new Exception("ошибка"), "метод");

            // LogUnShownError tags "невывош", LogShownError "выводош", and LogEvent uses its first
            // argument as the tag.
            Assert.Equal(new[] { "невывош", "выводош", "документ", "документ", "невывош" }, m_log.Select(e => e.ObjType).ToArray());
            Assert.Equal("скрытая", m_log[0].Message);
            Assert.Equal(42, m_log[2].ObjId);
            Assert.Equal(150, m_log[2].Duration);
            Assert.Equal("открыт", m_log[2].Message);
            // Without a duration argument LogEvent records 0.
            Assert.Equal(0, m_log[3].Duration);
            // LogUnShownError with an exception returns the same text it logged, starting with
            // "Ошибка", the caller name and "MESSAGE:".
            Assert.Equal(text, m_log[4].Message);
            Assert.StartsWith("Ошибка метод MESSAGE: ошибка", text);
        }

        [Fact]
        public void OfThoseSendsAnItemOfAnotherTypeToErrMsgShow()
        {
            string seen = null;
            ErrMsg.TBeforeErrorMessageEventHandler record = args => { seen = args.Text; args.DialogResult = DialogResult.OK; };
            ErrMsg.BeforeErrorMessage += record;
            try
            {
                // "два" is not an int, so OfThose passes it to ErrMsg.Show, answered OK by the
                // handler, and keeps only 1 and 3.
                var items = MessageLoop.Run(() => All.OfThose<int>(1, "два", 3).ToArray(), dialog => dialog.Close());
                Assert.Equal(new[] { 1, 3 }, items.OrderBy(i => i).ToArray());
                Assert.NotNull(seen);
            }
            finally
            {
                ErrMsg.BeforeErrorMessage -= record;
            }
        }
    }
}
