/*
 * Defines the work order entity, which here carries only its Guid id and a tenant id.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// 碾压工单
    /// </summary>
    public class RollerWorkOrder : Entity<Guid>, IMultiTenant
    {
        public Guid? TenantId { get; set; }
    }
}
