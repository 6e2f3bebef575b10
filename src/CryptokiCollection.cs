using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Jaldelio.NCryptoki;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for CryptokiCollection.
    /// </summary>
    [Guid("6F213E8F-5820-4d1a-A360-D600529ED726")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
	public class CryptokiCollection : ICollection, IList
	{
        /// <summary>
        /// Default constructor.
        /// </summary>
		public CryptokiCollection()
		{
            lst = new ArrayList();
        }

        /// <summary>
        /// Copies only the item references into a new list, so later changes to the source
        /// collection do not show here.
        /// </summary>
        internal CryptokiCollection(ICollection col)
        {
            lst = new ArrayList();
            foreach (object obj in col)
                lst.Add(obj);
        }

        #region ICollection Members
        /// <summary>
        /// Callback function to Check if the current Collection is synchronized or not
        /// </summary>
        /// <returns>true if it is synchronized</returns>
        public bool IsSynchronized
        {
            // Passes through the plain ArrayList's answer, so it reports false; callers needing
            // locking must lock SyncRoot themselves.
            get {return lst.IsSynchronized;}
        }
        /// <summary>
        /// Callback function to Request for the Collection Enumerator
        /// </summary>
        /// <returns>Enumerator to the available collection</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return lst.GetEnumerator();
        }

        /// <summary>
        /// Callback function to Request for collection count
        /// </summary>
        public int Count
        {
            get
            {
                return lst.Count;
            }

        }


        public object SyncRoot
        {
            get
            {
                return lst.SyncRoot;
            }
        }

        #endregion

        #region IList Members
        /// <summary>
        /// Callback function to add an object into the Collection
        /// </summary>
        /// <param name="obj">New object</param>
        /// <returns>Index of the new item</returns>
        public int Add(object obj)
        {
            // Returns the new item's zero-based index, which equals the count before the add.
            return lst.Add(obj);
        }

        public object this[int idx]
        {
            // An index below 0 or at or past Count throws ArgumentOutOfRangeException from the
            // inner list.
            get
            {
                return lst[idx];
            }
            set
            {
                lst[idx] = value;
            }
        }

        /// <summary>
        /// Callback function to clear the collection
        /// </summary>
        public void Clear()
        {
            lst.Clear();
        }
        /// <summary>
        /// Callback function to determine whether the collection contain the specified item object
        /// </summary>
        /// <param name="obj">The item object to locate</param>
        /// <returns>True if the collection contain the specified item, otherwise false</returns>
        public bool Contains(object obj)
        {
            // Matching uses Equals, so null can be searched for and found.
            return lst.Contains(obj);
        }

        /// <summary>
        /// Callback function to return the index of the specified item object
        /// </summary>
        /// <param name="obj">The item object to locate</param>
        /// <returns>Index of the item, if found, otherwise -1</returns>
        public int IndexOf(object obj)
        {
            return lst.IndexOf(obj);
        }

        /// <summary>
        /// Callback function to insert an item object at the specified index
        /// </summary>
        /// <param name="index">Index to insert</param>
        /// <param name="obj">The new item object to insert</param>
        public void Insert(int index, object obj)
        {
            // An index equal to Count appends; any higher index throws.
            lst.Insert(index, obj);
        }

        /// <summary>
        /// Callback function to removes the specified item object from the collection
        /// </summary>
        /// <param name="obj">The list item object to remove</param>
        public void Remove(object obj)
        {
            // Removes only the first match and does nothing if the item is absent.
            lst.Remove(obj);
        }

        /// <summary>
        /// Callback function to removes the collection item at specified index
        /// </summary>
        /// <param name="index">Index of the collection item to remove</param>
        public void RemoveAt(int index)
        {
            lst.RemoveAt(index);
        }

        /// <summary>
        /// Throws if the target array is too small to hold Count items from arrayIndex on.
        /// </summary>
        public void CopyTo(Array array, int arrayIndex)
        {
            lst.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Both flags are fixed at false because every mutating member passes straight through to
        /// the resizable inner list.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        private ArrayList lst;
 	}
}
