/*
 * Declares a RollerAlarmSetting repository that adds a cached lookup by work order and record
 * type, with no layer.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Alarms
{
    public interface IAlarmSettingRepository : IRepository<RollerAlarmSetting, Guid>
    {
        Task<RollerAlarmSetting> GetCacheAsync(Guid workOrderId, RollerWorkOrderRecordType recordType);
    }
}
