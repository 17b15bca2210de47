/*
 * Defines the single operation a carving device exposes: carving from a CarvingInfo.
 */
using Carving;

namespace Print.Carving
{
    /// <summary>
    /// 雕刻机
    /// </summary>
    public interface ICarvingDevice
    {
       void Carve( CarvingInfo carvingInfo);
    }
}
