/*
 * Names the two rolling directions, Forward as 0 and Backward as 1.
 */
namespace Zalvotia.Ics.Roller.Enums
{
    /// <summary>
    /// 碾压方向
    /// </summary>
    public enum RollerDirection
    {
        Forward,
        Backward
    }
}
