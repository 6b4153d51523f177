/*
 * Declares a Guid-keyed repository of RollerAlarmRecord that adds a cached lookup by device number
 * and alarm type and a cached store.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Alarms
{
    public interface IAlarmRecordRepository : IRepository<RollerAlarmRecord, Guid>
    {
        Task<RollerAlarmRecord> GetCacheAsync(string deviceNo, RollerWorkOrderAlarmType alarmType);

        Task SetCacheAsync(RollerAlarmRecord entity);
    }
}
