/*
 * Defines an alarm record row: the work order, device, layer and record type for which an alarm
 * type was raised, when it was raised, and whether it is closed; IMultiTenant gives it a tenant
 * id.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Alarms
{
    /// <summary>
    /// 碾压告警记录 (table AlarmRecords)
    /// </summary>
    public class RollerAlarmRecord : Entity<Guid>, IMultiTenant
    {
        public Guid? TenantId { get; set; }

        public Guid WorkOrderId { get; set; }

        public Guid DeviceId { get; set; }

        /// <summary>
        /// Stored next to DeviceId; the alarm record repositories look records up by this number.
        /// </summary>
        public string DeviceNo { get; set; }

        public RollerLayerIndex LayerIndex { get; set; }

        public RollerWorkOrderRecordType RecordType { get; set; }

        public RollerWorkOrderAlarmType AlarmType { get; set; }

        public DateTime AlarmTime { get; set; }

        public bool IsClosed { get; set; }
    }
}
