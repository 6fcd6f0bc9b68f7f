/*
 * Tests three collection helpers: BulkObservableCollection, which raises one change notice for a
 * whole range; SynchronizedObservableCollection, which posts its notices to a
 * SynchronizationContext when written from another thread; and the Reset extension on
 * ObservableCollection. Notices subscribes to both change events and records what they raise.
 * QueueContext holds posted callbacks, so a test decides when they run and can check the
 * collection at that moment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalvoMex.Collections;
using Xunit;

namespace Tests.CalvoMex
{
    public class CollectionTests
    {
        /// <summary>Keeps what is posted to it until the test runs it.</summary>
        class QueueContext : SynchronizationContext
        {
            /// <summary>
            /// Post is overridden to store the callback and its state instead of running them; Send
            /// is not overridden.
            /// </summary>
            public readonly List<(SendOrPostCallback, object)> Posted = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => Posted.Add((d, state));
        }

        /// <summary>
        /// Every CollectionChanged notice goes into the returned list and every PropertyChanged
        /// name into the list passed in. Changes made before this call are not recorded.
        /// </summary>
        static List<NotifyCollectionChangedEventArgs> Notices<T>(ObservableCollection<T> collection, List<string> properties)
        {
            var notices = new List<NotifyCollectionChangedEventArgs>();
            collection.CollectionChanged += (s, e) => notices.Add(e);
            ((System.ComponentModel.INotifyPropertyChanged)collection).PropertyChanged += (s, e) => properties.Add(e.PropertyName);
            return notices;
        }

        [Fact]
        public void BulkObservableCollection_RaisesOneNoticeARange()
        {
            var collection = new BulkObservableCollection<int>(new List<int> { 1, 2, 3 });
            var properties = new List<string>();
            var notices = Notices(collection, properties);

            // An empty range raises no notice at all.
            collection.AddRange(new List<int>());
            Assert.Empty(notices);

            collection.AddRange(new[] { 4, 5 });
            collection.RemoveRange(new[] { 2, 3 });
            collection.Clear();

            // AddRange gives 1,2,3,4,5 and RemoveRange takes the block 2,3 from index 1. Clear on
            // the remaining 1,4,5 is reported as one Remove from index 0 that lists every item,
            // not as a Reset.
            Assert.Equal(new[] { "Add", "Remove", "Remove" }, notices.Select(n => n.Action.ToString()));
            Assert.Equal("3: 4,5", $"{notices[0].NewStartingIndex}: {string.Join(",", notices[0].NewItems.Cast<int>())}");
            Assert.Equal("1: 2,3", $"{notices[1].OldStartingIndex}: {string.Join(",", notices[1].OldItems.Cast<int>())}");
            Assert.Equal("0: 1,4,5", $"{notices[2].OldStartingIndex}: {string.Join(",", notices[2].OldItems.Cast<int>())}");
            // Each of the three changes raises Count, then Item[].
            Assert.Equal(new[] { "Count", "Item[]", "Count", "Item[]", "Count", "Item[]" }, properties);
            Assert.Empty(collection);

            // Only what was there is listed; items that are not one block give a Reset.
            collection.AddRange(new[] { 1, 2, 3, 4 });
            // The items are 1,2,3,4 at this point.
            notices.Clear();
            // 9 is not in the collection, so only 2 is removed and listed, at index 1, leaving
            // 1,3,4.
            collection.RemoveRange(new[] { 9, 2 });
            // In 1,3,4 the items 1 and 4 sit at indexes 0 and 2, not side by side, so this removal
            // gives a Reset.
            collection.RemoveRange(new[] { 1, 4 });
            // Removing only an absent item raises nothing, so two notices in all.
            collection.RemoveRange(new[] { 9 });
            Assert.Equal("Remove 1: 2", $"{notices[0].Action} {notices[0].OldStartingIndex}: {string.Join(",", notices[0].OldItems.Cast<int>())}");
            Assert.Equal(NotifyCollectionChangedAction.Reset, notices[1].Action);
            Assert.Equal(2, notices.Count);
            Assert.Equal(new[] { 3 }, collection);
        }

        [Fact]
        public async Task SynchronizedObservableCollection_PostsNoticesFromOtherThreadsToItsContext()
        {
            var context = new QueueContext();
            // Notices raised off the given context wait in Posted until the test runs them.
            var collection = new SynchronizedObservableCollection<int>(context);
            var properties = new List<string>();
            var notices = Notices(collection, properties);

            // The add runs on a pool thread, so its notice is posted rather than raised, and both
            // lists stay empty.
            await Task.Run(() => collection.Add(1));
            Assert.Empty(notices);
            Assert.Empty(properties);

            // While the posted notice is handled, another thread's write waits for it.
            Task write = null;
            // This handler runs when the posted notice is replayed. It starts another write and
            // checks that the write is still unfinished after 300 ms and that the collection still
            // holds only 1, so the write waits for the handler.
            collection.CollectionChanged += (s, e) =>
            {
                write = Task.Run(() => collection.Add(2));
                Assert.False(write.Wait(300));
                Assert.Equal(new[] { 1 }, collection);
            };
            // Runs each posted callback on the test thread. ToList copies Posted, so a callback
            // posted while these run is not walked.
            context.Posted.ToList().ForEach(p => p.Item1(p.Item2));
            Assert.Equal("Add", Assert.Single(notices).Action.ToString());
            // Replaying also raises SynchronizationContext as a property change, before Count and
            // Item[].
            Assert.Equal(new[] { "SynchronizationContext", "Count", "Item[]" }, properties);
            // Once the handler has returned, the held write can finish.
            await write;
            Assert.Equal(new[] { 1, 2 }, collection);
        }

        [Fact]
        public async Task SynchronizedObservableCollection_RaisesInlineWithoutAContext()
        {
            // With a null context the notice is raised on the writing thread itself, and the range
            // still gives a single Add with both items.
            var collection = new SynchronizedObservableCollection<int>((SynchronizationContext)null);
            var notices = Notices(collection, new List<string>());

            await Task.Run(() => collection.AddRange(new[] { 1, 2 }));

            Assert.Equal(new[] { 1, 2 }, Assert.Single(notices).NewItems.Cast<int>());
        }

        [Fact]
        public void Reset_ReplacesTheItems()
        {
            var collection = new ObservableCollection<string> { "a", "b" };
            // Reset replaces all the items with those of the given collection.
            collection.Reset(new ObservableCollection<string> { "c" });
            Assert.Equal(new[] { "c" }, collection);
        }
    }
}
