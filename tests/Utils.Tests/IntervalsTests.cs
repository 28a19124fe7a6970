/*
 * Checks TIntervals, which keeps sorted, non-overlapping intervals, merging same-tag neighbours
 * and carving room for a different tag, along with its queries, Remove and Clone.
 */
using System;
using System.Linq;
using Utils.Intervals;
using Xunit;

namespace Utils.Tests
{
    public class IntervalsTests
    {
        /// <summary>
        /// Inserts in the given order; later items meet the ones already merged.
        /// </summary>
        private static TIntervals Of(params TInterval[] items)
        {
            var set = new TIntervals();
            foreach (var item in items) set.Insert(item);
            return set;
        }

        private static string Text(TIntervals set)
        {
            return string.Join(" ", set.Cast<TInterval>().Select(i => string.Format("[{0},{1}]{2}", i.Start, i.End, i.Prorerty)));
        }

        [Fact]
        public void InsertMergesTheSameTagSplitsAnotherAndAnswersQueries()
        {
            // (3, 1) is read as [1, 3]; it touches [4, 6] and both carry the default tag 0, so
            // they join, as do the overlapping [10, 12] and [11, 20].
            var set = Of(new TInterval(3, 1), new TInterval(4, 6), new TInterval(10, 12), new TInterval(11, 20));
            Assert.Equal("[1,6]0 [10,20]0", Text(set));
            // Tag 5 differs, so [1, 6] splits around [2, 3].
            set.Insert(new TInterval(2, 3, 5));
            Assert.Equal("[1,1]0 [2,3]5 [4,6]0 [10,20]0", Text(set));

            Assert.Equal(4, set.CountIntervals);
            // 1 + 2 + 3 + 11 numbers across the four intervals.
            Assert.Equal(17, set.Count);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 10 }, set.GetNumbers().Take(7).ToArray());
            Assert.Same(set[1], set.isInInterval(3));
            Assert.Null(set.isInInterval(8));
            Assert.Same(set[2], set.GetNextInterval(set[1]));
            Assert.Same(set.First, set.GetPreviousInterval(set[1]));
            Assert.Null(set.GetNextInterval(set.Last));
            Assert.Throws<ArgumentOutOfRangeException>(() => set[4]);
        }

        [Fact]
        public void RemoveSplitsTrimsAndDropsIntervals()
        {
            var set = Of(new TInterval(1, 10, 2), new TInterval(20, 25));
            set.Remove(new TInterval(4, 6));
            Assert.Equal("[1,3]2 [7,10]2 [20,25]0", Text(set));
            // (22, 2) covers [2, 22]: it trims [1, 3] to [1, 1], drops [7, 10] and cuts 20 to 22
            // off the last interval.
            set.Remove(new TInterval(22, 2));
            Assert.Equal("[1,1]2 [23,25]0", Text(set));
        }

        [Fact]
        public void ACloneIsDeep()
        {
            var set = Of(new TInterval(1, 5, 1), new TInterval(8, 9, 2));
            var copy = (TIntervals)((ICloneable)set).Clone();
            set.First.End = 2;
            Assert.Equal("[1,5]1 [8,9]2", Text(copy));
        }

        [Fact]
        public void ASameTagIntervalBridgingTwoSwallowsTheSecond()
        {
            var set = Of(new TInterval(1, 3), new TInterval(6, 8), new TInterval(2, 7));
            Assert.Equal("[1,8]0", Text(set));
            Assert.Equal(8, set.Count);
        }

        [Fact]
        public void AnotherTagStartingInsideAnIntervalKeepsItsNumbers()
        {
            var set = Of(new TInterval(1, 5, 1), new TInterval(4, 8, 2));
            // Unlike the earlier tag-5 insert, here the existing interval keeps 4 and 5 and the
            // new one starts at 6.
            Assert.Equal("[1,5]1 [6,8]2", Text(set));
        }
    }
}
