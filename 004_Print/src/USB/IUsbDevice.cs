namespace USB
{
    /// <summary>
    /// USB打印机设备
    /// </summary>
    public interface IUsbDevice
    {
        /// <summary>
        /// 在timeOut毫秒内写完返回true
        /// </summary>
        bool Write(byte[] data, int timeOut);

        /// <summary>
        /// 写入后返回打印机在timeOut毫秒内回传的数据，没有回传时返回null
        /// </summary>
        byte[] WriteAndRead(byte[] data, int timeOut);

        void Open();

        void Close();
    }
}
