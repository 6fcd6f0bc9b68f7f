/*
 * Bulk observable collection whose change notices are raised on a chosen SynchronizationContext.
 * Every write, single or bulk, runs under one lock. When the caller is not on the chosen context,
 * each notice is posted there and raised under the same lock. A null context, or a call already on
 * it, raises notices inline.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace CalvoMex.Collections
{
	public class SynchronizedObservableCollection<T> : BulkObservableCollection<T>, ISynchronizable
	{
		/// <summary>
		/// Must be assigned before SynchronizationContext is set, since the setter locks on it and
		/// lock throws on null; each constructor keeps that order.
		/// </summary>
		private readonly object _locker;

		private SynchronizationContext _synchronizationContext = null;


		public SynchronizationContext SynchronizationContext
		{
			get
			{
				return _synchronizationContext;
			}
			set
			{
				SetSynchronizationContext(value);
			}
		}

		public bool UseSynchronizationContext
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// True only when a context is set and the current thread's context is a different one.
		/// </summary>
		protected bool PostRequired
		{
			get
			{
				bool postRequired = true;

				if (SynchronizationContext == null)
				{
					postRequired = false;
				}
				else if (SynchronizationContext == SynchronizationContext.Current)
				{
					postRequired = false;
				}

				return postRequired;
			}
		}


		public SynchronizedObservableCollection()
			:
			this(SynchronizationContext.Current)
		{
		}
		public SynchronizedObservableCollection(List<T> newItems)
			:
			base(newItems)
		{
			_locker = new object();

			// Takes the constructing thread's context, which may be null, and then every notice is
			// raised inline.
			SynchronizationContext = SynchronizationContext.Current;
		}
		public SynchronizedObservableCollection(SynchronizationContext synchronizationContext)
			:
			base()
		{
			_locker = new object();

			SynchronizationContext = synchronizationContext;
		}


		private void SetSynchronizationContext(SynchronizationContext value)
		{
			lock (_locker)
			{
				// Setting the same context again raises no property notice.
				if (SynchronizationContext != value)
				{
					_synchronizationContext = value;

					OnPropertyChanged(new PropertyChangedEventArgs("SynchronizationContext"));
				}
			}
		}


		// Writes to the list take the lock that a posted notice holds while its handlers run, so
		// a worker thread does not change the list while the UI thread reads it there.
		protected override void InsertItem(int index, T item)
		{
			lock (_locker)
			{
				base.InsertItem(index, item);
			}
		}
		protected override void RemoveItem(int index)
		{
			lock (_locker)
			{
				base.RemoveItem(index);
			}
		}
		protected override void SetItem(int index, T item)
		{
			lock (_locker)
			{
				base.SetItem(index, item);
			}
		}
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			lock (_locker)
			{
				base.MoveItem(oldIndex, newIndex);
			}
		}
		public override void AddRange(IEnumerable<T> items)
		{
			lock (_locker)
			{
				base.AddRange(items);
			}
		}
		public override void RemoveRange(IEnumerable<T> items)
		{
			lock (_locker)
			{
				base.RemoveRange(items);
			}
		}


		/// <summary>
		/// A posted notice runs later on the context's thread, and only once the write that raised
		/// it has released the lock.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (PostRequired)
				SynchronizationContext.Post(delegate
				{
					lock (_locker)
					{
						base.OnCollectionChanged(e);
					}
				},
				null);
			else
				base.OnCollectionChanged(e);
		}
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PostRequired)
				SynchronizationContext.Post(delegate
				{
					lock (_locker)
					{
						base.OnPropertyChanged(e);
					}
				},
				null);
			else
				base.OnPropertyChanged(e);
		}


	}
}
