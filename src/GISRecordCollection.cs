using System;
namespace Welririx.GIS
      {
		/// <summary>
		/// A strongly-typed collection of <see cref="Welririx.GIS.GISRecord"/> objects.
		/// </summary>
		[Serializable]
		public class GISRecordCollection : System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable, ICloneable
		{
			private const int DEFAULT_CAPACITY = 16;

			#region Interna

			/// <summary>
			/// Slots 0 to m_count-1 hold items; slots from m_count up are unused and null.
			/// </summary>
			int m_count;
			#endregion

			/// <summary>
			/// Converts the collection to its equivalent strongly-typed array representation where the array contains each item in the collection.
			/// </summary>
			/// <returns>Converts the collection to its equivalent <see cref="Welririx.GIS.GISRecord"/>[] array representation.</returns>
			public GISRecord[] ToArray()
			{
				// The array has exactly Count elements, not Capacity.
				GISRecord[] arr = new GISRecord[this.Count];
				this.CopyTo(arr);
				return arr;
			}

			/// <summary>
			/// Creates a synchronized (thread-safe) wrapper  for <see cref="Welririx.GIS.GISRecordCollection"/> instances.
			/// </summary>
			/// <param name="list"><see cref="Welririx.GIS.GISRecordCollection"/> instance to synchronize.</param>
			/// <returns>A synchronized (thread-safe) wrapper class around a <see cref="Welririx.GIS.GISRecordCollection"/> instance.</returns>
			public static GISRecordCollection Synchronized(GISRecordCollection list)
			{
				if (list == null)
					throw new System.ArgumentNullException("list");
				// The wrapper shares the list rather than copying it; changes made through the
				// original list take none of its locks.
				return new SyncGISRecordCollection(list);
			}

			/// <summary>
			/// Creates a read-only wrapper for
			/// <see cref="Welririx.GIS.GISRecordCollection"/> instances.
			/// </summary>
			/// <param name="list"><see cref="Welririx.GIS.GISRecordCollection"/> instance to wrap with the new wrapper.</param>
			/// <returns>A read-only wrapper class around a <see cref="Welririx.GIS.GISRecordCollection"/> instance.</returns>
			public static GISRecordCollection ReadOnly(GISRecordCollection list)
			{
				if (list == null)
					throw new System.ArgumentNullException("list");
				// This is a live view and shows later changes made through the original list.
				return new ReadOnlyGISRecordCollection(list);
			}
			
			#region Constructors
			/// <summary>
			/// Initializes a new instance of <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			public GISRecordCollection()
			{
				m_array = new GISRecord[DEFAULT_CAPACITY];
			}

			/// <summary>
			/// Initializes a new instance of <see cref="Welririx.GIS.GISRecordCollection"/> with a given initial capacity.
			/// </summary>
		 	/// <param name="capacity">The initial capacity of the collection.</param>
			public GISRecordCollection(int capacity)
			{
				// A capacity of 0 is allowed; the first Add then grows to DEFAULT_CAPACITY.
				m_array = new GISRecord[capacity];
			}

			/// <summary>
			/// Initializes a new instance of <see cref="Welririx.GIS.GISRecordCollection"/>, containing elements copied from another instance of <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
		 	/// <param name="c">The <see cref="Welririx.GIS.GISRecordCollection"/> whose elements are copied to the new collection.</param>
			public GISRecordCollection(GISRecordCollection c)
			{
				// Copies references only; both collections share the same GISRecord objects.
				m_array = new GISRecord[c.Count];
				AddRange(c);
			}

			/// <summary>
			/// Initializes a new instance of <see cref="Welririx.GIS.GISRecordCollection"/>, containing elements copied from an array.
			/// </summary>
		 	/// <param name="a">The array whose elements are to be added to the new <see cref="Welririx.GIS.GISRecordCollection"/>.</param>
			public GISRecordCollection(GISRecord[] a)
			{
				m_array = new GISRecord[a.Length];
				AddRange(a);
			}

			protected enum Tag { Default }

			/// <summary>
			/// Used only by the wrappers, which leave m_array null. Any base member they do not
			/// override would dereference it, so a new virtual member needs an override in both
			/// wrappers.
			/// </summary>
			protected GISRecordCollection(Tag t)
			{
				m_array = null;
			}
			#endregion

			#region Operations (type-safe ICollection)
		
			/// <summary>
			/// Gets the number of elements actually contained in the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			public virtual int Count
			{
				get { return m_count; }
			}

			/// <summary>
			/// Copies the entire <see cref="Welririx.GIS.GISRecordCollection"/> to a compatible one-dimensional array, starting at the beginning of the target array.
			/// </summary>
			/// <param name="array">The one-dimensional <see cref="System.Array"/> that is the destination of the elements copied from <see cref="Welririx.GIS.GISRecordCollection"/>.</param>  
			public virtual void CopyTo(GISRecord[] array)
			{
				this.CopyTo(array, 0);
			}

			/// <summary>
			/// Copies the entire <see cref="Welririx.GIS.GISRecordCollection"/> to a compatible one-dimensional array, starting at the specified index of the target array.
			/// </summary>
			/// <param name="array">The one-dimensional <see cref="System.Array"/> that is the destination of the elements copied from <see cref="Welririx.GIS.GISRecordCollection"/>.</param>  
			/// <param name="start">The zero-based index in <c>array</c> at which copying begins.</param>
			public virtual void CopyTo(GISRecord[] array, int start)
			{
				// Room is measured from start: with Count 5, a 6-element array and start 2, only 4
				// slots remain, so this throws.
				if (m_count > array.GetUpperBound(0) + 1 - start)
					throw new System.ArgumentException("Destination array was not long enough.");

				Array.Copy(m_array, 0, array, start, m_count);
			}

			/// <summary>
			/// Gets a value indicating whether access to the collection is synchronized  (thread-safe).
			/// </summary>
			/// <returns>true if access to the ICollection is synchronized (thread-safe); otherwise, false.</returns>
			public virtual bool IsSynchronized
			{
				// Always false for an array.
				get { return m_array.IsSynchronized; }
			}

			/// <summary>
			/// Gets an object that can be used to synchronize access to the collection.
			/// </summary>
			public virtual object SyncRoot
			{
				get { return m_array.SyncRoot; }
			}

			#endregion

			#region Operations (type-safe IList)
			//members of IList

			///<summary>		
			///Gets or sets the element at the specified index.
			///</summary>
			///<param name='index'>The zero-based index of the element to get or set.</param>
			///<value>The element at the specified index.</value>
			public virtual GISRecord this[int index]
			{
				get 
				{
					// Valid indexes are 0 to Count-1, not up to Capacity.
					ValidateIndex(index); // throws
					return m_array[index]; 
				}
				set 
				{
					ValidateIndex(index); // throws
					// Replacing an item also invalidates running enumerators.
					++m_version;
					m_array[index] = value; 
				}
			}
		
			/// <summary>
			/// Adds a <see cref="Welririx.GIS.GISRecord"/> to the end of the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <param name="item">The <see cref="Welririx.GIS.GISRecord"/> to be added to the end of the <see cref="Welririx.GIS.GISRecordCollection"/>.</param>
			/// <returns>The index at which the value has been added.</returns>
			public virtual int Add(GISRecord item)
			{
				// Grows only when full, doubling the capacity: 16, 32, 64.
				if (m_count == m_array.Length)
					EnsureCapacity(m_count + 1);

				m_array[m_count] = item;
				m_version++;

				// Returns the index of the new item, then advances the count.
				return m_count++;
			}

			/// <summary>
			/// Removes all elements from the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			public virtual void Clear()
			{
				++m_version;
				
				// Allocates a fresh array rather than clearing the old one, so capacity returns to
				// DEFAULT_CAPACITY and the old array is dropped.
				m_array = new GISRecord[DEFAULT_CAPACITY];

				m_count = 0;				
			}
			
			/// <summary>
			/// Creates a shallow copy of the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <returns>A new <see cref="Welririx.GIS.GISRecordCollection"/> with a shallow copy of the collection data.</returns>
			public virtual object Clone()
			{
				// Shallow: the new collection shares the records. Its capacity equals Count, so
				// cloning an empty collection gives a zero-length array that the first Add grows
				// to 16.
				GISRecordCollection newColl = new GISRecordCollection(Count);
				CopyTo(newColl.m_array);
				newColl.m_count = Count;
				newColl.m_version = m_version;
             				
				return newColl;
			}
			
			/// <summary>
			/// Determines whether a given <see cref="Welririx.GIS.GISRecord"/> is in the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <param name="item">The <see cref="Welririx.GIS.GISRecord"/> to check for.</param>
			/// <returns><c>true</c> if <c>item</c> is found in the <see cref="Welririx.GIS.GISRecordCollection"/>; otherwise, <c>false</c>.</returns>
			public virtual bool Contains(GISRecord item)
			{
				for (int i=0; i != m_count; ++i)
					if (object.Equals(m_array[i], item))
						return true;
				return false;
			}
			
			/// <summary>
			/// Returns the zero-based index of the first occurrence of a <see cref="Welririx.GIS.GISRecord"/> in the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <param name="item">The <see cref="Welririx.GIS.GISRecord"/> to locate in the <see cref="Welririx.GIS.GISRecordCollection"/>.</param>
			/// <returns>The zero-based index of the first occurrence of <c>item</c> in the entire <see cref="Welririx.GIS.GISRecordCollection"/>, if found; otherwise, -1.</returns>
			public virtual int IndexOf(GISRecord item)
			{
				for (int i=0; i != m_count; ++i)
					// Use Object.Equals, NOT Item.Equals!
					if (object.Equals(m_array[i], item))
						return i;
				return -1;
			}
			
			/// <summary>
			/// Inserts an element into the <see cref="Welririx.GIS.GISRecordCollection"/> at the specified index.
			/// </summary>
			/// <param name="index">The zero-based index at which <c>item</c> should be inserted.</param>
			/// <param name="item">The <see cref="Welririx.GIS.GISRecord"/> to insert.</param> 
			/// <exception cref="System.ArgumentOutOfRangeException"><c>index</c> is less than zero
			///		<para>-or-</para>
			///		<para><c>index</c> is greater than <see cref="Welririx.GIS.GISRecordCollection.Count"/>.</para></exception>
			public virtual void Insert(int index, GISRecord item)
			{
				// index may equal Count, which appends.
				ValidateIndex(index, true); // throws

				if (m_count == m_array.Length)
					this.EnsureCapacity(m_count + 1);
				if (index < m_count)
				{
					// Shifts the tail right by one: inserting at 1 into [A,B,C] moves B and C to
					// slots 2 and 3.
					Array.Copy(m_array, index, m_array, index + 1, m_count - index);
				}

				m_array[index] = item;
				m_count++;
				m_version++;
			}
		
			/// <summary>
			/// Removes the first occurrence of a specific <see cref="Welririx.GIS.GISRecord"/> from the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <param name="item">The <see cref="Welririx.GIS.GISRecord"/> to remove from the <see cref="Welririx.GIS.GISRecordCollection"/>.</param>
			/// <exception cref="System.ArgumentException">The specified <see cref="Welririx.GIS.GISRecord"/> was not found in the <see cref="Welririx.GIS.GISRecordCollection"/>.</exception>
			public virtual void Remove(GISRecord item)
			{
				int i = this.IndexOf(item);
				if (i < 0)
					throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");

				++m_version;
				this.RemoveAt(i);
			}

			/// <summary>
			/// Removes the element at the specified index of the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <param name="index">The zero-based index of the element to remove.</param>
			/// <exception cref="System.ArgumentOutOfRangeException"><c>index</c> is less than zero
			///		<para>-or-</para>
			///		<para><c>index</c> is equal to or greater than <see cref="Welririx.GIS.GISRecordCollection.Count"/>.</para></exception>
			public virtual void RemoveAt(int index)
			{
				ValidateIndex(index); // throws
				 
				m_count--;

				if (index < m_count)
				{
					// Shifts the tail left over the removed slot. The copy below then nulls the
					// old last slot, so the array holds no stale reference past Count.
					Array.Copy(m_array, index + 1, m_array, index, m_count - index);						
				}

				// We can't set the deleted entry equal to null, because it might be a value type.
				// Instead, we'll create an empty single-element array of the right type and copy it
				// over the entry we want to erase.
				GISRecord[] temp = new GISRecord[1];
				Array.Copy(temp, 0, m_array, m_count, 1);
				m_version++;
			}

			/// <summary>
			/// Gets a value indicating whether the <see cref="Welririx.GIS.GISRecordCollection"/> has a fixed size.
			/// </summary>
			/// <value><c>true</c> if the <see cref="Welririx.GIS.GISRecordCollection"/> has a fixed size; otherwise, <c>false</c>.</value>
			public virtual bool IsFixedSize
			{
				get { return false; }
			}

			/// <summary>
			/// Gets a value indicating whether the <see cref="Welririx.GIS.GISRecordCollection"/> is read-only.
			/// </summary>
			/// <value><c>true</c> if the <see cref="Welririx.GIS.GISRecordCollection"/> is read-only; otherwise, <c>false</c>.</value>
			public virtual bool IsReadOnly
			{
				get { return false; }
			}
			#endregion // IList

			#region IGISRecordCollectionEnumerable
			/// <summary>
			/// Returns an enumerator that can iterate through the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
			/// <returns>An <see cref="Welririx.GIS.GISRecordCollection.IGISRecordCollectionEnumerator"/> for the entire <see cref="Welririx.GIS.GISRecordCollection"/>.</returns>
			public virtual IGISRecordCollectionEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}

			#region type-safe enumerator
			/// <summary>
			/// Type-safe enumerator.
			/// </summary>
			/// <remarks>
			/// The C# <c>foreach</c> statement is not directly compatible with the type-safe enumerators. To use
			/// type-safe enumerators with <c>foreach</c>, you must cast the <c>foreach</c> variable either to the proper
			/// return type of the <c>Current</c> property of the enumerator or to its supported interface type.
			/// </remarks>
			public interface IGISRecordCollectionEnumerator
			{

				/// <summary>
				/// Gets the current element in the collection.
				/// </summary>
				GISRecord Current { get; }
				
				/// <summary>
				/// Advances the enumerator to the next element in the collection.
				/// </summary>
				/// <returns><c>true</c> if the enumerator was successfully advanced to the next element; <c>false</c> if the enumerator has passed the end of the collection.</returns>
				/// <exception cref="System.InvalidOperationException">The collection was modified after the enumerator was created.</exception>
				bool MoveNext();

				/// <summary>
				/// Sets the enumerator to its initial position, before the first element in the collection.
				/// </summary>
				void Reset();
			}

			private class Enumerator : System.Collections.IEnumerator, IGISRecordCollectionEnumerator
			{
                private readonly GISRecordCollection m_collection;
                private int m_index;
                private readonly int m_version;

                internal Enumerator(GISRecordCollection tc)
                {
                    m_collection = tc;
                    m_index = -1;
                    // Snapshot of the version; any later change makes MoveNext throw.
                    m_version = tc.m_version;
                }

                #region IGISRecordCollectionEnumerator Members


                public GISRecord Current
                {
                    // Goes through the indexer, so reading Current before MoveNext or past the end
                    // throws ArgumentOutOfRangeException.
                    get { return m_collection[m_index]; }
                }

                #endregion

                #region IEnumerator Members

                object System.Collections.IEnumerator.Current
                {
                    get { return this.Current; }
                }

                public bool MoveNext()
                {
                    // Only MoveNext checks the version; Current and Reset do not.
                    if (m_version != m_collection.m_version)
                        throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");

                    ++m_index;
                    return m_index < m_collection.Count;
                }

                public void Reset()
                {
                    // Reset does not refresh the version snapshot, so after a change the
                    // enumerator stays unusable.
                    m_index = -1;
                }

                #endregion
            }
			#endregion

			#endregion

			#region "Operations (auxiliary)"
			/// <summary>
			/// Gets or sets the number of elements the <see cref="Welririx.GIS.GISRecordCollection"/> can contain.
			/// </summary>
			/// <value>The current number of elements that the <see cref="Welririx.GIS.GISRecordCollection"/> can contain, also referred to as capacity.</value>
			/// <remarks>
			///	<para>Capacity is the number of elements that the <see cref="Welririx.GIS.GISRecordCollection"/> can theoretically hold. <see cref="Welririx.GIS.GISRecordCollection"/> automatically reallocates
			/// its internal memory allocation (doubling the capacity) when <see cref="Welririx.GIS.GISRecordCollection"/>.<see cref="Welririx.GIS.GISRecordCollection.Count"/> would exceed the value of Capacity.</para>
			/// </remarks>
			public virtual int Capacity
			{
				get { return m_array.Length; }
				set 
				{ 
					// Capacity never drops below Count. A value of 0 yields DEFAULT_CAPACITY, so
					// TrimToSize on an empty collection leaves 16 slots.
					if (value < m_count)
						value = m_count;

					if (value != m_array.Length)
					{
						if (value > 0)
						{
							GISRecord[] temp = new GISRecord[value];
							// Copies only the used slots.
							Array.Copy(m_array, temp, m_count);
							m_array = temp;
						}
						else
						{
							m_array = new GISRecord[DEFAULT_CAPACITY];
						}
					}
				}
			}

			/// <summary>
			/// Adds the elements of another <see cref="Welririx.GIS.GISRecordCollection"/> to the end of the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
		 	/// <param name="x">The <see cref="Welririx.GIS.GISRecordCollection"/> whose elements should be added to the end of the <see cref="Welririx.GIS.GISRecordCollection"/>.</param>
			/// <returns>The new <see cref="Welririx.GIS.GISRecordCollection"/>.<see cref="Welririx.GIS.GISRecordCollection.Count"/>.</returns>
			public virtual int AddRange(GISRecordCollection x)
			{
				// EnsureCapacity takes the larger of double and the needed size: 10 items in 16
				// slots plus 20 more need 30 and get 32.
				if (m_count + x.Count >= m_array.Length)
					EnsureCapacity(m_count + x.Count);

				x.CopyTo(m_array, m_count);
				m_count += x.Count;		
				m_version++;
			
				return m_count;
			}

			/// <summary>
			/// Adds the elements of a <see cref="Welririx.GIS.GISRecord"/> array to the end of the <see cref="Welririx.GIS.GISRecordCollection"/>.
			/// </summary>
		 	/// <param name="x">The <see cref="Welririx.GIS.GISRecord"/> array whose elements should be added to the end of the <see cref="Welririx.GIS.GISRecordCollection"/>.</param>
			/// <returns>The new <see cref="Welririx.GIS.GISRecordCollection"/>.<see cref="Welririx.GIS.GISRecordCollection.Count"/>.</returns>
			public virtual int AddRange(GISRecord[] x)
			{
				if (m_count + x.Length >= m_array.Length)
					EnsureCapacity(m_count + x.Length);

				Array.Copy(x, 0, m_array, m_count, x.Length);
				m_count += x.Length;
				m_version++;
			
				return m_count;
			}

			/// <summary>
			/// Sets the capacity to the actual number of elements.
			/// </summary>
			public virtual void TrimToSize()
			{
				this.Capacity = m_count;
			}
			#endregion // (auxiliary)

			#region "Internal: ValidateIndex, EnsureCapacity"
			/// <summary>
			/// Not serialized, so a deserialized collection starts at version 0.
			/// </summary>
			[NonSerialized]
			private int m_version;
			/// <summary>
			/// Never null for a plain collection; null only inside the wrappers.
			/// </summary>
			GISRecord[] m_array;
			private void ValidateIndex(int i)
			{
				ValidateIndex(i, false);
			}

			private void ValidateIndex(int i, bool allowEqualEnd)
			{
				// With Count 3, reads and removals accept 0 to 2, and Insert accepts 0 to 3.
				int max = (allowEqualEnd) ? (m_count) : (m_count-1);
				if (i < 0 || i > max)
					throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", (object)i, "Specified argument was out of the range of valid values.");
			}

			private void EnsureCapacity(int min)
			{
				// An empty array jumps to DEFAULT_CAPACITY, since doubling 0 stays 0.
				int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
				if (newCapacity < min)
					newCapacity = min;
				this.Capacity = newCapacity;
			}
			#endregion

			#region "Implementation (ICollection, IList, IEnumerable)"
			void System.Collections.ICollection.CopyTo(Array array, int start)
			{
				// Throws InvalidCastException unless the array is a GISRecord[].
				this.CopyTo((GISRecord[])array, start);
			}

			object System.Collections.IList.this[int i]
			{
				get { return this[i]; }
				// Non-GISRecord values throw InvalidCastException; null passes.
				set { this[i] = (GISRecord)value; }
			}

			int System.Collections.IList.Add(object x)
			{
				return this.Add((GISRecord)x);
			}

			bool System.Collections.IList.Contains(object x)
			{
				return this.Contains((GISRecord)x);
			}

			int System.Collections.IList.IndexOf(object x)
			{
				return this.IndexOf((GISRecord)x);
			}

			void System.Collections.IList.Insert(int pos, object x)
			{
				this.Insert(pos, (GISRecord)x);
			}

			void System.Collections.IList.Remove(object x)
			{
				this.Remove((GISRecord)x);
			}

			void System.Collections.IList.RemoveAt(int pos)
			{
				this.RemoveAt(pos);
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				// Enumerator implements IEnumerator, and the wrappers return the wrapped list's
				// enumerator, so this cast holds.
				return (System.Collections.IEnumerator)this.GetEnumerator();
			}
			#endregion

			#region "private Wrapper class for Synchronized"
			[Serializable]
			private class SyncGISRecordCollection : GISRecordCollection, System.Runtime.Serialization.IDeserializationCallback
			{	
				GISRecordCollection collection;
				/// <summary>
				/// Waits without limit, so a caller blocks until the lock is free.
				/// </summary>
				private const int timeout = System.Threading.Timeout.Infinite;
				/// <summary>
				/// The lock is not serialized; OnDeserialization creates a new one.
				/// </summary>
				[NonSerialized] System.Threading.ReaderWriterLock rwLock;

				internal SyncGISRecordCollection(GISRecordCollection list) : base(GISRecordCollection.Tag.Default) 
				{ 
					this.rwLock = new System.Threading.ReaderWriterLock();
					this.collection = list;
				}

				void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
				{
					this.rwLock = new System.Threading.ReaderWriterLock();
				}
			
				public override void CopyTo(GISRecord[] array)
				{
					rwLock.AcquireReaderLock(timeout);
					try
					{
						this.collection.CopyTo(array);				
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}			
				}
				public override void CopyTo(GISRecord[] array, int start)
				{
					rwLock.AcquireReaderLock(timeout);
					try
					{
						this.collection.CopyTo(array, start);				
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}			
				}
				public override int Count
				{
					get	
					{
						int res = 0;
						// Even Count takes the reader lock, so it never runs during a write.
						rwLock.AcquireReaderLock(timeout);
						try
						{
							res = this.collection.Count;
						}
						finally
						{
							rwLock.ReleaseReaderLock();
						}			
						return res;						
					}
				}

				public override bool IsSynchronized
				{
					get	{ return true; }
				}
			
				public override object SyncRoot
				{
					// This is the wrapped list's SyncRoot, not the reader/writer lock, so locking
					// on it does not exclude this wrapper's methods.
					get { return this.collection.SyncRoot; }
				}
			
				public override GISRecord this[int i]
				{
					get 
					{
						rwLock.AcquireReaderLock(timeout);
						try
						{		
							return this.collection[i];
						}
						finally
						{
							rwLock.ReleaseReaderLock();
						}			
					}
					set 
					{
						// Writes take the exclusive lock, waiting for all readers to leave.
						rwLock.AcquireWriterLock(timeout);
						try
						{
							this.collection[i] = value;
						}
						finally
						{
							rwLock.ReleaseWriterLock();
						}			
					}
				}
			
				public override int Add(GISRecord x)
				{
					int i = 0;
					rwLock.AcquireWriterLock(timeout);
					try
					{
						i = this.collection.Add(x);
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}			
					return i;
				}
			
				public override void Clear()
				{
					rwLock.AcquireWriterLock(timeout);
					try
					{
						this.collection.Clear();
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}		
				}
			
				public override bool Contains(GISRecord x)
				{
					bool b = false;
					rwLock.AcquireReaderLock(timeout);
					try
					{
						b = this.collection.Contains(x);
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
					return b;
				}
			
				public override int IndexOf(GISRecord x)
				{
					int i = 0;
					rwLock.AcquireReaderLock(timeout);
					try
					{
						i = this.collection.IndexOf(x);
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
					return i;
				}
			
				public override void Insert(int pos, GISRecord x)
				{
					rwLock.AcquireWriterLock(timeout);
					try
					{
						this.collection.Insert(pos, x);
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}		
				}
			
				public override void Remove(GISRecord x)
				{
					rwLock.AcquireWriterLock(timeout);
					try
					{
						this.collection.Remove(x);
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}		
				}
			
				public override void RemoveAt(int pos)
				{
					rwLock.AcquireWriterLock(timeout);
					try
					{			
						this.collection.RemoveAt(pos);
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}		
				}
			
				public override bool IsFixedSize
				{
					get	{ return this.collection.IsFixedSize; }
				}
				public override bool IsReadOnly
				{
					get { return this.collection.IsReadOnly; }
				}

				public override IGISRecordCollectionEnumerator GetEnumerator()
				{
					IGISRecordCollectionEnumerator i = null;
					rwLock.AcquireReaderLock(timeout);
					try
					{
						// The lock covers only creating the enumerator. Iteration runs unlocked
						// and relies on the wrapped list's version check.
						i = this.collection.GetEnumerator();
					}
					finally
					{
						rwLock.ReleaseReaderLock();
					}
					return i;
				}
			
				public override int Capacity
				{
					get 
					{
						int i = 0;
						rwLock.AcquireReaderLock(timeout);
						try
						{
							i = this.collection.Capacity;
						}
						finally
						{
							rwLock.ReleaseReaderLock();
						}			
						return i;						
					}
					set 
					{	
						rwLock.AcquireWriterLock(timeout);
						try
						{
							this.collection.Capacity = value;
						}
						finally
						{
							rwLock.ReleaseWriterLock();
						}			
					}
				}
			
				public override int AddRange(GISRecordCollection x)
				{
					int i = 0;
					rwLock.AcquireWriterLock(timeout);
					try
					{
						i = this.collection.AddRange(x);
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}			
					return i;
				}
				public override int AddRange(GISRecord[] x)
				{
					int i = 0;
					rwLock.AcquireWriterLock(timeout);
					try
					{
						i = this.collection.AddRange(x);
					}
					finally
					{
						rwLock.ReleaseWriterLock();
					}			
					return i;
				}
			}

			#endregion	

			#region "private Wrapper class for ReadOnly"
			/// <summary>
			/// Reads pass through to the live list; every write member throws
			/// NotSupportedException.
			/// </summary>
			private class ReadOnlyGISRecordCollection : GISRecordCollection
			{
				// Accepts a GISRecordCollection and makes all the 
				// write operations fail by throwing exceptions.		
				GISRecordCollection m_collection;

				internal ReadOnlyGISRecordCollection(GISRecordCollection list) : base(GISRecordCollection.Tag.Default) 
				{ 
					m_collection = list;
				}

				public override void CopyTo(GISRecord[] array)
				{
					m_collection.CopyTo(array);
				}
				public override void CopyTo(GISRecord[] array, int start)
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
			
				public override GISRecord this[int i]
				{
					get 
					{ 
						return m_collection[i]; 
					}
					set 
					{ 
						throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
					}
				}
			
				public override int Add(GISRecord x)
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			
				public override void Clear()
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			
				public override bool Contains(GISRecord x)
				{
					return m_collection.Contains(x);
				}
			
				public override int IndexOf(GISRecord x)
				{
					return m_collection.IndexOf(x);
				}
			
				public override void Insert(int pos, GISRecord x)
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			
				public override void Remove(GISRecord x)
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			
				public override void RemoveAt(int pos)
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			
				public override bool IsFixedSize
				{
					// Reported as fixed size because Add and Remove throw.
					get	{ return true; }
				}

				public override bool IsReadOnly
				{
					get { return true; }
				}

				public override IGISRecordCollectionEnumerator GetEnumerator()
				{
					// The wrapped list's own enumerator, so changes made through that list are
					// still detected.
					return m_collection.GetEnumerator();
				}

				public override int Capacity
				{
					get { return m_collection.Capacity; }
					set { throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified."); }
				}
			
				public override int AddRange(GISRecordCollection x)
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
				public override int AddRange(GISRecord[] x)
				{
					throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
				}
			}

			#endregion
		}
	}
