/*
 * Keeps the latest alarm record per device and alarm type in a distributed cache, alongside the EF
 * Core repository for the same entity. Both cache methods switch to the host (null) tenant, so the
 * key does not depend on the caller's tenant and any tenant reads what another wrote.
 */
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using Volo.Abp.Caching; 
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Distributed;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Roller.Alarms
{
    public class RollerAlarmRecordRepository : EfCoreRepository<IRollerDbContext, RollerAlarmRecord, Guid>, IRollerAlarmRecordRepository
    {
        private readonly IDistributedCache<RollerAlarmRecord> _cache;
         
        public RollerAlarmRecordRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerAlarmRecord> cache) : base(dbContextProvider)
        {
            _cache = cache;
        }

        /// <summary>
        /// The interval is in seconds, and values below 1 fall back to 60. For example, 0 gives a
        /// 60-second entry and 300 gives 300 seconds; writing the same device and type again
        /// replaces the entry.
        /// </summary>
        public async Task SetCacheAsync(RollerAlarmRecord entity,int interval)
        {
            using (CurrentTenant.Change(null))
            {
                await _cache.SetAsync($"{entity.DeviceNo}_{entity.AlarmType}", entity, new DistributedCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(interval < 1 ? 60 : interval)
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The key must match the one SetCacheAsync builds, device number then alarm type name; a
        /// missing or expired entry yields null.
        /// </summary>
        public async Task<RollerAlarmRecord> GetCacheAsync(string deviceNo,RollerWorkOrderAlarmType alarmType)
        {
            using (CurrentTenant.Change(null))
            {
                return await _cache.GetAsync($"{deviceNo}_{alarmType}").ConfigureAwait(false);
            }
        }
    }
}
