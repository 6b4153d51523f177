/*
 * Names the two alarm kinds, Speed as 0 and Temperature as 1.
 */
namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// 告警类型
    /// </summary>
    public enum RollerWorkOrderAlarmType
    {
        Speed,
        Temperature
    }
}
