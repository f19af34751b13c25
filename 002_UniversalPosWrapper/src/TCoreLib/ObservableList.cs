/*
 * Wraps a private List<T> behind IList<T> and raises CollectionChanged after each change made
 * through its own members, so bound views can follow the list. Every mutating member updates the
 * backing list first and then calls one of the NotifyCollectionChanged overloads. These overloads
 * do nothing while no handler is attached. Changes made through InternalItems or the constructor
 * raise no event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace TCoreLib
{
    /// <summary>
    /// Implements the same interface as a List so that 
    /// we can TCoreLib.ObservableList - implements INotifyCollectionChanged
    /// so that the UI can listen to collection change events that will 
    /// propogate to the view
    /// </summary>
    public class ObservableList<T> : IList<T>, INotifyCollectionChanged
    {
      

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void NotifyCollectionChanged(NotifyCollectionChangedAction pAction, object pItem)
        {
            if(CollectionChanged!=null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(pAction, pItem));
        }


        void NotifyCollectionChanged(NotifyCollectionChangedAction pAction, object pItem, int piIndex)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(pAction, pItem, piIndex));
        }


        void NotifyCollectionChanged(NotifyCollectionChangedAction pAction, IList<T> pList)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(pAction, pList));
        }

        void NotifyCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, args);
        }

        void NotifyCollectionChanged(NotifyCollectionChangedAction pAction)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(pAction));
        }


        List<T> _List = new List<T>();

        /// <summary>
        /// Enumeration stops at the first null item, so items after a null are never yielded; for
        /// reference types a null can still get in through Insert, the indexer or the constructor.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (T item in _List)
            {
                if (item == null)
                    yield break;
                else
                    yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public ObservableList()
        {

        }

        /// <summary>
        /// Copies the items one by one, so later changes to pList do not reach this list, and no
        /// event is raised.
        /// </summary>
        public ObservableList(List<T> pList)
        {
            foreach (T item in pList)
            {
                _List.Add(item);
            }
        }




        public int IndexOf(T item)
        {
            return _List.IndexOf(item);
        }


        public void Insert(int index, T item)
        {
            _List.Insert(index, item);
            NotifyCollectionChanged(NotifyCollectionChangedAction.Add, item, index);
        }

        public void RemoveAt(int index)
        {
            if (index > -1)
            {
                T item = _List[index];
                _List.RemoveAt(index);
                NotifyCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
            }
        }

        /// <summary>
        /// The getter returns default(T) for a negative index or an empty list, and any other
        /// out-of-range index reaches List&lt;T&gt; and throws. The setter appends when the index
        /// is at or past Count, so setting [7] on a 3-item list adds the value at position 3;
        /// otherwise it replaces the item. Negative indexes are ignored.
        /// </summary>
        public T this[int index]
        {
            get
            {
                if (index > -1 && _List.Count > 0)
                    return _List[index];
                else
                    return default(T);
            }
            set
            {
                if (index > -1)
                {
                    if (index >= _List.Count)
                    {
                        _List.Add(value);
                        NotifyCollectionChanged(NotifyCollectionChangedAction.Add, value);
                    }
                    else
                    {
                        T oldItem = _List[index];
                        _List[index] = value;
                        NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
                    }
                }
            }
        }

        /// <summary>
        /// Null items are dropped silently and raise no event.
        /// </summary>
        public void Add(T item)
        {
            if (item != null)
            {
                _List.Add(item);
                NotifyCollectionChanged(NotifyCollectionChangedAction.Add, item);
            }
        }

        public void Clear()
        {
            _List.Clear();
            NotifyCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        public bool Contains(T item)
        {
            return _List.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _List.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _List.Count; }
        }

        /// <summary>
        /// Exposes the backing list itself, so edits made through it bypass the events.
        /// </summary>
        public List<T> InternalItems
        {
            get
            {
                return _List;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The event carries the index of the first equal item, which is the one
        /// List&lt;T&gt;.Remove takes out.
        /// </summary>
        public bool Remove(T item)
        {
            bool bRet = false;
            if (item != null)
            {
                int iIndex = _List.IndexOf(item);
                if (iIndex > -1)
                {
                    bRet = _List.Remove(item);
                    if (bRet)
                        NotifyCollectionChanged(NotifyCollectionChangedAction.Remove, item, iIndex);
                }
            }
            return bRet;
        }
    }

    public static class ObservableListExtensions
    {
        /// <summary>
        /// Tests items in parallel through the enumerator, so nothing after the first null is
        /// tested. The return inside the lambda ends only that one call, so all items are still
        /// checked. Concurrent writes to the flag can only ever set it to true.
        /// </summary>
        public static bool Exists<T>(this ObservableList<T> list, Predicate<T> match)
        {
            bool bReturn = false;
            System.Threading.Tasks.Parallel.ForEach(list, item =>
            {
                if (match(item))
                {
                    bReturn = true;
                    return;
                }
            });
            return bReturn;
        }
    }
}
