/*
 * Defines a row linking a device number to a work order id; RollerDbContext declares no DbSet for
 * it.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// 工单设备
    /// </summary>
    public class RollerWorkOrderDevice : Entity<Guid>
    {
        public string DeviceNo { get; set; }

        public Guid WorkOrderId { get; set; }
    }
}
