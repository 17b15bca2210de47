/*
 * Records the action of each CollectionChanged event while the handler checks that the raising
 * thread holds ObjectForLock. Clear must raise Reset, and assignment by index must raise Replace.
 */
using System.Collections.Generic;
using Utils.MVVM;
using Xunit;

namespace Tests.Utils
{
    public class ThreadSafeObservableCollectionTests
    {
        [Fact]
        public void ChangesUnderItsLockAndRaisesCollectionChanged()
        {
            var collection = new ThreadSafeObservableCollection<string>();
            var actions = new List<string>();
            collection.CollectionChanged += (s, e) =>
            {
                // The change runs inside the lock, so this thread holds it.
                Assert.True(System.Threading.Monitor.IsEntered(collection.ObjectForLock));
                actions.Add(e.Action.ToString());
            };

            collection.Add("a");
            collection.Add("b");
            collection.Move(0, 1);
            // After Move(0, 1) the list is b, a; this makes it c, a, and RemoveAt(1) leaves c.
            collection[0] = "c";
            collection.RemoveAt(1);
            Assert.Equal(new[] { "c" }, collection);
            collection.Clear();

            Assert.Equal(new[] { "Add", "Add", "Move", "Replace", "Remove", "Reset" }, actions);
        }
    }
}
