/*
 * Names the two record types, Compress as 0 and Pave as 1.
 */
namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// 记录类型
    /// </summary>
    public enum RollerWorkOrderRecordType
    {
        Compress,
        Pave
    }
}
