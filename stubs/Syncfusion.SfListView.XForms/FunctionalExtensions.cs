// Stand-in for Syncfusion.DataSource.Extensions (Syncfusion's collection helpers): the members the UI (001) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.DataSource.Extensions
{
    public static class FunctionalExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static List<T> ToList<T>(this IEnumerable source) => source.Cast<T>().ToList();

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) => new ObservableCollection<T>(source);

        public static void MoveTo<T>(this IList<T> source, int oldIndex, int newIndex)
        {
            var item = source[oldIndex];
            source.RemoveAt(oldIndex);
            source.Insert(newIndex, item);
        }

    }
}
