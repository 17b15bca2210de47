/*
 * An ObservableCollection whose insert, remove, set, move and clear each run inside a lock on one
 * private object, exposed as ObjectForLock so callers can take the same lock around reads or
 * enumeration, which the collection itself does not lock.
 */
using System.Collections.ObjectModel;

namespace Utils.MVVM
{
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>, IThreadSafe
    {
        /// <summary>
        /// 锁
        /// </summary>
        private object _objectForLock = new object();

        /// <summary>
        /// 锁
        /// </summary>
        /// <value>
        /// The object for lock.
        /// </value>
        public object ObjectForLock { get { return _objectForLock; } }

        /// <summary>
        /// 设置元素
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void SetItem(int index, T item)
        {
            // The base method raises CollectionChanged, so handlers run while this lock is held.
            lock (ObjectForLock)
            {
                base.SetItem(index, item);
            }
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (ObjectForLock)
            {
                base.MoveItem(oldIndex, newIndex);
            }
        }

        protected override void ClearItems()
        {
            lock (ObjectForLock)
            {
                base.ClearItems();
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (ObjectForLock)
            {
                base.RemoveItem(index);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            lock (ObjectForLock)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
