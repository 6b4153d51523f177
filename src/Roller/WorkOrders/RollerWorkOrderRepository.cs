/*
 * Adds a cached lookup of RollerWorkOrder by Id on top of the EF Core repository, sharing the
 * Guid-keyed cache that RollerWorkOrderLocalEventHandler writes.
 */
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Distributed;
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public class RollerWorkOrderRepository : EfCoreRepository<IRollerDbContext, RollerWorkOrder,Guid>, IRollerWorkOrderRepository
    {
        private readonly IDistributedCache<RollerWorkOrder, Guid> _cache;

        public RollerWorkOrderRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerWorkOrder,Guid> cache) : base(dbContextProvider)
        {
            _cache = cache;
        }
        public async Task<RollerWorkOrder> GetCacheAsync(Guid id)
        {
            using (CurrentTenant.Change(null))
            {
                return await _cache
                    .GetOrAddAsync(id, async () =>
                    {
                        // In the host context the tenant filter would hide tenant-owned rows, so
                        // it is disabled for the load. GetAsync throws when no work order has the
                        // Id, and nothing is cached then.
                        using (DataFilter.Disable<IMultiTenant>())
                            return await GetAsync(id).ConfigureAwait(false);
                    }).ConfigureAwait(false);
            }
        }
    }
}
