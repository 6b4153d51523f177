/*
 * Declares a RollerAlarmSetting repository whose cached lookup matches all three fields the
 * setting carries besides its ids: work order, layer and record type.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Alarms
{
    public interface IRollerAlarmSettingRepository : IRepository<RollerAlarmSetting, Guid>
    {
        Task<RollerAlarmSetting> GetCacheAsync(Guid workOrderId, RollerLayerIndex layerIndex, RollerWorkOrderRecordType recordType);
    }
}
