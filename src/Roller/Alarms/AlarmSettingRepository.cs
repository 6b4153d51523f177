/*
 * Alarm setting repository that adds a cache read beside its inherited EF Core storage but never
 * writes the cache itself. Entries are filled and cleared by AlarmSettingLocalEventHandler, and
 * GetCacheAsync builds the same key and clears the tenant the same way.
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
    public class AlarmSettingRepository :EfCoreRepository<IRollerDbContext, RollerAlarmSetting, Guid>,
        IAlarmSettingRepository
    {
        private readonly IDistributedCache<RollerAlarmSetting> _cache;
        public AlarmSettingRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerAlarmSetting> cache)
            : base(dbContextProvider)
        {
            _cache = cache;
        }


        public async Task<RollerAlarmSetting> GetCacheAsync(Guid workOrderId, RollerWorkOrderRecordType recordType)
        {
            using (CurrentTenant.Change(null))
            {
                // On a miss the caller gets null; this method does not fall back to the database.
                var key = $"{workOrderId}_{recordType}";
                return await _cache.GetAsync(key);
            }
        }

    }
}
