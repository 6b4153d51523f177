/*
 * Declares another RollerAlarmRecord repository whose cached store also takes an int interval,
 * with the same lookup by device number and alarm type.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Alarms
{
    public interface IRollerAlarmRecordRepository : IRepository<RollerAlarmRecord, Guid>
    {
        Task SetCacheAsync(RollerAlarmRecord entity, int interval);

        Task<RollerAlarmRecord> GetCacheAsync(string deviceNo, RollerWorkOrderAlarmType alarmType);
    }
}
