/*
 * Numbers the two layers from 1, so the default value 0 is neither layer.
 */
namespace Zalvotia.Ics.Roller.Enums
{
    /// <summary>
    /// 碾压层
    /// </summary>
    public enum RollerLayerIndex
    {
        Layer1 = 1,
        Layer2 = 2
    }
}
