namespace Utils.MVVM
{
    /// <summary>
    /// 线程安全的对象，通过ObjectForLock加锁
    /// </summary>
    public interface IThreadSafe
    {
        object ObjectForLock { get; }
    }
}
