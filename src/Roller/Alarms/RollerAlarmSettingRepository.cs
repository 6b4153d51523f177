/*
 * Finds the alarm setting for one work order, layer and record type, serving it from a distributed
 * cache and reading the database only on a miss.
 */
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;
using System; 
using Volo.Abp.Caching; 
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.MultiTenancy;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Distributed;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Roller.Alarms
{
    public class RollerAlarmSettingRepository : EfCoreRepository<IRollerDbContext, RollerAlarmSetting, Guid>, IRollerAlarmSettingRepository
    {
        private readonly IDistributedCache<RollerAlarmSetting> _cache;
         
        public RollerAlarmSettingRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerAlarmSetting> cache) : base(dbContextProvider)
        {
            _cache = cache;
        }



        public async Task<RollerAlarmSetting> GetCacheAsync(Guid workOrderId, RollerLayerIndex layerIndex, RollerWorkOrderRecordType recordType)
        {
            // The null tenant keeps the cache key tenant-independent, so every tenant shares one
            // entry per work order, layer and record type.
            using (CurrentTenant.Change(null))
            { 
                // Enums format by name, for example "{workOrderId}_{layer name}_{record type
                // name}", so renaming an enum member orphans existing entries.
                var cacheKey = $"{workOrderId}_{layerIndex}_{recordType}"; 
                return await _cache.GetOrAddAsync(cacheKey,
                    async () =>
                    {
                        // The tenant filter is off so the lookup finds the setting whatever tenant
                        // owns it, matching the tenant-free cache key.
                        using (DataFilter.Disable<IMultiTenant>())
                            return await FindAsync(x => x.WorkOrderId == workOrderId && x.LayerIndex == layerIndex && x.RecordType == recordType).ConfigureAwait(false);
                    }).ConfigureAwait(false);
            } 
        }
    }
}
