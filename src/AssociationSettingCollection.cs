using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Threading;
using System.ComponentModel;

namespace Welririx.GIS
{
	/// <summary>
	/// A Collection of elements of type AssociationSetting
	/// </summary>
	[Serializable()]
	public class AssociationSettingCollection
		: IList, ICloneable
	{
		#region Constants
		/// <summary>
		/// The Default Capacity number
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		#endregion

		#region Interfaces
		/// <summary>
		/// Declares an Enumerator for this Collection
		/// </summary>
		public interface IAssociationSettingCollectionEnumerator
		{
			/// <summary>
			/// This typed counterpart of IEnumerator lets foreach over the collection yield
			/// AssociationSetting without casts.
			/// </summary>
			AssociationSetting Current { get; }
			bool MoveNext();
			void Reset();
		}
		#endregion

		#region Enums
		/// <summary>
		/// A private Enum used for the Default Constructor of the Collection
		/// </summary>
		protected enum Tag
		{
			/// <summary>
			/// The Default Enum for this class
			/// </summary>
			Default
		}
		#endregion

		#region Class Enumerator
		/// <summary>
		/// An enumerator for the Collection
		/// </summary>
		private class Enumerator : IEnumerator, IAssociationSettingCollectionEnumerator
		{
			#region Declarations
			/// <summary>
			/// The Collection that this Enumerator is iterating over
			/// </summary>
			private readonly AssociationSettingCollection m_collection;
			/// <summary>
			/// The current position of the iterator
			/// </summary>
			private int m_index;
			/// <summary>
			/// The current version of the list.  This is to prevent modifying the Collection while iterating.
			/// </summary>
			private readonly int m_version;
			#endregion

			#region Constructor
			/// <summary>
			/// Creates a new Enumerator
			/// </summary>
			/// <param name="tc">The collection the enumerator needs to iterate over</param>
			internal Enumerator(AssociationSettingCollection tc)
			{
				// The version is captured only once. Any later Add, Insert, Remove, RemoveAt,
				// Clear, AddRange or indexer set bumps the collection's version and makes MoveNext
				// throw.
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}
			#endregion

			#region Property Current
			/// <summary>
			/// Returns the current element of the Enumerator the items position is outside of the Collections permitted range.
			/// </summary>
			public AssociationSetting Current
			{
				get
				{
					// Reads go through the indexer, so Current throws ArgumentOutOfRangeException
					// before the first MoveNext or after the last one. Current does not check the
					// version.
					return (m_collection[m_index]);
				}
			}
			#endregion

			#region Function MoveNext
			/// <summary>
			/// Moves the iterator to the next position, it will throw an InvalidOperationException if this Enumerator is no 
			/// longer valid for the current collection.
			/// </summary>
			/// <returns>True if the next element was a valid element, False if it could not</returns>
			public bool MoveNext()
			{
				// The check runs before advancing, so a change is reported on the next MoveNext
				// even after the end was reached.
				if (m_version != m_collection.m_version)
					throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
				++m_index;
				return m_index < m_collection.Count;
			}
			#endregion

			#region Procedure Reset
			/// <summary>
			/// Resets this iterator back to the start of the Collection
			/// </summary>
			public void Reset()
			{
				// Reset does not refresh the captured version, so an enumerator invalidated by a
				// change stays invalid.
				m_index = -1;
			}
			#endregion
			#region IEnumerator functions
			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}
			#endregion
		}//end class Enumerator
		#endregion

		#region Declarations
		/// <summary>
		/// The dynamic array of AssociationSetting that makes up this Collection
		/// </summary>
		private AssociationSetting[] m_array;
		/// <summary>
		/// The number of elements in this Collection
		/// </summary>
		private int m_count;
		/// <summary>
		/// A version variable used by this collection an its Enumerator to insure data intregrity while iterating.
		/// </summary>
		[System.NonSerialized()]
		private int m_version;
		#endregion

		#region Property Count
		/// <summary>
		/// Gets the number of elements in this Collection
		/// </summary>
		public virtual int Count
		{
			get
			{
				return (m_count);
			}
		}
		#endregion

		#region Functions CopyTo
		/// <summary>
		/// Copies this Collection into an Array
		/// </summary>
		/// <param name="array">The array to copy to</param>
		public virtual void CopyTo(AssociationSetting[] array)
		{
			CopyTo(array, 0);
		}
		/// <summary>
		/// Copies this Collection Into an Array
		/// </summary>
		/// <param name="array">The array to copy to</param>
		/// <param name="start">The place to start the copy</param>
		public virtual void CopyTo(AssociationSetting[] array, int start)
		{
			// Free space is the array length minus start. Example: a 10-slot array with start 4
			// holds 6, so a collection of 7 throws.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new ArgumentException("Destination array was not long enough.");
			Array.Copy(m_array, 0, array, start, m_count);
		}
		#endregion

		#region Property IsSynchronized
		/// <summary>
		/// Gets a value indicating whether access to this Collection is synchronized (threadsafe).
		/// </summary>
		public virtual bool IsSynchronized
		{
			get
			{
				// Plain arrays report false here; only the synchronized wrapper returns true.
				return (m_array.IsSynchronized);
			}
		}
		#endregion

		#region Property SyncRoot
		/// <summary>
		/// Gets an object that can be used to synchronize access to this Collection
		/// </summary>
		public virtual object SyncRoot
		{
			get
			{
				// The SyncRoot of an array is the array itself. This array is replaced whenever
				// the collection grows, is cleared or changes capacity.
				return (m_array.SyncRoot);
			}
		}
		#endregion

		#region Property this
		/// <summary>
		/// Gets or sets the element at the requested Index in the Collection
		/// </summary>
		public virtual AssociationSetting this[int index]
		{
			get
			{
				ValidateIndex(index);
				return (m_array[index]);
			}
			set
			{
				ValidateIndex(index);
				// Even replacing an element with itself counts as a modification for enumerators.
				++m_version;
				m_array[index] = value;
			}
		}
		#endregion

		#region Function Add
		/// <summary>
		/// Adds an element to the Collection, and returns its position.
		/// </summary>
		/// <param name="item">A value of a Reference or UDO type.</param>
		/// <returns>The location of the item added.</returns>
		public virtual int Add(AssociationSetting item)
		{
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
			m_array[m_count] = item;
			m_version++;
			// Returns the slot just filled, then advances the count.
			return (m_count++);
		}
		#endregion

		#region Procedure Clear
		/// <summary>
		/// Clears all elements from the Collection
		/// </summary>
		public virtual void Clear()
		{
			++m_version;
			// Clear discards the old array and any extra capacity, returning to 16 slots, so
			// cleared elements are no longer referenced.
			m_array = new AssociationSetting[DEFAULT_CAPACITY];
			m_count = 0;
		}
		#endregion

		#region Function Clone
		/// <summary>
		/// Creates a new, but shallow, copy of this Collection (shallow means that copies of the elements are not created)
		/// </summary>
		/// <returns>A new Object that is a copy of this Collection</returns>
		public virtual object Clone()
		{
			// The clone is sized to Count exactly, so an empty clone has a zero-length array that
			// EnsureCapacity grows to 16 on the first add. Elements are shared, not copied.
			AssociationSettingCollection newColl = new AssociationSettingCollection(Count);
			CopyTo(newColl.m_array);
			newColl.m_count = Count;
			newColl.m_version = m_version;
			return (newColl);
		}
		#endregion

		#region Function Contains
		/// <summary>
		/// Determines whether an element is in the Collection
		/// </summary>
		/// <param name="item">The element to look for</param>
		/// <returns>True if item is found in this Collection. False if item is not in the Collection.</returns>
		public virtual bool Contains(AssociationSetting item)
		{
			// object.Equals matches nulls and honours Equals overrides. The scan is linear and
			// stops at the first match.
			for (int i = 0; i != m_count; ++i)
				if (object.Equals(m_array[i], item))
					return (true);
			return (false);
		}
		#endregion

		#region Function IndexOf
		/// <summary>
		/// Determines the index of an element in this Collection
		/// </summary>
		/// <param name="item">The element to search for</param>
		/// <returns>
		/// The index of the requested item. If it is not in this Collection, -1 is returned.
		/// </returns>
		public virtual int IndexOf(AssociationSetting item)
		{
			// Only the first match is returned, so later duplicates are never reported.
			for (int i = 0; i != m_count; ++i)
				if (object.Equals(m_array[i], item))
					return (i);
			return (-1);
		}
		#endregion

		#region Procedure Insert
		/// <summary>
		/// Inserts an Element value into the specified position
		/// </summary>
		/// <param name="index">The position you want it inserted at.</param>
		/// <param name="item">The element to insert</param>
		public virtual void Insert(int index, AssociationSetting item)
		{
			// The index may equal Count, which appends. Negative values or anything above Count
			// throw.
			ValidateIndex(index, true);
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
			if (index < m_count)
			{
				// Shifts the tail right by one before the write. Example: count 4, index 1 moves
				// slots 1..3 to 2..4.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}
		#endregion

		#region Procedure Remove
		/// <summary>
		/// Removes a specified element from the Collection
		/// </summary>
		/// <param name="item">The item to remove</param>
		public virtual void Remove(AssociationSetting item)
		{
			// Only the first equal element is removed. A missing item throws instead of being
			// ignored.
			int i = IndexOf(item);
			if (-1 == i)
				throw new ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
			++m_version;
			RemoveAt(i);
		}
		#endregion

		#region Procedure RemoveAt
		/// <summary>
		/// Removes the element in the Collection at the specified position
		/// </summary>
		/// <param name="index">The position of the element to remove</param>
		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			// Count is decremented first, so m_count - index is the number of elements after the
			// removed one. Example: count 5, index 1 leaves count 4 and moves slots 2..4 to 1..3.
			--m_count;
			if (index < m_count)
			{
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}
			// Nulls the vacated last slot so the array holds no stale reference to the element
			// that moved down.
			AssociationSetting[] temp = new AssociationSetting[1];
			Array.Copy(temp, 0, m_array, m_count, 1);
			m_version++;
		}
		#endregion

		#region Property IsFixedSize
		/// <summary>
		/// Gets a value indicating whether this Collection has a fixed size.
		/// </summary>
		/// <value>True if the Collection has a fixed size. false if it does not.</value>
		public virtual bool IsFixedSize
		{
			get
			{
				return (false);
			}
		}
		#endregion

		#region Property IsReadOnly
		/// <summary>
		/// Gets a value indicating whether this Collection is read only or not.
		/// </summary>
		/// <value>True if the Collection is read only, false if it is not.</value>
		public virtual bool IsReadOnly
		{
			get
			{
				return (false);
			}
		}
		#endregion

		#region Function GetEnumerator
		/// <summary>
		/// Gets an Enumerator that can iterate through this Collection
		/// </summary>
		/// <returns>A AssociationSettingCollectionEnumerator for this Collection</returns>
		public virtual IAssociationSettingCollectionEnumerator GetEnumerator()
		{
			// Each call returns a new enumerator positioned before the first element.
			return (new Enumerator(this));
		}
		#endregion

		#region Function ToArray
		/// <summary>
		/// Creates a shallow copy copy (doesn't copy the elements) of this Collection in an Array of type AssociationSetting
		/// </summary>
		/// <returns>An Array of type AssociationSetting[] that is a shallow copy of this Collection.</returns>
		public AssociationSetting[] ToArray()
		{
			// Sized to Count exactly, so an empty collection yields an empty array rather than
			// null.
			AssociationSetting[] array = new AssociationSetting[Count];
			CopyTo(array);
			return (array);
		}
		#endregion

		#region Function Synchronized
		/// <summary>
		/// Creates a thread-safe wrapper around an AssociationSettingCollection.
		/// </summary>
		/// <param name="list">The collection to create a synchronized wrapper around.</param>
		/// <returns>A Synchronized wrapper around the collection.</returns>
		public static AssociationSettingCollection Synchronized(AssociationSettingCollection list)
		{
			if (null == list)
				throw (new ArgumentNullException("list"));
			// The wrapper shares list. Changes made directly to list bypass the wrapper's lock.
			return (new SyncAssociationSettingCollection(list));
		}
		#endregion

		#region Class SyncAssociationSettingCollection
		/// <summary>
		/// A thread safe Wrapper around an AssociationSettingCollection
		/// </summary>
		[Serializable()]
		private class SyncAssociationSettingCollection : AssociationSettingCollection, IDeserializationCallback
		{
		#region Declarations
			/// <summary>
			/// a read write lock used for locking the collection
			/// </summary>
			[System.NonSerialized()]
			private ReaderWriterLock rwLock;
			/// <summary>
			/// The collection that is being wrapped up and made safe
			/// </summary>
			private readonly AssociationSettingCollection collection;
			/// <summary>
			/// The default timeout length to use
			/// </summary>
			private const int timeout = Timeout.Infinite;
			#endregion
		
			#region Constructor
			/// <summary>
			/// Creates a new Synchronizing Wrapper around a AssociationSettingCollection
			/// </summary>
			/// <param name="list">The Collection to Synchronize</param>
			internal SyncAssociationSettingCollection(AssociationSettingCollection list)
				: base(Tag.Default)
			{
				// Tag.Default leaves the base array null. The wrapper holds no elements itself and
				// forwards every call to collection under rwLock.
				rwLock = new ReaderWriterLock();
				collection = list;
			}
			#endregion

			#region Procedure OnDeserialization
			/// <summary>
			/// This is called when this Object Is Deserialized to allow you to have it reestablish its relation with its private members.
			/// </summary>
			/// <param name="sender">The Object that Initiated the callback.  The functionality for this is usually provided in serializing!</param>
			void IDeserializationCallback.OnDeserialization(object sender) 
			{
				// rwLock is not serialized, so it must be recreated here before the wrapper is
				// used after deserialization.
				rwLock = new ReaderWriterLock();			    
			}//end procedure OnDeserialization
			#endregion
			
			#region Function CopyTo
			/// <summary>
			/// Copies this Collection Into an Array
			/// </summary>
			/// <param name="array">The array to copy to</param>
			public override void CopyTo(AssociationSetting[] array)
			{
				// Reads take the shared reader lock and writes the exclusive writer lock, always
				// released in finally. The lock is taken before try, so a failed acquire never
				// releases a lock it does not hold. The timeout is infinite, so callers wait
				// without limit.
				rwLock.AcquireReaderLock(timeout);
				try
				{
					collection.CopyTo(array);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}
			/// <summary>
			/// Copies this Collection Into an Array
			/// </summary>
			/// <param name="array">The array to copy to</param>
			/// <param name="start">The place to start the copy</param>
			public override void CopyTo(AssociationSetting[] array, int start)
			{
				rwLock.AcquireReaderLock(timeout);
				try
				{
					collection.CopyTo(array, start);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
			}
			#endregion

			#region Property Count
			/// <summary>
			/// Gets the number of elements in this Collection
			/// </summary>
			public override int Count
			{
				get
				{
					int count = 0;
					rwLock.AcquireReaderLock(timeout);
					try
					{
						count = collection.Count;
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
					return (count);
				}
			}
			#endregion

			#region Property IsSynchronized
			/// <summary>
			/// Gets a value indicating whether access to this Collection is synchronized (threadsafe).
			/// </summary>
			public override bool IsSynchronized
			{
				get
				{
					return (true);
				}
			}
			#endregion

			#region Property SyncRoot
			/// <summary>
			/// Gets an object that can be used to synchronize access to this Collection
			/// </summary>
			public override object SyncRoot
			{
				get
				{
					// Locking on this object does not take rwLock, so it does not exclude the
					// wrapper's own methods.
					return (collection.SyncRoot);
				}
			}
			#endregion

			#region Property this
			/// <summary>
			/// Gets or sets the element at the requested Index in the Collection
			/// </summary>
			public override AssociationSetting this[int i]
			{
				get
				{
					rwLock.AcquireReaderLock(timeout);
					try
					{
						return (collection[i]);
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
				}
				set
				{
					rwLock.AcquireWriterLock(timeout);
					try
					{
						collection[i] = value;
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}
				}
			}
			#endregion
			
			#region Function Add
			/// <summary>
			/// Adds an element to the Collection, and returns its position.
			/// </summary>
			/// <param name="x">A value of a Reference or UDO type.</param>
			/// <returns>The location of the item added.</returns>
			public override int Add(AssociationSetting x)
			{
				rwLock.AcquireWriterLock(timeout);
				int pos = 0;
				try
				{
					pos = collection.Add(x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
				return (pos);
			}
			#endregion

			#region Procedure Clear
			/// <summary>
			/// Clears all elements from the Collection
			/// </summary>
			public override void Clear()
			{
				rwLock.AcquireWriterLock(timeout);
				try
				{
					collection.Clear();
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			}
			#endregion
			
			#region Function Contains
			/// <summary>
			/// Determines whether an element is in the Collection
			/// </summary>
			/// <param name="x">The element to look for</param>
			/// <returns>True if x is found in this Collection. False if x is not in the Collection.</returns>
			public override bool Contains(AssociationSetting x)
			{
				bool result = false;
				rwLock.AcquireReaderLock(timeout);
				try
				{
					result = collection.Contains(x);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
				return (result);
			}
			#endregion

			#region Function IndexOf
			/// <summary>
			/// Determines the index of an element in this Collection
			/// </summary>
			/// <param name="x">The element to search for</param>
			/// <returns>
			/// The index of the requested item. If it is not in this Collection, -1 is returned.
			/// </returns>
			public override int IndexOf(AssociationSetting x)
			{
				int pos = 0;
				rwLock.AcquireReaderLock(timeout);
				try
				{
					pos = collection.IndexOf(x);
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
				return (pos);
			}
			#endregion
			
			#region Procedure Insert
			/// <summary>
			/// Inserts an Element value into the specified position
			/// </summary>
			/// <param name="pos">The position you want it inserted at.</param>
			/// <param name="x">The element to insert</param>
			public override void Insert(int pos, AssociationSetting x)
			{
				rwLock.AcquireWriterLock(timeout);
				try
				{
					collection.Insert(pos, x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			}
			#endregion
			
			#region Procedure Remove
			/// <summary>
			/// Removes a specified element from the Collection
			/// </summary>
			/// <param name="x">The item to remove</param>
			public override void Remove(AssociationSetting x)
			{
				rwLock.AcquireWriterLock(timeout);
				try
				{
					collection.Remove(x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			}
			#endregion
			
			#region Procedure RemoveAt
			/// <summary>
			/// Removes the element in the Collection at the specified position
			/// </summary>
			/// <param name="pos">The position of the element to remove</param>
			public override void RemoveAt(int pos)
			{
				rwLock.AcquireWriterLock(timeout);
				try
				{
					collection.RemoveAt(pos);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
			}
			#endregion

			#region Property IsFixedSize
			/// <summary>
			/// Gets a value indicating whether this Collection has a fixed size.
			/// </summary>
			/// <value>True if the Collection has a fixed size. false if it does not.</value>
			public override bool IsFixedSize
			{
				get
				{
					return (collection.IsFixedSize);
				}
			}
			#endregion

			#region Property IsReadOnly
			/// <summary>
			/// Gets a value indicating whether this Collection is read only or not.
			/// </summary>
			/// <value>True if the Collection is read only, false if it is not.</value>
			public override bool IsReadOnly
			{
				get
				{
					return (collection.IsReadOnly);
				}
			}
			#endregion
			
			#region Function GetEnumerator
			/// <summary>
			/// Gets an Enumerator that can iterate through this Collection
			/// </summary>
			/// <returns>A AssociationSettingCollectionEnumerator for this Collection</returns>
			public override IAssociationSettingCollectionEnumerator GetEnumerator()
			{
				IAssociationSettingCollectionEnumerator enumerator = null;
				rwLock.AcquireReaderLock(timeout);
				try
				{
					// The lock covers only creating the enumerator. Iteration runs unlocked, and a
					// write through the wrapper during it makes MoveNext throw.
					enumerator = collection.GetEnumerator();
				}
				finally
				{
					rwLock.ReleaseReaderLock();
				}
				return (enumerator);
			}
			#endregion

			#region Property Capacity
			/// <summary>
			/// Gets or sets the number of elements the Collection can hold.
			/// </summary>
			/// <value>The number of elements the collection can hold.</value>
			public override int Capacity
			{
				get
				{
					int result = 0;
					rwLock.AcquireReaderLock(timeout);
					try
					{
						result = collection.Capacity;
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
					return (result);
				}
				set
				{
					rwLock.AcquireWriterLock(timeout);
					try
					{
						collection.Capacity = value;
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}
				}
			}
			#endregion

			#region Function AddRange
			/// <summary>
			/// Adds all the elements of a Collection to this Collection.
			/// </summary>
			/// <param name="x">The Collection whose elements to add to this Collection.</param>
			/// <returns>The number of elements added to this Collection</returns>
			public override int AddRange(AssociationSettingCollection x)
			{
				int result = 0;
				rwLock.AcquireWriterLock(timeout);
				try
				{
					// The whole range is added under one writer lock, so readers through the
					// wrapper never see a partial range.
					result = collection.AddRange(x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
				return (result);
			}
			/// <summary>
			/// Adds an array of AssociationSetting objects to the collection
			/// </summary>
			/// <param name="x">The array of objects to add.</param>
			/// <returns>The number of elements added to the collection.</returns>
			public override int AddRange(AssociationSetting[] x)
			{
				int result = 0;
				rwLock.AcquireWriterLock(timeout);
				try
				{
					result = collection.AddRange(x);
				}
				finally
				{
					rwLock.ReleaseWriterLock();
				}
				return (result);
			}
			#endregion
		}//end SyncAssociationSettingCollection
		#endregion

		#region Function ReadOnly
		/// <summary>
		/// Creates a read-only wrapper around an AssociationSettingCollection.
		/// </summary>
		/// <param name="list">The collection to create a ReadOnly wrapper around.</param>
		/// <returns>A ReadOnly wrapper around the collection.</returns>
		public static AssociationSettingCollection ReadOnly(AssociationSettingCollection list)
		{
			if (null == list)
				throw (new ArgumentNullException("list"));
			// The wrapper is a view, not a copy, so later changes to list are visible through it.
			return (new ReadOnlyAssociationSettingCollection(list));
		}
		#endregion
		
		#region Class ReadOnlyAssociationSettingCollection
		/// <summary>
		/// A read-only Wrapper around an AssociationSettingCollection
		/// </summary>
		private class ReadOnlyAssociationSettingCollection : AssociationSettingCollection
		{
			#region Declarations
			/// <summary>
			/// The Collection that is being wrapped up and made read-only.
			/// </summary>
			private readonly AssociationSettingCollection m_collection;
			#endregion
			
			#region Constructor
			/// <summary>
			/// Creates a ReadOnly Wrapper around a AssociationSettingCollection
			/// </summary>
			/// <param name="list">The Collection to wrap up.</param>
			internal ReadOnlyAssociationSettingCollection(AssociationSettingCollection list)
				: base(Tag.Default)
			{
				// As in the synchronized wrapper, the base array stays null and every read
				// forwards to m_collection.
				m_collection = list;
			}
			#endregion
			
			#region Function CopyTo
			/// <summary>
			/// Copies this Collection Into an Array
			/// </summary>
			/// <param name="array">The array to copy to</param>
			public override void CopyTo(AssociationSetting[] array)
			{
				m_collection.CopyTo(array);
			}
			/// <summary>
			/// Copies this Collection Into an Array
			/// </summary>
			/// <param name="array">The array to copy to</param>
			/// <param name="start">The place to start the copy</param>
			public override void CopyTo(AssociationSetting[] array, int start)
			{
				m_collection.CopyTo(array, start);
			}
			#endregion

			#region Property Count
			/// <summary>
			/// Gets the number of elements in this Collection
			/// </summary>
			public override int Count
			{
				get
				{
					return (m_collection.Count);
				}
			}
			#endregion

			#region Property IsSynchronized
			/// <summary>
			/// Gets a value indicating whether access to this Collection is synchronized (threadsafe).
			/// </summary>
			public override bool IsSynchronized
			{
				get
				{
					return (m_collection.IsSynchronized);
				}
			}
			#endregion

			#region Property SyncRoot
			/// <summary>
			/// Gets an object that can be used to synchronize access to this Collection
			/// </summary>
			public override object SyncRoot
			{
				get
				{
					return (m_collection.SyncRoot);
				}
			}
			#endregion

			#region Property this
			/// <summary>
			/// Gets or sets the element at the requested Index in the Collection
			/// </summary>
			public override AssociationSetting this[int i]
			{
				get
				{
					return (m_collection[i]);
				}
				set
				{
					// Every mutator here throws NotSupportedException, including the Capacity
					// setter and both AddRange overloads.
					throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			}
			#endregion
			
			#region Function Add
			/// <summary>
			/// Adds an element to the Collection, and returns its position
			/// </summary>
			/// <param name="x">A value of a Reference or UDO type.</param>
			/// <returns>The location of the item added.</returns>
			public override int Add(AssociationSetting x)
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			#endregion

			#region Procedure Clear
			/// <summary>
			/// Clears all elements from the Collection
			/// </summary>
			public override void Clear()
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			#endregion
			
			#region Function Contains
			/// <summary>
			/// Determines whether an element is in the Collection
			/// </summary>
			/// <param name="x">The element to look for</param>
			/// <returns>True if x is found in this Collection. False if x is not in the Collection.</returns>
			public override bool Contains(AssociationSetting x)
			{
				return (m_collection.Contains(x));
			}
			#endregion

			#region Function IndexOf
			/// <summary>
			/// Determines the index of an element in this Collection
			/// </summary>
			/// <param name="x">The element to search for</param>
			/// <returns>
			/// The index of the requested item. If it is not in this Collection, -1 is returned.
			/// </returns>
			public override int IndexOf(AssociationSetting x)
			{
				return (m_collection.IndexOf(x));
			}
			#endregion
			
			#region Procedure Insert
			/// <summary>
			/// Inserts an Element value into the specified position
			/// </summary>
			/// <param name="pos">The position you want it inserted at.</param>
			/// <param name="x">The element to insert</param>
			public override void Insert(int pos, AssociationSetting x)
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			#endregion
			
			#region Procedure Remove
			/// <summary>
			/// Removes a specified element from the Collection
			/// </summary>
			/// <param name="x">The item to remove</param>
			public override void Remove(AssociationSetting x)
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			#endregion
			
			#region Procedure RemoveAt
			/// <summary>
			/// Removes the element in the Collection at the specified position
			/// </summary>
			/// <param name="pos">The position of the element to remove</param>
			public override void RemoveAt(int pos)
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			#endregion

			#region Property IsFixedSize
			/// <summary>
			/// Gets a value indicating whether this Collection has a fixed size.
			/// </summary>
			/// <value>True if the Collection has a fixed size. false if it does not.</value>
			public override bool IsFixedSize
			{
				get
				{
					// This reports a fixed size even though the wrapped list can still change
					// through its own reference.
					return (true);
				}
			}
			#endregion

			#region Property IsReadOnly
			/// <summary>
			/// Gets a value indicating whether this Collection is read only or not.
			/// </summary>
			/// <value>True if the Collection is read only, false if it is not.</value>
			public override bool IsReadOnly
			{
				get
				{
					return (true);
				}
			}
			#endregion
			
			#region Function GetEnumerator
			/// <summary>
			/// Gets an Enumerator that can iterate through this Collection
			/// </summary>
			/// <returns>A AssociationSettingCollectionEnumerator for this Collection</returns>
			public override IAssociationSettingCollectionEnumerator GetEnumerator()
			{
				// Returns the wrapped list's enumerator, so changes made to that list still
				// invalidate it.
				return (m_collection.GetEnumerator());
			}
			#endregion

			#region Property Capacity
			/// <summary>
			/// Gets or sets the number of elements the Collection can hold.
			/// </summary>
			/// <value>The number of elements the collection can hold.</value>
			public override int Capacity
			{
				get
				{
					return (m_collection.Capacity);
				}
				set
				{
					throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			}
			#endregion

			#region Function AddRange
			/// <summary>
			/// Adds all the elements of a Collection to this Collection.
			/// </summary>
			/// <param name="x">The Collection whose elements to add to this Collection.</param>
			/// <returns>The number of elements added to this Collection</returns>
			public override int AddRange(AssociationSettingCollection x) 
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			/// <summary>
			/// Adds an array of AssociationSetting objects to the collection
			/// </summary>
			/// <param name="x">The array of objects to add.</param>
			/// <returns>The number of elements added to the collection.</returns>
			public override int AddRange(AssociationSetting[] x) 
			{
				throw new NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}
			#endregion
		}//end ReadOnlyAssociationSettingCollection
		#endregion

		#region Private Procedure ValidateIndex
		/// <summary>
		/// Validates an index to insure that it is a valid index for this collection
		/// </summary>
		/// <param name="i">The index to check</param>
		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false);
		}//end ValidateIndex
		/// <summary>
		/// Validates an index to insure that it is a valid index for this collection
		/// </summary>
		/// <param name="i">The index to check</param>
		/// <param name="allowEqualEnd">Whether or not to allow an index that is the counts size (No if being used to lookup an item)</param>
		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// Example: with count 3, lookups accept 0..2 and inserts accept 0..3.
			int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
			if (i < 0 || i > max)
				throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", (object)i,
					"Specified argument was out of the range of valid values.");
		}//end ValidateIndex
		#endregion

		#region Private Procedure EnsureCapacity
		/// <summary>
		/// Grows the internal array so that it can hold at least the requested number of elements
		/// </summary>
		/// <param name="min">The minimum number of elements the Collection must be able to hold</param>
		private void EnsureCapacity(int min)
		{
			// Doubles the array, starting at 16 for a zero-length array. If doubling is still
			// short, the requested size is used. Example: 16 slots needing 40 gives 40, not 32.
			int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
			if (newCapacity < min)
				newCapacity = min;
			// Growth goes through the virtual Capacity setter, which copies the live elements.
			Capacity = newCapacity;
		}//end EnsureCapacity
		#endregion

		#region Property Capacity
		/// <summary>
		/// Gets or sets the number of elements the Collection can hold.
		/// </summary>
		/// <value>The number of elements the collection can hold.</value>
		public virtual int Capacity
		{
			get
			{
				return (m_array.Length);
			}
			set
			{
				// Capacity is never set below Count; a smaller request keeps Count.
				if (value < m_count)
				{
					value = m_count;
				}
				if (value != m_array.Length)
				{
					// A resulting capacity of zero allocates 16 slots instead, so TrimToSize on an
					// empty collection leaves 16. Only the first m_count elements are copied.
					if (value > 0)
					{
						AssociationSetting[] newList = new AssociationSetting[value];
						Array.Copy(m_array, newList, m_count);
						m_array = newList;
					}
					else
					{
						m_array = new AssociationSetting[DEFAULT_CAPACITY];
					}
				}
			}
		}
		#endregion

		#region Functions AddRange
		/// <summary>
		/// Adds all the elements of a Collection to this Collection.
		/// </summary>
		/// <param name="x">The Collection whose elements to add to this Collection.</param>
		/// <returns>The number of elements added to this Collection</returns>
		public virtual int AddRange(AssociationSettingCollection x) 
		{
			// This grows even when the sum would exactly fill the array. It returns the new total
			// Count, not the number added.
			if (m_count + x.Count >= m_array.Length)
				EnsureCapacity(m_count + x.Count);
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			m_version++;
			return (m_count);
		}
		/// <summary>
		/// Adds an array of AssociationSetting objects to the collection
		/// </summary>
		/// <param name="x">The array of objects to add</param>
		/// <returns>The number of elements added to the collection</returns>
		public virtual int AddRange(AssociationSetting[] x) 
		{
			// A null array throws NullReferenceException here before anything is copied.
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length);
            
			Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			m_version++;
			return (m_count);
		}
		#endregion

		#region Procedure TrimToSize
		/// <summary>
		/// Sets the capacity of the collection to the exact number of elements.
		/// </summary>
		public virtual void TrimToSize()
		{
			Capacity = m_count;
		}
		#endregion

		#region Constructor New
		/// <summary>
		/// Creates a new Instance of AssociationSetting of type AssociationSettingCollection with the
		/// default initial capacity
		/// </summary>
		public AssociationSettingCollection()
		{
			m_array = new AssociationSetting[DEFAULT_CAPACITY];
		}
		/// <summary>
		/// Creates a new Instance of AssociationSetting of type AssociationSettingCollection with the
		/// specified initial capacity.
		/// </summary>
		/// <param name="capacity">The initial capacity of the collection</param>
		public AssociationSettingCollection(int capacity)
		{
			// A negative capacity throws OverflowException from the allocation. Zero is allowed,
			// and the array grows to 16 on the first add.
			m_array = new AssociationSetting[capacity];
		}
		/// <summary>
		/// Creates a new Collection of AssociationSetting objects with the same elements and properties
		/// as the AssociationSettingCollection that is passed in.
		/// </summary>
		/// <param name="c">The collection to copy</param>
		public AssociationSettingCollection(AssociationSettingCollection c)
		{
			// Sized to the source count. An empty source still ends with 16 slots, because
			// AddRange grows when the sum equals the length.
			m_array = new AssociationSetting[c.Count];
			AddRange(c);
		}
		/// <summary>
		/// Creates a new Collection from the specified array of AssociationSetting
		/// </summary>
		/// <param name="a">An array of AssociationSetting values to turn into a collection</param>
		public AssociationSettingCollection(AssociationSetting[] a)
		{
			m_array = new AssociationSetting[a.Length];
			AddRange(a);
		}
		/// <summary>
		/// A Protected Constructor used for the read-only and synchronized subtypes.
		/// </summary>
		/// <param name="tag">A tag to create the object.</param>
		protected AssociationSettingCollection(Tag tag)
		{
			// Wrappers keep no storage, so they must route all element access through their
			// overrides.
			m_array = null;
		}
		#endregion
		#region IList functions
		void IList.Clear()
		{
			Clear();
		}

		object IList.this[int i]
		{
			get
			{
				return this[i];
			}
			set
			{
				// The cast throws InvalidCastException for other types; null passes through.
				this[i] = (AssociationSetting)value;
			}
		}

		int IList.Add(object x)
		{
			return Add((AssociationSetting)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((AssociationSetting)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((AssociationSetting)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (AssociationSetting)x);
		}

		void IList.Remove(object x)
		{
			Remove((AssociationSetting)x);
		}
	
		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}
		#endregion
		#region ICollection functions
		void ICollection.CopyTo(Array array, int start)
		{
			// Only AssociationSetting[] arrays are accepted; other arrays fail the cast.
			CopyTo((AssociationSetting[])array, start);
		}
		#endregion
		#region IEnumerable functions
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The collection and both wrappers return an Enumerator, which implements IEnumerator,
			// so this cast holds.
			return (IEnumerator)GetEnumerator();
		}
		#endregion
	}
}
