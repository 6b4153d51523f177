/*
 * Alarm record repository that adds a short-lived distributed cache, keyed by device number and
 * alarm type, beside its inherited EF Core storage. SetCacheAsync stores a record for one minute
 * and GetCacheAsync reads it back under the same key with the tenant cleared, so a read gets null
 * before any set or after the minute passes.
 */
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.WorkOrders;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Alarms
{
    public class AlarmRecordRepository :EfCoreRepository<IRollerDbContext, RollerAlarmRecord, Guid>,
        IAlarmRecordRepository
    {
        private readonly IDistributedCache<RollerAlarmRecord> _cache;
        public AlarmRecordRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerAlarmRecord> cache)
            : base(dbContextProvider)
        {
            _cache = cache;
        }


        public async Task<RollerAlarmRecord> GetCacheAsync(string deviceNo, RollerWorkOrderAlarmType alarmType)
        {
          using (CurrentTenant.Change(null))
          {
            return await _cache.GetAsync($"{deviceNo}_{alarmType}");
          }
        }

        public async Task SetCacheAsync(RollerAlarmRecord entity)
        {
            using (CurrentTenant.Change(null))
            {
              // Setting the same device and alarm type again overwrites the entry and restarts its
              // one-minute expiry.
              await _cache.SetAsync($"{entity.DeviceNo}_{entity.AlarmType}", entity, new()
              {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1)
              });
            }
        }
    }
}
