namespace RFID
{
    /// <summary>
    /// 标签中RFID的类型
    /// </summary>
    public enum RFIDType
    {
        ISO18K6C,
        MicroPrint,
        Shenzhen_Longhua
    }

    /// <summary>
    /// RFID写入位置，值为写入的起始地址（字）
    /// </summary>
    public enum RFIDPosition
    {
        /// <summary>
        /// EPC区的第一个数据字（第0字为CRC，第1字为PC）
        /// </summary>
        EPC = 2
    }
}
