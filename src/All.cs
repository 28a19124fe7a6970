/*
 * Small sequence helpers: summing an int projection over items, wrapping arguments as a lazy
 * sequence, flattening a mix of single values and sequences into distinct values, and filtering by
 * a predicate.
 */
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace Utils
{
  public static class All {
    public static int Sum<T>(IEnumerable<T> items, System.Converter<T, int> _selector) {
      int sum = 0;
      foreach (var item in items) {
        sum += _selector(item);
      }
      return sum;
    }

    public static IEnumerable<T> Of<T>(params T[] items) {
      foreach (var item in items) {
        yield return item;
      }
    }

    /// <summary>
    /// Each argument may be a T or an IEnumerable&lt;T&gt;, and the Set drops duplicates, so each
    /// value is yielded once. Any other argument is passed to ErrMsg.Show and left out.
    /// </summary>
    public static IEnumerable<T> OfThose<T>(params object[] items) {
      Set<T> set = new Set<T>();
      foreach (var item in items) {
        if (item is T) {
          set.Add((T)item);
        } else if (item is IEnumerable<T>) {
          foreach (T element in (IEnumerable<T>)item) {
            set.Add(element);
          }
        } else {
          ErrMsg.Show("вероятно тут ошибка. хотя я не уверен но все равно стоит посмотреть в TTempFileStore в 558 строке");
        }
      }
      foreach (T item in set) {
        yield return item;
      }
    }

    public static IEnumerable<T> Every<T>(IEnumerable<T> items, System.Predicate<T> _test) {
      foreach (var item in items) {
        if (_test(item)) {
          yield return item;
        }
      }
    }

  } 
}
