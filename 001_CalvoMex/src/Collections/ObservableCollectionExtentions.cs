/*
 * Reset empties list through Clear, then adds newList's items one by one, each raising its own
 * notice.
 */
using System.Collections.ObjectModel;
using MoreLinq;

namespace CalvoMex.Collections
{
    public static class ObservableCollectionExtentions
    {
        public static void Reset<T>(this ObservableCollection<T> list, ObservableCollection<T> newList)
        {
            list.Clear();
            newList.ForEach(list.Add);
        }
    }
}
