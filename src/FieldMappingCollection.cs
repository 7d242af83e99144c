using System;
using System.Runtime.Serialization;
using System.Threading;

namespace Welririx.GIS
{
#region Indexer code
/// <summary>
/// Summary description for FieldMappingCollection.
/// </summary>
[Serializable()]
public class FieldMappingCollection : System.Collections.IList, ICloneable
{
    /// <summary>
    /// Default intial capacity.
    /// </summary>
    private const int DEFAULT_CAPACITY = 16;   

    /// <summary>
    /// Storage for FieldMapping objects.
    /// </summary>
    private FieldMapping[] m_array;        
    
    /// <summary>
    /// Number of elements in the collection.
    /// </summary>
    private int m_count = 0;      
    
    /// <summary>
    /// Version number, used to track changes.
    /// </summary>
    [NonSerialized] private int m_version = 0; 


    /// <summary>
    /// Return a FieldMapping[] of the FieldMappingCollection.
    /// </summary>
    public FieldMapping[] ToArray()
    {
        // Sized to Count, not to capacity, so the result has no trailing null slots.
        FieldMapping[] array = new FieldMapping[this.Count];
        this.CopyTo(array);
        return array;
    }

    /// <summary>
    /// Return a thread-locked collection.
    /// </summary>
    /// <param name="list">The collection to wrap.</param>
    public static FieldMappingCollection Synchronized(FieldMappingCollection list)
    {
        if (list == null)
        {
            throw new ArgumentNullException("list");
        }
        // The wrapper holds a reference to list, not a copy. Changes made directly through list do
        // not take the wrapper's lock.
        return new SyncFieldMappingCollection(list);
    }

    /// <summary>
    /// Return a read-only collection.
    /// </summary>
    /// <param name="list">The collection to wrap.</param>
    public static FieldMappingCollection ReadOnly(FieldMappingCollection list)
    {
        if (list == null)
        {
            throw new ArgumentNullException("list");
        }
        // The wrapper holds a reference to list, so later changes made through list are visible
        // through this view.
        return new ReadOnlyFieldMappingCollection(list);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public FieldMappingCollection()
    {
        this.m_array = new FieldMapping[DEFAULT_CAPACITY];
    }
    
    /// <summary>
    /// Initialize with intial capacity.
    /// </summary>
    /// <param name="capacity">Initial capacity.</param>
    public FieldMappingCollection(int capacity)
    {
        // A capacity of 0 is accepted and the first Add grows it to DEFAULT_CAPACITY. A negative
        // capacity throws from the array creation.
        this.m_array = new FieldMapping[capacity];
    }
    
    /// <summary>
    ///  Sets capacity to initial collection size.
    /// </summary>
    /// <param name="c">FieldMappingCollection to load.</param>
    public FieldMappingCollection(FieldMappingCollection c)
    {
        // An empty source gives a zero-length array here, and AddRange then grows it to
        // DEFAULT_CAPACITY.
        this.m_array = new FieldMapping[c.Count];
        this.AddRange(c);
    }

    /// <summary>
    /// Sets capacity to initial array size.
    /// </summary>
    /// <param name="a">FieldMapping array to load.</param>
    public FieldMappingCollection(FieldMapping[] a)
    {
        this.m_array = new FieldMapping[a.Length];
        this.AddRange(a);
    }

    /// <summary>
    /// Exists only to select the protected constructor below, keeping it apart from the public
    /// overloads.
    /// </summary>
    protected enum Tag { Default }

    /// <summary>
    /// Allow subclasses to avoid our default constructors
    /// </summary>
    /// <param name="t"></param>
    protected FieldMappingCollection( Tag t ) 
    { 
        // Leaves m_array null so wrapper subclasses hold no storage of their own. Any member that
        // reads m_array directly, such as IsSynchronized, SyncRoot or Capacity, must be overridden
        // in such a subclass.
        this.m_array = null; 
    }
    
    /// <summary>
    /// Get number of elements in the collection.
    /// </summary>
    public /* override: IList */ virtual int Count
    {
        get { return this.m_count; }
    }
    
    /// <summary>
    /// Copy collection contents to array.
    /// </summary>
    /// <param name="array">The array into which to copy the collection.</param>
    public /* override: IList */ virtual void CopyTo(FieldMapping[] array)
    {
        this.CopyTo(array, 0);
    }

    /// <summary>
    /// Copy collection contents to array.
    /// </summary>
    /// <param name="array">The array into which to copy the collection.</param>
    /// <param name="start">A 0-based index into the array at which to begin copying.</param>
    public /* override: IList */ virtual void CopyTo(FieldMapping[] array, int start)
    {
        // Compares Count with the room left from start. A 10-element array with start 4 has room
        // for 6, so copying 7 elements throws.
        if (this.m_count > array.GetUpperBound(0) + 1 - start)
        {
            throw new System.ArgumentException("Destination array was not long enough.");
        }
        Array.Copy(this.m_array, 0, array, start, this.m_count);
    }

    /// <summary>
    /// Check if collection is synchronized (thread-safe).
    /// </summary>
    public /* override: IList */ virtual bool IsSynchronized
    {
        // Reflects the backing array, and a plain array reports false. The synchronized wrapper
        // overrides this to return true.
        get { return this.m_array.IsSynchronized; }
    }

    /// <summary>
    /// Get the collection's synchronization root object.
    /// </summary>
    public /* override: IList */ virtual object SyncRoot
    {
        get { return this.m_array.SyncRoot; }
    }

    /// <summary>
    /// Gets or sets the value at a given index.
    /// </summary>
    public /* override: IList */ virtual FieldMapping this[int index]
    {
        get
        {
            this.ValidateIndex(index);
            return this.m_array[index];
        }
        set
        {
            this.ValidateIndex(index); 
            // Replacing an element counts as a change and invalidates live enumerators.
            ++this.m_version; 
            this.m_array[index] = value; 
        }
    }

    /// <summary>
    /// Adds an object to the end of the FieldMappingCollection.
    /// </summary>
    /// <param name="item">The FieldMappingto be added to the end of the FieldMappingCollection.</param>
    /// <returns>The index of the added object.</returns>
    public /* override: IList */ virtual int Add(FieldMapping item)
    {
        // Grows only when full. With 16 slots and 16 elements, EnsureCapacity(17) doubles the
        // array to 32.
        if (this.m_count == this.m_array.Length)
        {
            this.EnsureCapacity(this.m_count + 1);
        }
        
        this.m_array[this.m_count] = item;
        this.m_version++;
        
        // Returns the new element's index, which is the count before the increment.
        return this.m_count++;
    }

    /// <summary>
    /// Removes all objects from the FieldMappingCollection.
    /// </summary>
    public /* override: IList */ virtual void Clear()
    {
        ++this.m_version;
        // Replaces the storage rather than clearing it, so capacity returns to DEFAULT_CAPACITY
        // whatever it was before.
        this.m_array = new FieldMapping[DEFAULT_CAPACITY];

        this.m_count = 0;
    }

    /// <summary>
    /// Creates a shallow copy of the FieldMappingCollection.
    /// </summary>
    public /* override: IList */ virtual object Clone()
    {
        // Shallow: the clone gets its own array but shares the FieldMapping instances. The version
        // number is carried over as well.
        FieldMappingCollection clonedCollection = new FieldMappingCollection(this.Count);
        this.CopyTo(clonedCollection.m_array);
        clonedCollection.m_count = this.Count;
        clonedCollection.m_version = this.m_version;

        return clonedCollection;
    }

    /// <summary>
    /// Determines whether a given FieldMapping is in the FieldMappingCollection.
    /// </summary>
    /// <param name="item">The FieldMapping to check for.</param>
    /// <returns>true if the FieldMapping is found in the FieldMappingCollection; otherwise, false.</returns>
    public /* override: IList */ virtual bool Contains(FieldMapping item)
    {
        for (int i = 0; i != this.m_count; ++i)
        {
            // FieldMapping does not override Equals, so matching is by reference. A null item
            // matches the first null entry.
            if (object.Equals(this.m_array[i], item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the zero-based index of the first occurrence of a FieldMapping
    /// in the FieldMappingCollection.
    /// </summary>
    /// <param name="item">The FieldMapping to locate in the FieldMappingCollection.</param>
    /// <returns>
    /// The zero-based index of the first occurrence of item in the entire FieldMappingCollection, if found; otherwise, -1.
    /// </returns>
    public /* override: IList */ virtual int IndexOf(FieldMapping item)
    {
        for (int i = 0; i != this.m_count; ++i)
        {
            if (object.Equals(this.m_array[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Inserts an object into the FieldMappingCollection at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which FieldMapping should be inserted.</param>
    /// <param name="item">The FieldMapping to insert.</param>
    public /* override: IList */ virtual void Insert(int index, FieldMapping item)
    {
        // Passing true allows index == Count, which appends.
        this.ValidateIndex(index, true); // allow adding after the end 
        
        // Growing first guarantees that the shift below has a free slot at the end.
        if (this.m_count == this.m_array.Length)
        {
            this.EnsureCapacity(this.m_count + 1);
        }
        
        if (index < this.m_count)
        {
            // Array.Copy handles the overlapping source and destination, so the tail moves one
            // place right without being overwritten.
            Array.Copy(this.m_array, index, this.m_array, index + 1, this.m_count - index);
        }
        
        this.m_array[index] = item;
        this.m_count++;
        this.m_version++;
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the FieldMappingCollection.
    /// </summary>
    /// <param name="item">The FieldMapping to remove from the FieldMappingCollection.</param>
    public /* override: IList */ virtual void Remove(FieldMapping item)
    {
        int index = this.IndexOf(item);
        // An absent item throws ArgumentException instead of being ignored.
        if (index < 0)
        {
            throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
        }

        ++this.m_version; 
        this.RemoveAt(index);
    }

    /// <summary>
    /// Removes the element at the specified index of the FieldMappingCollection.
    /// </summary>
    /// <param name="index">The zero-based index of the element to remove.</param>
    public /* override: IList */ virtual void RemoveAt(int index)
    {
        this.ValidateIndex(index); // throws
        
        // Decrementing first makes m_count both the length of the tail to shift and the index of
        // the last slot, which is cleared below.
        this.m_count--;

        if (index < this.m_count)
        {
            Array.Copy(this.m_array, index + 1, this.m_array, index, this.m_count - index);
        }

        // We can't set the deleted entry equal to null, because it might be a value type.
        // Instead, we'll create an empty single-element array of the right type and copy it 
        // over the entry we want to erase.
        FieldMapping[] temp = new FieldMapping[1];
        Array.Copy(temp, 0, this.m_array, this.m_count, 1);
        this.m_version++;
    }

    /// <summary>
    /// Gets a value indicating whether the FieldMappingCollection has a fixed size.
    /// </summary>
    public /* override: IList */ virtual bool IsFixedSize
    {
        get { return false; }
    }

    /// <summary>
    /// Gets a value indicating whether the IList is read-only.
    /// </summary>
    public /* override: IList */ virtual bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Returns an enumerator that can iterate through the FieldMappingCollection.
    /// </summary>
    public /* override: IList */ virtual IFieldMappingCollectionEnumerator GetEnumerator()
    {
        return new Enumerator(this);
    }
            
#region TypedEnumerator

    /// <summary>
    /// Type-specific enumeration class, used by FieldMappingCollection.GetEnumerator.
    /// </summary>
    private class Enumerator : System.Collections.IEnumerator, IFieldMappingCollectionEnumerator
    {
        private readonly FieldMappingCollection m_collection;
        private int m_index;
        private readonly int m_version;
        
        internal Enumerator(FieldMappingCollection tc)
        {
            this.m_collection = tc;
            this.m_index = -1;
            this.m_version = tc.m_version;
        }
        
        public FieldMapping Current
        { 
            // Goes through the validating indexer, so reading Current before the first MoveNext or
            // after the last one throws ArgumentOutOfRangeException.
            get { return this.m_collection[this.m_index]; }
        }

        // IEnumerator
        public bool MoveNext()
        {
            // The version snapshot is checked only here. Any Add, Insert, Remove, Clear or indexer
            // set after the enumerator was made throws on the next MoveNext, and Reset does not
            // refresh the snapshot.
            if (this.m_version != this.m_collection.m_version)
            {
                throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");
            }

            ++this.m_index;
            return this.m_index < this.m_collection.Count;
        }
        
        // IEnumerator
        public void Reset()
        {
            this.m_index = -1;
        }

        // IEnumerator
        object System.Collections.IEnumerator.Current
        {
            get { return this.Current; }
        }
    }

#endregion

    /// <summary>
    /// Gets or sets the number of elements that the collection can contain.
    /// </summary>
    public /* override: IList */ virtual int Capacity
    {
        get { return this.m_array.Length; }

        set
        {
            // Capacity never drops below Count, so no elements are lost. Asking for 5 while
            // holding 8 elements gives 8.
            if (value < this.m_count)
            {
                value = this.m_count;
            }
            
            if (value != this.m_array.Length)
            {
                // A value of zero or less only gets here when the collection is empty, and the
                // array then resets to DEFAULT_CAPACITY rather than to zero length. TrimToSize on
                // an empty collection therefore leaves a capacity of 16.
                if (value > 0)
                {
                    FieldMapping[] temp = new FieldMapping[value];
                    Array.Copy(this.m_array, temp, this.m_count);
                    this.m_array = temp;
                }
                else
                {
                    this.m_array = new FieldMapping[DEFAULT_CAPACITY];
                }
            }
        }
    }

    /// <summary>
    /// Add the elements of another collection to the current collection.
    /// </summary>
    /// <param name="x">The collection whose elements should be added to the end of the current collection.</param> 
    /// <returns>The new count.</returns>
    public /* override: IList */ virtual int AddRange(FieldMappingCollection x)
    {
        // Also grows when the result would exactly fill the array. With length 16, count 10 and 6
        // new items, 16 >= 16, so the array becomes 32.
        if (this.m_count + x.Count >= this.m_array.Length)
        {
            this.EnsureCapacity(this.m_count + x.Count);
        }
        
        x.CopyTo(this.m_array, this.m_count);
        this.m_count += x.Count;
        this.m_version++;

        return this.m_count;
    }

    /// <summary>
    /// Add the elements of a FieldMapping array to the current collection.
    /// </summary>
    /// <param name="x">The array whose elements should be added to the end of the collection.</param>
    /// <returns>The new count.</returns>
    public /* override: IList */ virtual int AddRange(FieldMapping[] x)
    {
        // Same growth rule as the collection overload, including growth on an exact fit.
        if (this.m_count + x.Length >= this.m_array.Length)
        {
            this.EnsureCapacity(this.m_count + x.Length);
        }

        // An empty array copies nothing but still bumps the version, which invalidates live
        // enumerators.
        Array.Copy(x, 0, this.m_array, this.m_count, x.Length);
        this.m_count += x.Length;
        this.m_version++;

        return this.m_count;
    }

    /// <summary>
    /// Sets the capacity to the actual number of elements.
    /// </summary>
    public /* override: IList */ virtual void TrimToSize()
    {
        this.Capacity = this.m_count;
    }
    
    /// <summary>
    /// Verify that index is valid.
    /// </summary>
    /// <param name="i">The index to validate.</param>
    private void ValidateIndex(int i)
    {
        this.ValidateIndex(i, false);
    }

    /// <summary>
    /// Verify that index is valid and can be equal to size.
    /// </summary>
    /// <param name="i">The index to validate.</param>
    /// <param name="allowEqualEnd">true if the end index of the array is valid; otherwise, false.</param>
    private void ValidateIndex(int i, bool allowEqualEnd)
    {
        // With an empty collection and allowEqualEnd false, max is -1, so every index is rejected.
        int max = (allowEqualEnd) ? this.m_count : this.m_count - 1;
        if (i < 0 || i > max)
        {
            throw new System.ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", (object)i, "Specified argument was out of the range of valid values.");
        }
    }

    /// <summary>
    /// Increases the current capacity to at least the specified number of elements.
    /// </summary>
    /// <param name="min">The minimum new capacity.</param>
    private void EnsureCapacity(int min)
    {
        // Doubles the array, or jumps straight to min when doubling is not enough, and a
        // zero-length array grows to DEFAULT_CAPACITY. Length 16 with min 17 gives 32, and length
        // 4 with min 20 gives 20.
        int temp = (this.m_array.Length == 0) ? DEFAULT_CAPACITY : this.m_array.Length * 2;
        if (temp < min)
        {
            temp = min;
        }
        this.Capacity = temp;
    }

    void System.Collections.ICollection.CopyTo(Array array, int start)
    {
        // Throws InvalidCastException when array is not a FieldMapping[].
        this.CopyTo((FieldMapping[])array, start);
    }

    /// <summary>
    /// Gets or sets the value at a given index.
    /// </summary>
    object System.Collections.IList.this[int i]
    {
        get { return this[i]; }
        // A value of another type throws InvalidCastException, while null passes the cast and is
        // stored.
        set { this[i] = (FieldMapping)value; }
    }

    int System.Collections.IList.Add(object x)
    {
        return this.Add((FieldMapping)x);
    }
    bool System.Collections.IList.Contains(Object x)
    {
        return this.Contains((FieldMapping)x);
    }
    int System.Collections.IList.IndexOf(Object x)
    {
        return this.IndexOf((FieldMapping)x);
    }
    void System.Collections.IList.Insert(int pos, Object x)
    {
        this.Insert(pos, (FieldMapping)x);
    }
    void System.Collections.IList.Remove(Object x)
    {
        this.Remove((FieldMapping)x);
    }
    void System.Collections.IList.RemoveAt(int pos)
    {
        this.RemoveAt(pos);
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return (System.Collections.IEnumerator)this.GetEnumerator();
    }

    /// <summary>
    /// Type-specific enumeration interface.
    /// </summary>
    public interface IFieldMappingCollectionEnumerator
    {
        FieldMapping Current { get; }
        
        bool MoveNext();
        
        void Reset();
    }

    /// <summary>
    /// Subclass that synchronizes all accesses to the collection.
    /// </summary>
    [Serializable()]
    private class SyncFieldMappingCollection : FieldMappingCollection, IDeserializationCallback
    {
        private readonly FieldMappingCollection collection;
        /// <summary>
        /// The lock is not written with the object. OnDeserialization creates a new one, because
        /// otherwise every member would find a null lock after deserialization.
        /// </summary>
        [NonSerialized()] private ReaderWriterLock rwLock;
        /// <summary>
        /// Lock calls wait without limit and never time out.
        /// </summary>
        private const int timeout = Timeout.Infinite;

        /// <summary>
        /// Uses the Tag constructor so the wrapper allocates no array. All reads and writes go to
        /// the wrapped collection under rwLock.
        /// </summary>
        internal SyncFieldMappingCollection(FieldMappingCollection list) : base (Tag.Default)
        {
            this.rwLock = new ReaderWriterLock();
            this.collection = list;
        }

        /// <summary>
        /// Implementation of IDeserializationCallback interface
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            this.rwLock = new ReaderWriterLock();
        }

        public override void CopyTo(FieldMapping[] array)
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

        public override void CopyTo(FieldMapping[] array, int start)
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
                // Reads into a local inside the lock and returns only after the finally block has
                // released it.
                int count = 0;
                this.rwLock.AcquireReaderLock(timeout);
                try
                {
                    count = this.collection.Count;
                }
                finally
                {
                    this.rwLock.ReleaseReaderLock();
                }
                return count;
            }
        }
        
        public override bool IsSynchronized
        {
            get { return true; }
        }

        public override object SyncRoot
        {
            // Returns the wrapped collection's root, so code locking SyncRoot on either object
            // locks the same thing.
            get { return this.collection.SyncRoot; }
        }        

        public override FieldMapping this[int i]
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

        public override int Add(FieldMapping x)
        {
            int i = 0;
            this.rwLock.AcquireWriterLock(timeout);
            try
            {
                i = this.collection.Add(x);
            }
            finally
            {
                this.rwLock.ReleaseWriterLock();
            }
            return i;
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

        public override bool Contains(FieldMapping x)
        {
            bool contains = false;
            this.rwLock.AcquireReaderLock(timeout);
            try
            {
                contains = this.collection.Contains(x);
            }
            finally
            {
                this.rwLock.ReleaseReaderLock();
            }
            return contains;
        }

        public override int IndexOf(FieldMapping x)
        {
            int rc = 0;
            this.rwLock.AcquireReaderLock(timeout);
            try
            {
                rc = this.collection.IndexOf(x);
            }
            finally
            {
                this.rwLock.ReleaseReaderLock();
            }
            return rc;
        }

        public override void Insert(int pos, FieldMapping x)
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
        
        public override void Remove(FieldMapping x)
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

        public override IFieldMappingCollectionEnumerator GetEnumerator()
        {
            IFieldMappingCollectionEnumerator collectionEnumerator = null;
            this.rwLock.AcquireReaderLock(timeout);
            try
            {
                // The reader lock covers only creating the enumerator, and iteration runs outside
                // it. Concurrent writes show up as the version check in MoveNext throwing.
                collectionEnumerator = this.collection.GetEnumerator();
            }
            finally
            {
                this.rwLock.ReleaseReaderLock();
            }
            return collectionEnumerator;
        }
        
        public override int Capacity
        {
            get
            {
                int capacity = 0;
                this.rwLock.AcquireReaderLock(timeout);
                try
                {
                    capacity = this.collection.Capacity;
                }
                finally
                {
                    this.rwLock.ReleaseReaderLock();
                }
                return capacity;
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
        
        public override int AddRange(FieldMappingCollection x)
        {
            int count = 0;
            this.rwLock.AcquireWriterLock(timeout);
            try
            {
                count = this.collection.AddRange(x);
            }
            finally
            {
                this.rwLock.ReleaseWriterLock();
            }
            return count;
        }

        public override int AddRange(FieldMapping[] x)
        {
            int count = 0;
            this.rwLock.AcquireWriterLock(timeout);
            try
            {
                count = this.collection.AddRange(x);
            }
            finally
            {
                this.rwLock.ReleaseWriterLock();
            }
            return count;
        }
    }

     
    /// <summary>
    /// Subclass that is read-only.
    /// </summary>
    private class ReadOnlyFieldMappingCollection : FieldMappingCollection
    {
        private readonly FieldMappingCollection m_collection;

        internal ReadOnlyFieldMappingCollection(FieldMappingCollection list) : base (FieldMappingCollection.Tag.Default)
        {
            this.m_collection = list;
        }

        public override void CopyTo(FieldMapping[] array)
        {
            this.m_collection.CopyTo(array);
        }

        public override void CopyTo(FieldMapping[] array, int start)
        {
            this.m_collection.CopyTo(array, start);
        }
        
        public override int Count
        {
            get { return this.m_collection.Count; }
        }
        
        public override bool IsSynchronized
        {
            // Reports the wrapped collection's state, so a read-only view over a synchronized
            // collection still returns true.
            get { return this.m_collection.IsSynchronized; }
        }

        public override object SyncRoot
        {
            get { return this.m_collection.SyncRoot; }
        }        
        
        public override FieldMapping this[int i]
        {
            get { return this.m_collection[i]; }
            set { throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified."); }
        }

        public override int Add(FieldMapping x)
        {
            throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
        }

        public override void Clear()
        {
            throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
        }

        public override bool Contains(FieldMapping x)
        {
            return this.m_collection.Contains(x);
        }

        public override int IndexOf(FieldMapping x)
        {
            return this.m_collection.IndexOf(x);
        }

        public override void Insert(int pos, FieldMapping x)
        {
            throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
        }
        
        public override void Remove(FieldMapping x)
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
        
        public override IFieldMappingCollectionEnumerator GetEnumerator()
        {
            // The enumerator comes from the wrapped collection, so writes to that collection still
            // invalidate it.
            return this.m_collection.GetEnumerator();
        }
        
        public override int Capacity
        {
            get { return this.m_collection.Capacity; }
            set { throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified."); }
        }

        public override int AddRange(FieldMappingCollection x)
        {
            throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
        }

        public override int AddRange(FieldMapping[] x)
        {
            throw new System.NotSupportedException("This is a Read Only Collection and cannot be modified.");
        }
    }
}
#endregion
}
