using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// 压路机工单道路
    /// </summary>
    public class RollerWorkOrderRoad : Entity<Guid>
    {
    }
}
