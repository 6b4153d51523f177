/*
 * Fronts device-number lookups of RollerWorkOrderDevice with a distributed cache. Keys are the
 * device number prefixed with "V", and they are always read and written in the host tenant
 * context. GetCacheAsync fills a miss from the database, and InsertAsync and UpdateAsync overwrite
 * the entry before persisting. GetWorkOrderIdAsync builds on GetCacheAsync, while GetListAsync
 * queries the database directly.
 */
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Distributed;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Data;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public class RollerWorkOrderDeviceRepository : EfCoreRepository<IRollerDbContext, RollerWorkOrderDevice, Guid>, IRollerWorkOrderDeviceRepository
    {
        private readonly IDistributedCache<RollerWorkOrderDevice> _cache;

        public RollerWorkOrderDeviceRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerWorkOrderDevice> cache) : base(dbContextProvider)
        {
            _cache = cache;
        }

        public async Task<RollerWorkOrderDevice>GetCacheAsync(string deviceNo)
        {
            using (CurrentTenant.Change(null))
            {
                 // Device number "R07" maps to key "VR07"; on a miss FindAsync loads the matching
                 // device, or null when none exists.
                 return await _cache.GetOrAddAsync("V"+deviceNo, () => FindAsync(x => x.DeviceNo == deviceNo)).ConfigureAwait(false);
            }
        }

        public async Task<List<RollerWorkOrderDevice>> GetListAsync(Guid workOrderId)
        {
            var queryable =await  GetQueryableAsync().ConfigureAwait(false);
            // Not cached: each call runs a fresh query for the devices of the given work order.
            return await AsyncExecuter.ToListAsync(queryable.Where(x => x.WorkOrderId == workOrderId)).ConfigureAwait(false);
        }

        public async Task<Guid?> GetWorkOrderIdAsync(string deviceNo)
        {
            var device= await GetCacheAsync(deviceNo).ConfigureAwait(false);
            // An unknown device number gives a null device, and so a null work order id.
            return device?.WorkOrderId;
        }

        public override async Task<RollerWorkOrderDevice> InsertAsync(RollerWorkOrderDevice entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            using (CurrentTenant.Change(null))
            {
                // The entry is written before base.InsertAsync runs, so it is in place even if the
                // insert throws. It expires after 365 days, not the event handlers' 1000.
                await _cache.SetAsync("V"+entity.DeviceNo, entity, new DistributedCacheEntryOptions { AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(365)} ).ConfigureAwait(false);
            }
            return await base.InsertAsync(entity, autoSave, cancellationToken).ConfigureAwait(false);
        }

        public override async Task<RollerWorkOrderDevice> UpdateAsync(RollerWorkOrderDevice entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            using (CurrentTenant.Change(null))
            {
                await _cache.SetAsync("V" + entity.DeviceNo, entity, new DistributedCacheEntryOptions { AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(365) }).ConfigureAwait(false);
            }
            return await base.UpdateAsync(entity, autoSave, cancellationToken).ConfigureAwait(false);
        }
    }
}
