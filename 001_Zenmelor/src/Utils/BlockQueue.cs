namespace Zenmelor.Utils {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Queue that enqueues and dequeues elements in blocks.
    /// </summary>
    public class BlockQueue<T> {
        /// <summary>
        /// Backing list. Enqueue appends at the end and dequeue takes from index 0, so index 0 is
        /// always the head and order is first in, first out.
        /// </summary>
        List<T> _store;
        
        /// <summary>
        /// Creates a new instance of a BlockQueue with a pre-allocated memory of the given capacity for faster performance.
        /// </summary>
        /// <param name="capacity">Initial capacity allocated.</param>
        public BlockQueue(int capacity) {
            _store = new List<T>(capacity);
        }
        
        /// <summary>
        /// Creates a new instance of a BlockQueue with no memory pre-allocated.
        /// </summary>
        public BlockQueue() {
            _store = new List<T>();
        }
        
        /// <summary>
        /// Accesses the data at a given point in the queue with the given index.
        /// </summary>
        /// <param name="index">The position of the queue where the element is placed.</param>
        /// <returns>Returns the value of type T, which is defined in the queue declaration.</returns>
        public T this[int index] {
            // Index 0 is the oldest element. Out-of-range indices throw from the underlying list,
            // and the setter replaces an element in place without growing the queue.
            get {
                return this._store[index];
            }
            set {
                this._store[index] = value;
            }
        }
        
        /// <summary>
        /// Gets the amount of data points currently stored within the queue.
        /// </summary>
        /// <returns>Returns the queue size as int32.</returns>
        public int Count {
            get {
                return this._store.Count;
            }
        }
        
        /// <summary>
        /// Enqueues an block of elements into the empty tail of the queue.
        /// </summary>
        /// <param name="source">The source array with the values to queue.</param>
        /// <returns>The number of enqueued elements.</returns>
        public int EnqueueBlock(T[] source) {
            return this.EnqueueBlock(source, source.Length);
        }
        
        /// <summary>
        /// Enqueues an block of elements into the empty tail of the queue.
        /// </summary>
        /// <param name="source">The source array with the values to queue.</param>
        /// <param name="length">The number of elements to enqueue. 0 &lt;= length &lt;= source.Length required.</param>
        /// <returns>The number of enqueued elements.</returns>
        public int EnqueueBlock(T[] source, int length) {
            return this.EnqueueBlock(source, 0, length);
        }
        
        /// <summary>
        /// Enqueues an block of elements into the empty tail of the queue.
        /// </summary>
        /// <param name="source">The source array with the values to queue.</param>
        /// <param name="start">The start index defining the first element within source to enqueue. 0 &lt;= start &lt; source.Length required.</param>
        /// <param name="length">The number of elements to enqueue. 0 &lt;= length &lt;= source.Length required.</param>
        /// <returns>The number of enqueued elements.</returns>
        public int EnqueueBlock(T[] source, int start, int length) {
            if ( (start < 0) ) {
                throw new IndexOutOfRangeException("start parameter out of source range");
            }
            if ( (length < 0) ) {
                throw new IndexOutOfRangeException("length parameter out of source range");
            }
            int cnt = 0;
            // The bound clamps length to what remains after start. For example, a source of 10
            // with start 8 and length 5 enqueues 2 elements. A start at or past source.Length puts
            // the bound at or below start, so nothing is added and 0 is returned.
            for (int i = start; (i < (start + Math.Min((source.Length - start), length))); i++) {
                this._store.Add(source[i]);
                cnt = (cnt + 1);
            }
            return cnt;
        }
        
        /// <summary>
        /// Dequeues a block of elements from the beginning of the queue.
        /// </summary>
        /// <param name="destination">The array to store the dequeued elements.</param>
        /// <returns>The number of dequeued elements.</returns>
        public int DequeueBlock(T[] destination) {
            return this.DequeueBlock(destination, destination.Length);
        }
        
        /// <summary>
        /// Dequeues a block of elements from the beginning of the queue.
        /// </summary>
        /// <param name="destination">The array to store the dequeued elements.</param>
        /// <param name="length">The number of elements to dequeue. 0 &lt;= length &lt;= destination.Length required.</param>
        /// <returns>The number of dequeued elements.</returns>
        public int DequeueBlock(T[] destination, int length) {
            return this.DequeueBlock(destination, 0, length);
        }
        
        /// <summary>
        /// Dequeues a block of elements from the beginning of the queue.
        /// </summary>
        /// <param name="destination">The array to store the dequeued elements.</param>
        /// <param name="start">Start index at destination.</param>
        /// <param name="length">The number of elements to dequeue. 0 &lt;= length &lt;= destination.Length required.</param>
        /// <returns>The number of dequeued elements.</returns>
        public int DequeueBlock(T[] destination, int start, int length) {
            if ( (start < 0) ) {
                throw new IndexOutOfRangeException("start parameter out of source range");
            }
            if ( (length < 0) ) {
                throw new IndexOutOfRangeException("length parameter out of source range");
            }
            int cnt = 0;
            // end is the smallest of three limits: the elements queued, the room in destination,
            // and the requested length. For example, with 3 queued, a destination of 10, start 4
            // and length 5, end is 7, so 3 elements land in destination[4..6].
            int end = Math.Min((start + this._store.Count), destination.Length);
            end = Math.Min(end, (start + length));
            for (int i = start; (i < end); i++) {
                // The head is read before it is removed. Each RemoveAt(0) shifts the remaining
                // elements down, so dequeuing k of n elements moves on the order of k·n items.
                destination[i] = this._store[0];
                this._store.RemoveAt(0);
                cnt = (cnt + 1);
            }
            return cnt;
        }
        
        /// <summary>
        /// Finds any pattern within the queue.
        /// </summary>
        /// <param name="pattern">Pattern to be found.</param>
        /// <param name="startIndex">Start index of the lookup within the queue.</param>
        /// <returns>The queue-based index of the first occurence of the pattern, or -1 if the pattern was not found.</returns>
        public int IndexOf(T[] pattern, int startIndex = 0) {
            int pos = -1;
            // The pattern must fit between startIndex and the end; otherwise the result is -1
            // without scanning.
            if ( (((pattern.Length + startIndex)) <= this._store.Count) ) {
                int len = pattern.Length;
                // For example, with queue 1,2,3,2,3 and pattern 2,3 the result is 1, and with
                // startIndex 2 it is 3. Elements are compared by the default equality of T. An
                // empty pattern matches at startIndex when startIndex < Count.
                for (int i = startIndex; (i < this._store.Count); i++) {
                    if ( (((i + len)) > this._store.Count) ) {
                        break;
                    }
                    if ( (this._store.Skip(i).Take(len).SequenceEqual(pattern)) ) {
                        pos = i;
                        break;
                    }
                }
            }
            return pos;
        }
        
        /// <summary>
        /// Creates a string of all items in the queue joined by the dash character "-".
        /// </summary>
        /// <returns>A string with all joined items.</returns>
        public override string ToString() {
            return this.ToString("-");
        }
        
        /// <summary>
        /// Creates a string of all items in the queue joined by a given string.
        /// </summary>
        /// <param name="separator">Any string to separate items in the queue with.</param>
        /// <returns>A string with all joined items.</returns>
        public string ToString(string separator) {
            return String.Join(separator, this.ToArray());
        }
        
        /// <summary>
        /// Returns an array containing all items of the queue.
        /// </summary>
        /// <returns>Array containing all items of the queue.</returns>
        public T[] ToArray() {
            return this._store.ToArray();
        }
        
        /// <summary>
        /// A public GetEnumerator lets foreach walk the queue from head to tail, although the class
        /// implements no interface. Count is read once at the start, so removing elements during
        /// the loop makes the indexer throw at the old positions.
        /// </summary>
        public IEnumerator<T> GetEnumerator() {
            
            int i = 0;
            int max = this.Count;

            while (i < max)
            {
                yield return this[i];
                i++;
            }
        }
    }
}
