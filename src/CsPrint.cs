/*
 * Writes debug trace lines through System.Diagnostics.Trace, each tagged with a priority level and
 * checked against a 64-bit mask in which bit n lets level n through. The formatting helpers read
 * caller names and line numbers from the stack, put them in front of the message and hand the line
 * to _raw, which is where the mask is tested. A keyed stopwatch table measures the interval
 * between paired calls, and PrintSample uses it to time an object from construction to
 * finalization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Utils
{
	public class _print
	{
		/// <summary>
		/// Each value is a bit position in the filter mask, so values must stay below 64; a smaller
		/// number counts as a higher priority.
		/// </summary>
		public enum Priority
		{
			hi = 5,
			normal = 10,
			low = 20,
			lowlow = 60,
			time = 9,
			raw = 8,
		};
		private static Dictionary<string, Stopwatch> s_times = new Dictionary<string, Stopwatch>();
		private static Dictionary<string, int> s_hits = new Dictionary<string, int>();
		private static string s_lastTraceMethodName = null;
		/// <summary>
		/// All bits are set at start, so every level prints until a filter is set.
		/// </summary>
		private static UInt64 s_uLevelOfDetailFilter = UInt64.MaxValue;
		public static void SetCurrentDetailFilter(UInt64 _uLevel)
		{
			s_uLevelOfDetailFilter = _uLevel;
		}
		/// <summary>
		/// Replaces the mask with one holding only the listed levels; with no arguments the mask
		/// becomes zero and nothing prints.
		/// </summary>
		public static void SetCurrentDetailFilter(params Priority[] _levels)
		{
			UInt64 uTest = 0;
			foreach (Priority uItem in _levels)
			{
				uTest |= ((UInt64)1 << (int)uItem);
			}
			SetCurrentDetailFilter(uTest);
		}
		public static void SetCurrentDetailFilterHigherThan(Priority _level)
		{
			UInt64 uTest = 0;
			// Sets bits 0 through the given level. For normal (10) this gives (1<<11)-1, so hi,
			// raw, time and normal print while low and lowlow are dropped.
			uTest += ((UInt64)1 << ((byte)_level + 1)) - 1;
			SetCurrentDetailFilter(uTest);
		}
		public static void AddCurrentDetailFilter(byte _level)
		{
			s_uLevelOfDetailFilter |= ((UInt64)1 << _level);
		}
		public static void AddCurrentDetailFilter(Priority _level)
		{
			AddCurrentDetailFilter((byte)_level);
		}
		public static void RemoveCurrentDetailFilter(byte _level)
		{
			s_uLevelOfDetailFilter &= ~((UInt64)(1) << _level);
		}
		public static void RemoveCurrentDetailFilter(Priority _level)
		{
			RemoveCurrentDetailFilter((byte)_level);
		}

		public static void _raw(String _str, byte _level)
		{
			if (((UInt64)1 << _level & s_uLevelOfDetailFilter) != 0)
				Trace.WriteLine(_str);
		}
		public static void _raw(String _str)
		{
			_raw(_str, (byte)Priority.raw);
		}
		private static string formatfstringstack(String _strFormat, params object[] _msg)
		{
			// Skipping two frames leaves out this method and its public caller; frames without a
			// file name have no symbol information and are left out of the chain.
			StackTrace st = new StackTrace(2, true);

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < st.FrameCount; i++)
			{
				var sf = st.GetFrame(i);
				if (sf.GetFileName() != null)
				{
					sb.AppendFormat("->{0}@{1}", sf.GetMethod().Name, sf.GetFileLineNumber());
				}
			}
			// With no arguments the text is used as it is, so braces in it are not parsed as
			// placeholders.
			sb.Append(_msg.Length > 0 ? string.Format(_strFormat, _msg) : _strFormat);
			return sb.ToString();
		}
		private static string formatfstring(String _strFormat, params object[] _msg)
		{
			// Frame 0 is the code that called the public wrapper and frame 1 is its caller, so a
			// line reads as Outer->Inner@42(time): followed by a tab and the text.
			StackTrace st = new StackTrace(2, true);
			StackFrame sf0 = st.GetFrame(0);
			StackFrame sf1 = st.GetFrame(1);
			// A newline goes first whenever the outer method differs from the one in the previous
			// line, which groups lines by caller.
			string strCommentBlock = s_lastTraceMethodName != sf1.GetMethod().Name ? "\n" : "";
			strCommentBlock += sf1.GetMethod().Name + "->" + sf0.GetMethod().Name + "@" + sf0.GetFileLineNumber().ToString() + "(" + DateTime.Now.ToLongTimeString()
				+ "):\t";
			strCommentBlock += _msg.Length > 0 ? string.Format(_strFormat, _msg) : _strFormat;
			s_lastTraceMethodName = sf1.GetMethod().Name;
			return strCommentBlock;
		}

		/// <summary>
		/// suspend keeps levels 0 to 5 and resume keeps levels 0 to 10; resume sets that fixed mask
		/// instead of restoring the earlier one.
		/// </summary>
		public static void suspend()
		{
			_print.SetCurrentDetailFilterHigherThan(_print.Priority.hi);
		}
		public static void resume()
		{
			_print.SetCurrentDetailFilterHigherThan(_print.Priority.normal);
		}

		public static void WriteFormatted(String _strFormat, params object[] _msg)
		{
			var str = formatfstring(_strFormat, _msg);
			_raw(str, (byte)Priority.normal);
		}
		public static void fstack(String _strFormat, params object[] _msg)
		{
			var str = formatfstringstack(_strFormat, _msg);
			_raw(str, (byte)Priority.normal);
		}
		public static void f_low(String _strFormat, params object[] _msg)
		{
			var str = formatfstring(_strFormat, _msg);
			_raw(str, (byte)Priority.low);
		}
		public static void f_lowlow(String _strFormat, params object[] _msg)
		{
			var str = formatfstring(_strFormat, _msg);
			_raw(str, (byte)Priority.lowlow);
		}
		public static void f_hi(String _strFormat, params object[] _msg)
		{
			var str = formatfstring(_strFormat, _msg);
			_raw(str, (byte)Priority.hi);
		}
		/// <summary>
		/// The first call with a key starts a timer and the second stops and reports it. The hit
		/// count keeps growing for that key until timeresethits is called. Calls are dropped from
		/// builds without DEBUG. Calls are serialized, since PrintSample calls this from the
		/// finalizer thread.
		/// </summary>
		[Conditional("DEBUG")]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void time(String _str)
		{
			if (s_times.ContainsKey(_str))
			{
				Stopwatch sw = s_times[_str];
				sw.Stop();
				if (s_hits.ContainsKey(_str))
				{
					s_hits[_str]++;
				}
				else
				{
					s_hits.Add(_str, 1);
				}

				_raw(string.Format("{0}: interval: {1} milliseconds. ({2} hit)", _str, sw.ElapsedMilliseconds, s_hits[_str]), (byte)Priority.time);
				s_times.Remove(_str);
			}
			else
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();
				s_times.Add(_str, sw);
			}
		}
		/// <summary>
		/// Clears only the hit counts; timers that are running stay in s_times.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void timeresethits()
		{
			s_hits.Clear();
		}

		/// <summary>
		/// DebuggerHidden makes the debugger stop in the caller instead of inside this method.
		/// </summary>
		[DebuggerHidden]
		public static void debughere()
		{
			Debugger.Break();
		}
    }
	/// <summary>
	/// Instances with the same key share one timer slot, so a second constructor stops the first
	/// instance's timer.
	/// </summary>
	public class PrintSample
	{
		string m_str;
		public PrintSample(string _str)
		{
			_print.time(_str);
			m_str = _str;
		}
		~PrintSample()
		{
			_print.time(m_str);
			
			int a = 0, b=1;
			Swapper.Swap(ref a, ref b);
		}
	}
	public class Swapper
	{
		public static void Swap<T>(ref T _1, ref T _2)
		{
			T temp = _1;
			_1 = _2;
			_2 = temp;
		}
	}

}
