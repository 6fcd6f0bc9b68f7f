/*
 * Observable collection that adds or removes many items with one set of change notices instead of
 * one per item. The bulk methods change the protected Items list directly, which skips the
 * per-item notices. They then raise the Count and indexer property notices and one collection
 * notice. Clear goes through ClearItems into RemoveRange.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace CalvoMex.Collections
{
    public class BulkObservableCollection<T> : ObservableCollection<T>, IBulkCollection<T>
    {
        public BulkObservableCollection()
            :
                base()
        {
        }
        public BulkObservableCollection(IEnumerable<T> collection)
            :
                base(collection)
        {
        }
        public BulkObservableCollection(List<T> list)
            :
                base(list)
        {
        }


        /// <summary>
        /// An empty sequence raises nothing. With 3 items, adding two more stores them at indexes 3
        /// and 4 and reports one Add of both starting at 3.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> items)
        {
            if (items.Any())
            {
                int newStartIndex = Count;

                foreach (var item in items)
                    Items.Add(item);

                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                                                                         items.ToList().AsReadOnly(), newStartIndex));
            }
        }
        public virtual void RemoveRange(IEnumerable<T> items)
        {
            if (items.Any())
            {
                // The notice lists the items that were there and reports the first one's former
                // index as the start of the removed block. Items that did not stand as one block
                // in the given order give a Reset instead, as no start index describes them.
                int oldStartIndex = -1;
                bool oneBlock = true;
                List<T> removed = new List<T>();

                foreach (var item in items)
                {
                    // IndexOf finds the first equal item, so a duplicate removes its first
                    // occurrence; an item not present is skipped and leaves the block check alone.
                    int index = Items.IndexOf(item);
                    if (index < 0)
                        continue;
                    if (removed.Count == 0)
                        oldStartIndex = index;
                    // After each removal, the next item of one block moves into the same index.
                    // From [a,b,c,d], removing b then c finds both at 1, while a then c finds 0
                    // then 1.
                    oneBlock &= index == oldStartIndex;
                    Items.RemoveAt(index);
                    removed.Add(item);
                }
                if (removed.Count == 0)
                    return;

                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(oneBlock
                    ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed.AsReadOnly(), oldStartIndex)
                    : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }


        /// <summary>
        /// Each item in turn sits at index 0, so Clear reports one Remove from 0; an empty list
        /// raises nothing.
        /// </summary>
        protected override void ClearItems()
        {
            RemoveRange(Items.ToList());
        }
    }
}
