/*
 * Keeps integer ranges, each tagged with an integer property, in a linked list ordered by start.
 * Insert places a copy of a range, then walks its neighbours to drop covered ranges, merge
 * overlapping or touching ranges that have the same property, and move the next range's start
 * where properties differ. Remove cuts a span out, splitting one node when the span falls inside
 * it. The collection is its own enumerator, so every foreach shares one cursor held in m_position
 * and m_iposition.
 */
using System.Collections;
using System.Collections.Generic;
using System;
namespace Utils.Intervals {
  /// <summary>
  /// Inclusive range from Start to End with a property tag. Reversed bounds are allowed here and
  /// are only swapped when the range is passed to Insert or Remove.
  /// </summary>
  public class TInterval:ICloneable {
    private Int32 m_start;
    public Int32 Start {
      get { return m_start; }
      set { m_start = value; }
    }
    private Int32 m_end;
    public Int32 End {
      get { return m_end; }
      set { m_end = value; }
    }
    private Int32 m_property;
    public Int32 Prorerty {
      get { return m_property; }
      set { m_property = value; }
    }
    public TInterval(Int32 _start, Int32 _end, Int32 _property) {
      m_start = _start;
      m_end = _end;
      m_property = _property;
    }
    public TInterval():this(0, 0, 0) {

    }
    public TInterval(Int32 _start, Int32 _end):this(_start, _end, 0){}
    public TInterval(TInterval _value):this(_value.Start, _value.End, _value.Prorerty){
    }
    #region ICloneable Members
    /// <summary>
    /// Copies all three fields into a new object, the same as the copy constructor.
    /// </summary>
    Object ICloneable.Clone() {
      TInterval clone = new TInterval();
      clone.Start = this.Start;
      clone.End = this.End;
      clone.Prorerty = this.Prorerty;
      return clone;
    }
    #endregion
  }
  public class TIntervals:IEnumerable, IEnumerator, ICloneable {
    /// <summary>
    /// Expands every range into its members with both ends included, so [2-4] and [7-7] give 2, 3,
    /// 4, 7. It runs on the shared enumerator and resets any loop over this object already in
    /// progress.
    /// </summary>
    public IEnumerable<Int32> GetNumbers() {
      foreach (TInterval interval in this)
        for (int number = interval.Start; number <= interval.End; ++number)
          yield return number;
    }
    //строим связанный список
    private LinkedList<TInterval> line = new LinkedList<TInterval>();
    /// <summary>
    /// Walks from the head to the zero-based position, so lookup time grows with the index.
    /// Negative or past-the-end positions throw.
    /// </summary>
    public TInterval this[Int32 _value] {
      get {
        if (_value < 0) {
          throw new ArgumentOutOfRangeException("Задан неверный параметр!");
        }
        Int32 index = 0;
        for (LinkedListNode<TInterval> node = line.First; node != null; node = node.Next) {
          if (index == _value) {
            return node.Value;
          }
          index++;
        }
        throw new ArgumentOutOfRangeException("Задан неверный параметр!");
      }
    }
    public Int32 CountIntervals {
      get {
        return line.Count;
      }
    }
    /// <summary>
    /// Counts covered integers, not nodes: [1-3] and [7-10] give 3 + 4 = 7.
    /// </summary>
    public Int32 Count {
      get {
        Int32 count = 0;
        if (this.First == null) return 0;
        foreach (TInterval interval in this) {
          count += interval.End - interval.Start + 1;
        }
        return count;
      }
    }
    public TIntervals() {
      m_position = First;
      m_iposition = 0;
    }
    public void Clear() {
      this.line.Clear();
    }
    public TInterval First {
      get {
        if (CountIntervals > 0) return line.First.Value; else return null;
      }
    }
    public TInterval Last {
      get {
        if (CountIntervals > 0) return line.Last.Value; else return null;
      }
    }
    /// <summary>
    /// Find compares with Equals, which TInterval does not override, so only the object actually
    /// stored in the list is found. A copy with equal bounds gives null.
    /// </summary>
    public TInterval GetNextInterval(TInterval _value) {
      LinkedListNode<TInterval> node = this.line.Find(_value);
      if (node != null && node.Next != null) {
        return node.Next.Value;
      } else {
        return null;
      }
    }
    public TInterval GetPreviousInterval(TInterval _value) {
      LinkedListNode<TInterval> node = this.line.Find(_value);
      if (node != null && node.Previous != null) {
        return node.Previous.Value;
      } else {
        return null;
      }
    }
    /// <summary>
    /// Добавим или объединим уже существующий интервал + удалим пересекающиеся интервалы или части интервалов
    /// </summary>
    public void Insert(TInterval _value) {
      //Вначале расставим границьі, если они дурацкие
      TInterval value = new TInterval();
      TInterval _first = new TInterval();
      TInterval _next = new TInterval();
      LinkedListNode<TInterval> node;
      // Reversed bounds are swapped on the caller's object itself.
      if (_value.End < _value.Start) {
        int i = _value.Start; _value.Start = _value.End; _value.End = i;
      }
      if (line.Count == 0) {
        // The list stores copies, so later changes to the caller's object do not reach it.
        line.AddFirst(new TInterval(_value));
      } else {
        node = line.Find(this.line.First.Value);
        //Цикл нужен для того, чтобы определить, размещение нового интервала в связанном списке
        for (; node != null; node = node.Next) {
          value = node.Value;
          // Nodes ending before the new start lie wholly to its left and are skipped.
          if (value.End < _value.Start) {
            continue;
          }
          // The stored range starts first. With the same property, only its end grows: [1-5 p0]
          // plus [3-8 p0] becomes [1-8 p0].
          if (value.Start < _value.Start) {
            if (value.Prorerty == _value.Prorerty) {
              if (value.End < _value.End) {
                value.End = _value.End;
              }
              break;
            }
            //Если начало нашего интервала оказалось внутри интервала из списка, ...
            if (value.End >= _value.End) {
              // ...а конец внутри, то образуется 3 новьих интервала
              line.AddBefore(node, new TInterval(node.Value.Start, _value.Start - 1, node.Value.Prorerty));
              line.AddBefore(node, new TInterval(_value));
              // Moves to the inserted copy so cleanup starts at its left part. The original node
              // stays after it and is trimmed there: [1-10 p0] plus [3-5 p1] gives [1-2 p0][3-5
              // p1][6-10 p0].
              node = node.Previous;
              break;
            } else {
              // ...а конец за пределом, то образуется +1 новьх интервал
              line.AddAfter(node, new TInterval(_value));
              // Here cleanup trims the new copy instead: [1-5 p0] plus [3-8 p1] ends as [1-5
              // p0][6-8 p1].
              break;
            }
          } else {
            // The stored range starts at or after the new one. If they overlap and share a
            // property, it widens on both sides. Otherwise the copy goes in front, and cleanup
            // trims what follows it.
            if (value.Start <= _value.End && value.Prorerty == _value.Prorerty) {

              value.Start = _value.Start;
              if (value.End < _value.End) {
                value.End = _value.End;
              }

              break;
            }
            //А если нет, то это досюда дошло значит старт наш интервал меньше интервала из списка, ..
            line.AddBefore(node, new TInterval(_value));
            node = node.Previous;
            break;
          }
        }
        // Every stored range ended before the new start. node is set to the old last node so that
        // cleanup begins next to the appended copy.
        if (node == null) {
          node = line.Find(this.Last);
          line.AddLast(new TInterval(_value));
        }
        ///////////Анализ результата
        if (node.Previous != null) node = node.Previous;
        // After a removal the same node is checked again. A touching pair with the same property,
        // e.g. [1-3 p0][4-6 p0], becomes [1-6 p0].
        while (node != null && node.Next != null) {
          _first = node.Value;
          _next = node.Next.Value;
          if (_first.End >= _next.Start) {
            if (_first.End >= _next.End) {
              line.Remove(node.Next);
              continue;
            } else {
              if (_first.Prorerty == _next.Prorerty) {
                _first.End = _next.End;
                line.Remove(node.Next);
                continue;
              } else {
                // The current range keeps the overlap. The new start stays within the next range
                // because that range's end is larger.
                _next.Start = _first.End + 1;
              }
            }
          } else if (_first.End + 1 == _next.Start && _first.Prorerty == _next.Prorerty) {
            _first.End = _next.End;
            line.Remove(_next);
            continue;
          }
          node = node.Next;
        }
      }
    }
    /// <summary>
    /// Удаление интервала с проверкой пересечения между интервалами
    /// </summary>
    public void Remove(TInterval _value) {
      //для начала поставим интроверты в правильном порядке
      TInterval value = new TInterval();
      LinkedListNode<TInterval> node;

      // As in Insert, reversed bounds are swapped on the caller's object.
      if (_value.End < _value.Start) {
        int i = _value.Start; _value.Start = _value.End; _value.End = i;
      }
      if (line.Count == 0) {
        return;
      }

      node = line.Find(this.line.First.Value);
      LinkedListNode<TInterval> nextNode;
      // nextNode is read before the body because the current node may be removed.
      for (; node != null; node = nextNode) {
        nextNode = node.Next;
        value = node.Value;
        if (value.End < _value.Start) {
          continue;
        }
        // Nodes are ordered by start, so the first node beyond the span ends the scan.
        if (value.Start > _value.End) return;
        if (value.Start < _value.Start) {
          // The span lies strictly inside this node, which is replaced by two parts: [1-10] minus
          // [4-6] leaves [1-3][7-10].
          if (value.End > _value.End) {
            line.AddBefore(node, new TInterval(value.Start, _value.Start - 1, value.Prorerty));
            line.AddBefore(node, new TInterval(_value.End + 1, value.End, value.Prorerty));
            line.Remove(node);
            return;
          }
          // Only the tail overlaps, so the end is cut and the scan goes on.
          value.End = _value.Start - 1;
        } else {
          if (value.End > _value.End) {
            // Only the head overlaps, and later nodes start further right, so the method stops.
            value.Start = _value.End + 1;
            return;
          }
          // The node lies wholly inside the span.
          line.Remove(node);
        }
      }
    }
    /// <summary>
    /// Returns the first stored range that contains the value, or null. The stored object itself is
    /// returned, so changing it changes the collection.
    /// </summary>
    public TInterval isInInterval(Int32 _value) {
      if (CountIntervals == 0) return null;
      for (LinkedListNode<TInterval> node = line.Find(this.First); node != null; node = node.Next) {
        if (node.Value.Start <= _value && node.Value.End >= _value) {
          return node.Value;
        }
      }
      return null;
    }
    #region IEnumerable Members
    /// <summary>
    /// Rewinds and returns this object as the enumerator. Separate loops over one collection share
    /// and reset the same cursor.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator() {
      m_position = First;
      m_iposition = 0;
      return this;      
    }
    #endregion

    #region IEnumerator Members

    private TInterval m_position = new TInterval();
    private Int32 m_iposition = 0;
    /// <summary>
    /// The first call moves to the head. Each later call finds the current node again by reference
    /// and steps to its successor. m_iposition ends the walk once it passes the node count.
    /// </summary>
    public bool MoveNext() {
      if (m_iposition == 0 && CountIntervals > 0) {
        m_position = First;
        m_iposition++;
        return true;
      } else {
        m_iposition++;
        if (m_iposition > CountIntervals) {
          return false;
        } else {
          if (m_position != null) {
            if (this.line.Find(m_position).Next != null) {
              m_position = this.line.Find(m_position).Next.Value;
            } else {
              return false;
            }
            return true;
          } else return false;
        }
      }
    }

    public void Reset() {
      m_position = First;
      m_iposition = 0;
    }

    /// <summary>
    /// After GetEnumerator or Reset this is the head range, or null when the list is empty.
    /// </summary>
    public object Current {
      get {
        try {
          return m_position;
        } catch (IndexOutOfRangeException) {
          throw new InvalidOperationException();
        }
      }
    }
    #endregion
    #region ICloneable Members

    /// <summary>
    /// Builds the copy by inserting clones of each range, so the copy holds no TInterval objects of
    /// this one.
    /// </summary>
    Object ICloneable.Clone() {
      TIntervals clone = new TIntervals();
      foreach (TInterval interval in this) {
        TInterval value = (TInterval)(((ICloneable)interval).Clone());
        clone.Insert(value);
      }
      return clone;
    }

    #endregion
  }
}
