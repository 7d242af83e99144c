using System;
using System.Collections;
using System.Threading;

namespace Welririx.GIS
{	
	/// <summary>
	/// Represents a strongly typed collection of <see cref="GISField"/> objects.
	/// </summary>
	[Serializable]
	public class GISFieldCollection : IList, ICloneable
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		protected enum Tag {
			/// <summary>For internal use only.</summary>
			Default
		};

		/// <summary>
		/// Initial capacity of a <see cref="GISFieldCollection"/>
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		
		/// <summary>
		/// Read-only strongly typed enumerator for classes that inherit from the <see cref="GISFieldCollection"/>.
		/// </summary>
		public interface IGISFieldCollectionEnumerator {

			/// <summary>
			/// Gets the object in the collection at the current position of the enumerator.
			/// </summary>
			GISField Current { get;}

			/// <summary>
			/// Moves the enumerator to the next object in the collection.
			/// </summary>
			/// <returns></returns>
			bool MoveNext();

			/// <summary>
			/// Resets the enumerator to the beginning of the collection.
			/// </summary>
			void Reset();
		}
		
		/// <summary>
		/// Holds the actual objects in a strongly typed collection.
		/// </summary>
		private GISField[] m_array;
		
		/// <summary>
		/// Holds the count of objects contained in a strongly typed collection.
		/// </summary>
		private int m_count;
		
		/// <summary>
		/// For internal use only.
		/// </summary>
		[NonSerialized]
		private int m_version;
		
		/// <summary>
		/// Copies the elements of the strongly typed collection to a new array.
		/// </summary>
		/// <returns>A new array holding the elements of the collection.</returns>
		public GISField[] ToArray()
		{
			// Count and CopyTo are virtual, so ToArray also works on the wrappers, whose own array
			// is null.
			GISField[] array = new GISField[Count];
			CopyTo(array);
			return array;
		}

		/// <summary>
		/// Creates a synchronized wrapper around a System.Collections.IList instance.
		/// </summary>
		/// <param name="list">The collection to synchronize.</param>
		/// <returns>An instance that is a synchronized wrapper around the underlying <see cref="GISFieldCollection">list</see>.</returns>
		public static GISFieldCollection Synchronized(GISFieldCollection list) 
		{
			if (list==null)
				throw new ArgumentNullException("list");
			// Only calls made through the returned wrapper take its lock; code still holding the
			// original list reaches it unlocked.
			return new SyncGISFieldCollection(list);
		}

		/// <summary>
		/// Creates a read-only wrapper around a System.Collections.IList instance.
		/// </summary>
		/// <param name="list">The <see cref="GISFieldCollection">collection</see>.</param>
		/// <returns>An instance that is a read-only wrapper around the underlying System.Collections.IList.</returns>
		public static GISFieldCollection ReadOnly(GISFieldCollection list) 
		{
			if (list==null)
				throw new ArgumentNullException("list");
			// The wrapper copies nothing, so later changes made to list show through it.
			return new ReadOnlyGISFieldCollection(list);
		}				
		
		///<summary>
		/// Initializes a new instance of an <see cref="GISFieldCollection">GISFieldCollection</see>
		/// with the default capatity of <see cref="DEFAULT_CAPACITY">16</see>.
		///</summary>
		public GISFieldCollection() 
		{
			m_array=new GISField[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// Initializes a new instance of an <see cref="GISFieldCollection">GISFieldCollection</see>
		/// with the specified capacity setting.
		/// </summary>
		/// <param name="capacity">Suggested starting size of the <see cref="GISFieldCollection">GISFieldCollection</see></param>
		public GISFieldCollection(int capacity) 
		{
			// Zero is allowed, and the first Add then grows to 16 slots. A negative capacity
			// throws OverflowException from the array allocation.
			m_array=new GISField[capacity];
		}
		
		/// <summary>
		/// Initializes a new instance of a <see cref="GISFieldCollection">GISFieldCollection</see> with all the
		/// elements copied from another existing <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="c"><see cref="GISFieldCollection">GISFieldCollection</see>to copy elements from</param>
		public GISFieldCollection(GISFieldCollection c) 
		{
			// AddRange grows once the count reaches the array length, so this exact sizing still
			// grows: copying 5 items ends with capacity 10, copying an empty collection ends with
			// capacity 16.
			m_array=new GISField[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Initializes a new instance of a <see cref="GISFieldCollection">GISFieldCollection</see> with all the
		/// elements copied from an array.
		/// </summary>
		/// <param name="a">Array to copy elements from</param>
		public GISFieldCollection(GISField[] a) 
		{
			// Same growth as the copy constructor: a 5-element array gives capacity 10, an empty
			// one gives 16.
			m_array=new GISField[a.Length];
			AddRange(a);
		}
		
		/// <summary>
		/// Constructor used by derived classes to bypass initializing the internal array.
		/// </summary>
		protected GISFieldCollection(Tag t) 
		{
			// Instances built this way have no array, so a derived class must override every
			// virtual member that reads m_array.
			m_array = null;
		}
				
		/// <summary>
		/// Gets the number of elements actually contained in the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual int Count
		{
			get { return m_count; }
		}

		/// <summary>
		/// Copies the entire <see cref="GISFieldCollection">GISFieldCollection</see> 
		/// to a one-dimensional array.
		/// </summary>
		/// <param name="array">The one-dimensional array that is the destination of 
		/// the elements copied from <see cref="GISFieldCollection">GISFieldCollection</see>.</param>
		public virtual void CopyTo(GISField[] array) 
		{
			this.CopyTo(array,0);
		}

		/// <summary>
		/// Copies the entire <see cref="GISFieldCollection">GISFieldCollection</see> to a one-dimensional 
		/// array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional array that is the destination of 
		/// the elements copied from <see cref="GISFieldCollection">GISFieldCollection</see>.</param>
		/// <param name="start">The zero-based index in array at which copying begins.</param>
		public virtual void CopyTo(GISField[] array, int start) 
		{
			// Room left is the array length minus start: a 10-slot array with start 7 takes at
			// most 3 items. A negative start passes this test and is rejected by Array.Copy.
			if (m_count > array.GetUpperBound(0) + 1 - start) 
			{
				throw new System.ArgumentException("Destination array was not long enough.");
			}
			
			Array.Copy(m_array, 0, array, start, m_count);
		}
		
		/// <summary>
		/// Gets a value indicating whether access to the <see cref="GISFieldCollection">GISFieldCollection</see> is synchronized (thread-safe).
		/// </summary>
		public virtual bool IsSynchronized
		{
			// A plain array always reports false here.
			get { return m_array.IsSynchronized; }
		}
		
		/// <summary>
		/// Gets an object that can be used to synchronize access to the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual object SyncRoot
		{
			// SyncRoot is the current backing array, so it changes whenever the array is replaced
			// by growth, Capacity or Clear. A lock taken on it before such a change is not the one
			// later callers get.
			get { return m_array.SyncRoot; }
		}

		/// <summary>
		/// Gets or sets the object at the specified index in the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual GISField this[int index] 
		{
			get { ValidateIndex(index); return m_array[index]; }
			// Replacing an element counts as a modification and invalidates open enumerators.
			set { ValidateIndex(index); ++m_version; m_array[index]=value; }
		}

		/// <summary>
		/// Adds an instance of type <see cref="GISField">GISField</see>
		/// to the end of the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual int Add(GISField item) 
		{
			if (m_count == m_array.Length) 
			{ 
				EnsureCapacity(m_count + 1); 
			} 

			m_array[m_count] = item;
			m_version++;

			// Returns the new item's index, then increments the count.
			return m_count++;
		}
		
		/// <summary>
		/// Removes all the elements from the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual void Clear() 
		{
			++m_version;
			// Clear swaps in a fresh 16-slot array instead of zeroing the old one, so capacity
			// drops back to 16 and the old array's references go with it.
			m_array = new GISField[DEFAULT_CAPACITY];
			m_count = 0;
		}
				
		/// <summary>
		/// Creates a shallow copy of the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual object Clone() 
		{
			// Shallow copy: the clone shares the same GISField instances, with capacity equal to
			// Count. Through a wrapper, Count and CopyTo reach the wrapped list, so the clone is a
			// plain collection of its items.
			GISFieldCollection newColl = new GISFieldCollection(Count);
			CopyTo(newColl.m_array); 
			newColl.m_count = Count;
			newColl.m_version = m_version;

			return newColl;
		}

		/// <summary>
		/// Determines whether a specified instance of <see cref="GISField">GISField</see>
		/// is in the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual bool Contains(GISField item) 
		{
			for (int i=0; i != m_count; ++i)
			{
				// object.Equals matches a null entry to a null item. For a type without an Equals
				// override it compares references, not field values.
				if (object.Equals(m_array[i], item))
				{
					return true;
				}
			}

			return false;  
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of a 
		/// value in the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual int IndexOf(GISField item) 
		{
			for (int i=0; i != m_count; ++i)
			{
				if (object.Equals(m_array[i], item))
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Inserts an element into the <see cref="GISFieldCollection">GISFieldCollection</see> 
		/// at the specified index.
		/// </summary>
		public virtual void Insert(int index, GISField item) 
		{
			// Passing true lets index equal Count, which appends.
			ValidateIndex(index, true);

			if (m_count == m_array.Length) 
			{ 
				EnsureCapacity(m_count + 1); 
			}
			if (index < m_count) 
			{
				// Shifts the items from index to the end one slot right; Array.Copy handles the
				// overlapping source and destination.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}

			m_array[index] = item;
			m_count++;
			m_version++;			
		}

		/// <summary>
		/// Removes the first occurrence of a specific <see cref="GISField">GISField</see> 
		/// from the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual void Remove(GISField item) 
		{
			int i=IndexOf(item);
			if (i < 0) 
				throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
			++m_version;
			RemoveAt(i);
		}

		/// <summary>
		/// Removes the element at the specified index of the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual void RemoveAt(int index) 
		{
			ValidateIndex(index); 

			// Decrementing first makes m_count the index of the old last slot, which the shift
			// vacates. Example: count 3, remove index 0, so items 1 and 2 move to 0 and 1 and slot
			// 2 is cleared.
			m_count--;
			
			if (index < m_count) 
			{
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}

			// Copying in a null clears the vacated slot, so the array holds no reference beyond
			// Count.
			GISField[] temp = new GISField[1];
			Array.Copy(temp, 0, m_array, m_count, 1);			
			m_version++;			
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="GISFieldCollection">GISFieldCollection</see> has a fixed size.
		/// </summary>
		public virtual bool IsFixedSize 
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="GISFieldCollection">GISFieldCollection</see> is a read-only.
		/// </summary>
		public virtual bool IsReadOnly 
		{
			get { return false; }
		}
    
		/// <summary>
		/// Returns an enumerator that can iterate through 
		/// the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual IGISFieldCollectionEnumerator GetEnumerator() 
		{
			// The enumerator records the current version, and any later change makes its next
			// MoveNext throw.
			return new Enumerator(this);
		}

		/// <summary>
		/// Gets or sets the number of elements that the <see cref="GISFieldCollection">GISFieldCollection</see> can contain.
		/// </summary>
		public virtual int Capacity {
			get {
				return m_array.Length;
			}
			set {
				// Capacity never drops below Count.
				if (value < m_count) 
				{
					value = m_count;
				}
		
				if (value != m_array.Length) 
				{
					if (value > 0) 
					{
						GISField[] temp = new GISField[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp;
					} 
					else 
					{
						// Zero is reachable only when empty, and it yields 16 slots rather than an
						// empty array, so TrimToSize on an empty collection leaves capacity 16.
						m_array = new GISField[DEFAULT_CAPACITY];
					}
				}
			}
		}
		
      /// <summary>
      /// Adds a GISFieldCollection to the end of the GISFieldCollection.
      /// </summary>
      public virtual int AddRange(GISFieldCollection x) 
      {
         // This also grows when the result would exactly fill the array: 10 items in 16 slots plus
         // 6 more calls EnsureCapacity(16), giving 32 slots. x.Count and x.CopyTo are virtual, so
         // a wrapper can be the source.
         if(m_count + x.Count >= m_array.Length) 
            EnsureCapacity(m_count + x.Count); 
         x.CopyTo(m_array, m_count); 
         m_count += x.Count;
         m_version++;

         return m_count;
      }

		/// <summary>
		/// Adds the elements of an <see cref="GISField">GISField </see>
		/// array to the end of the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		public virtual int AddRange(GISField[] x) 
		{
		  // Same growth rule as the collection overload; the items are written from index m_count
		  // on.
		  if(m_count + x.Length >= m_array.Length) 
			EnsureCapacity(m_count + x.Length); 
		  Array.Copy(x, 0, m_array, m_count, x.Length); 
		  m_count += x.Length;
		  m_version++;

		  return m_count;
		}
    
		/// <summary>
		/// Sets the capacity to the actual number of elements in the GISFieldCollection.
		/// </summary>
		public virtual void TrimToSize() 
		{
		  this.Capacity = m_count;
		}
		
		/// <summary>
		/// Ensures that the specified index is within the bounds of the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <remarks>Just used internally.</remarks>
		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false);
		}

		/// <summary>
		/// Ensures that the specified index is within the bounds of the <see cref="GISFieldCollection">GISFieldCollection</see>,
		/// takes an extra argument allowing 1 past the end of the collection.
		/// </summary>
		/// <remarks>Just used internally.</remarks>
		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// On an empty collection max is -1, so every index is rejected unless appending is
			// allowed.
			int max = (allowEqualEnd)?(m_count):(m_count-1);
			if (i<0 || i>max)
				throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", (object)i, "Specified argument was out of the range of valid values.");
		}

		/// <summary>
		/// Ensures the capacity of the array inside the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="min">Minimum capacity that the array inside the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see> needs to be.</param>
		private void EnsureCapacity(int min) 
		{ 
			// Doubles the array, or starts at 16 from zero length, but never below min: 16 slots
			// needing 20 become 32, needing 40 become 40.
			int newCapacity = (m_array.Length == 0) ? 
				DEFAULT_CAPACITY : m_array.Length * 2; 
			if (newCapacity < min) { 
				newCapacity = min; 
			} 
			Capacity = newCapacity; 
		} 
		
		#region Explicit Interface Implementation
		/// <summary>
		/// Copies the entire <see cref="GISFieldCollection">GISFieldCollection</see>
		/// to a one-dimensional <see cref="Array">Array</see>.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Array">Array</see> that is the destination of 
		/// the elements copied from <see cref="GISFieldCollection">GISFieldCollection</see>.</param>
		/// <param name="start">The zero-based index in array at 
		/// which copying begins.</param>
		void ICollection.CopyTo(Array array, int start) 
		{
			// An array whose type is not GISField[], such as object[], throws InvalidCastException
			// here.
			CopyTo((GISField[])array, start);
		}		

		/// <summary>
		/// Accessor for indexer of <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="i">Index of object to get or set.</param>
		object IList.this[int i] 
		{
			get { return this[i]; }
			// A value that is not a GISField throws InvalidCastException; null passes the cast.
			set { this[i] = (GISField)value; }
		} 

		/// <summary>
		/// Adds an instance of type GISField to the end of the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="x">Object to add.</param>
		int IList.Add(object x) 
		{
			return Add((GISField)x);
		}

		/// <summary>
		/// Determines whether an instance of type <see cref="GISField">GISField</see>
		/// is in the <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="x">Object to find.</param>
		bool IList.Contains(object x) 
		{
			return Contains((GISField)x);
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of a value in the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="x">Object to find.</param>
		int IList.IndexOf(object x) 
		{
			return IndexOf((GISField)x);
		}

		/// <summary>
		/// Inserts an element into the <see cref="GISFieldCollection">GISFieldCollection</see> 
		/// at the specified index.
		/// </summary>
		/// <param name="pos">Indexed position to insert object.</param>
		/// <param name="x">Object to insert.</param>
		void IList.Insert(int pos, object x) 
		{
			Insert(pos, (GISField)x);
		}

		/// <summary>
		/// Removes the first occurrence of sa specific object from the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="x">Object to remove.</param>
		void IList.Remove(object x) 
		{
			Remove((GISField)x);
		}

		/// <summary>
		/// Removes the element at the specified index of the 
		/// <see cref="GISFieldCollection">GISFieldCollection</see>.
		/// </summary>
		/// <param name="pos">Index of object to remove.</param>
		void IList.RemoveAt(int pos) 
		{
			RemoveAt(pos);
		}
      
		IEnumerator IEnumerable.GetEnumerator() 
		{
			// The cast holds because Enumerator implements IEnumerator as well.
			return (IEnumerator)this.GetEnumerator();
		}
		#endregion

		
		/// <summary>
		/// This nested class implements the GISFieldCollectionEnumerator class for
		/// the GISFieldCollection class.
		/// </summary>
		private class Enumerator : IEnumerator, IGISFieldCollectionEnumerator 
		{
			private readonly GISFieldCollection m_collection;
			private int m_index;
			private readonly int m_version;

			internal Enumerator(GISFieldCollection tc) 
			{
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}
			
			public GISField Current 
			{
				// Current skips the version check and reads the live collection through the
				// indexer, so calling it before MoveNext or past the end throws
				// ArgumentOutOfRangeException.
				get { return m_collection[m_index]; }
			}

			public bool MoveNext() 
			{
				// The version is checked before advancing, so a change is reported even on the
				// call that would have returned false.
				if (m_version != m_collection.m_version) 
				{
					throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");
				}

				++m_index;

				if (m_index >= m_collection.Count)
				{
					return false;
				}

				return true;
			}

			public void Reset()
			{
				// Reset leaves the recorded version as it is, so after a modification the
				// enumerator stays invalid.
				m_index = -1;
			}
			
			#region Explicit Interface Implementation
			object IEnumerator.Current 
			{
				get { return Current; }	
			}
			#endregion
		}
		

		/// <summary>
		/// This nested class is returned by the Synchronized shared function, and takes
		/// care that none of the methods are interrupted in a multithreaded use.
		/// </summary>
		[Serializable]
		private class SyncGISFieldCollection : GISFieldCollection, System.Runtime.Serialization.IDeserializationCallback
		{
			/// <summary>
			/// With an infinite timeout, callers wait until the lock is free and never get a
			/// timeout exception.
			/// </summary>
			private const int timeout = Timeout.Infinite;
			
			private readonly GISFieldCollection collection;
			/// <summary>
			/// The lock is not serialized; OnDeserialization recreates it, without which a
			/// deserialized wrapper would have a null lock.
			/// </summary>
			[NonSerialized]
			private ReaderWriterLock rwLock;

			internal SyncGISFieldCollection(GISFieldCollection list) : base(Tag.Default)
			{
				// Each wrapper has its own lock, so two wrappers over the same list do not exclude
				// each other.
				this.rwLock = new ReaderWriterLock();
				this.collection = list;
			}
			
			void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
			{
				this.rwLock = new ReaderWriterLock();
			}

			public override void CopyTo(GISField[] array)
			{
				this.rwLock.AcquireReaderLock(timeout);
				try
				{
					this.collection.CopyTo(array);
				}
				finally
				{
					this.rwLock.ReleaseReaderLock();
				}
			}

			public override void CopyTo(GISField[] array, int start)
			{
				this.rwLock.AcquireReaderLock(timeout);
				try
				{
					this.collection.CopyTo(array, start);
				}
				finally
				{
					this.rwLock.ReleaseReaderLock();
				}
			}
					               
			public override int Count
			{
				get 
				{ 
					int result=0;
					this.rwLock.AcquireReaderLock(timeout);
					try
					{
						result = this.collection.Count;
					}
					finally
					{
						this.rwLock.ReleaseReaderLock();
					}
					return result;
				}			
			}

			public override bool IsSynchronized
			{
				get { return true; }
			}

			public override object SyncRoot
			{
				// This is the inner array, not rwLock, so locking it does not block this wrapper's
				// methods.
				get { return this.collection.SyncRoot; }
			}		

			public override GISField this[int i]
			{
				get 
				{
					this.rwLock.AcquireReaderLock(timeout);
					try
					{
						return this.collection[i];
					}
					finally
					{
						this.rwLock.ReleaseReaderLock();
					}
				}
				set 
				{
					this.rwLock.AcquireWriterLock(timeout);
					try
					{
						this.collection[i] = value;
					}
					finally
					{
						this.rwLock.ReleaseWriterLock();
					}
				}
			}

			public override int Add(GISField x)
			{
				int result = 0;
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					result = this.collection.Add(x);
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
				return result;
			}

			public override void Clear()
			{
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					this.collection.Clear();
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
			}

			public override bool Contains(GISField x)
			{
				bool result = false;
				this.rwLock.AcquireReaderLock(timeout);
				try
				{
					result = this.collection.Contains(x);
				}
				finally
				{
					this.rwLock.ReleaseReaderLock();
				}
				return result;
			}

			public override int IndexOf(GISField x)
			{
				int result = 0;
				this.rwLock.AcquireReaderLock(timeout);
				try
				{
					result = this.collection.IndexOf(x);
				}
				finally
				{
					this.rwLock.ReleaseReaderLock();
				}
				return result;
			}

			public override void Insert(int pos, GISField x)
			{
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					this.collection.Insert(pos, x);
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
			}

			public override void Remove(GISField x)
			{
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					this.collection.Remove(x);
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
			}

			public override void RemoveAt(int pos)
			{
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					this.collection.RemoveAt(pos);
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
			}

			public override bool IsFixedSize
			{
				get { return this.collection.IsFixedSize; }
			}

			public override bool IsReadOnly
			{
				get { return this.collection.IsReadOnly; }
			}

			public override IGISFieldCollectionEnumerator GetEnumerator()
			{
				IGISFieldCollectionEnumerator result = null;
				this.rwLock.AcquireReaderLock(timeout);
				try
				{
					// Only creating the enumerator happens under the read lock; the iteration that
					// follows reads the inner collection without any lock.
					result = this.collection.GetEnumerator();
				}
				finally
				{
					this.rwLock.ReleaseReaderLock();
				}
				return result;
			}

			public override int Capacity 
			{    
				get
				{
					int result=0;
					this.rwLock.AcquireReaderLock(timeout);
					try
					{
						result = this.collection.Capacity;
					}
					finally
					{
						this.rwLock.ReleaseReaderLock();
					}
					return result;
				}
				set
				{
					this.rwLock.AcquireWriterLock(timeout);
					try
					{
						this.collection.Capacity = value;
					}
					finally
					{
						this.rwLock.ReleaseWriterLock();
					}
				}
			}

			public override int AddRange(GISFieldCollection x)
			{
				int result = 0;
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					result = this.collection.AddRange(x);
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
				return result;
			}

			public override int AddRange(GISField[] x)
			{
				int result = 0;
				this.rwLock.AcquireWriterLock(timeout);
				try
				{
					result = this.collection.AddRange(x);
				}
				finally
				{
					this.rwLock.ReleaseWriterLock();
				}
				return result;
			}			
		}
		

		/// <summary>
		/// This nested class is a read-only wrapper to a GISFieldCollection.
		/// </summary>
		private class ReadOnlyGISFieldCollection : GISFieldCollection
		{
			/// <summary>
			/// Reads pass straight to the wrapped list, so writes made directly to that list show
			/// through; only writes through this wrapper throw.
			/// </summary>
			private readonly GISFieldCollection m_collection;
			
			internal ReadOnlyGISFieldCollection(GISFieldCollection list) : base(Tag.Default)
			{

				m_collection = list;
			}
			
			public override void CopyTo(GISField[] array)
			{
				m_collection.CopyTo(array);
			}
			  
			public override void CopyTo(GISField[] array, int start)
			{
				m_collection.CopyTo(array, start);
			}
		    
			public override int Count
			{
				get { return m_collection.Count; }			
			}

			public override bool IsSynchronized
			{
				get { return m_collection.IsSynchronized; }
			}

			public override object SyncRoot
			{
				get { return m_collection.SyncRoot; }
			}

			public override GISField this[int i]
			{
				get { return m_collection[i]; }
				set { throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified."); }
			}

			public override int Add(GISField x)
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}

         public override void Clear()
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}

			public override bool Contains(GISField x)
			{
				return m_collection.Contains(x);
			}

			public override int IndexOf(GISField x)
			{
				return m_collection.IndexOf(x);
			}

			public override void Insert(int pos, GISField x)
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}

			public override void Remove(GISField x)
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}

			public override void RemoveAt(int pos)
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}

			public override bool IsFixedSize
			{
				get { return true; }
			}

			public override bool IsReadOnly
			{
				get { return true; }
			}

			public override IGISFieldCollectionEnumerator GetEnumerator()
			{
				// This is the wrapped list's own enumerator, so changes made to that list
				// invalidate it.
				return m_collection.GetEnumerator();
			}

			public override int Capacity 
			{    
				get
				{
					return m_collection.Capacity;
				}
				set
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			}

			public override int AddRange(GISFieldCollection x)
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}

			public override int AddRange(GISField[] x)
			{
				throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
			}		
		}
	}
}
