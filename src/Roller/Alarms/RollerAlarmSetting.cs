using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Alarms
{
    /// <summary>
    /// 碾压告警设置, one per work order, layer and record type (table AlarmSettings)
    /// </summary>
    public class RollerAlarmSetting : Entity<Guid>, IMultiTenant
    {
        public Guid? TenantId { get; set; }

        public Guid WorkOrderId { get; set; }

        public RollerLayerIndex LayerIndex { get; set; }

        public RollerWorkOrderRecordType RecordType { get; set; }
    }
}
