/*
 * Backs road entities with an EF Core repository plus a constructor-injected distributed cache.
 * Device-number entries are filled only by SetCacheAsync and read by GetCacheAsync(string). Id
 * lookups read through the cache and load from the database on a miss.
 */
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using System;
using Zalvotia.Ics.Roller.Bases;
using Volo.Abp.Caching;

namespace Zalvotia.Ics.Roller.Bases
{
    public class RollerRoadRepository : EfCoreRepository<IRollerDbContext, RollerRoad, Guid>, IRollerRoadRepository
    {
        private readonly IDistributedCache<RollerRoad> _cache;
        public RollerRoadRepository(IDbContextProvider<IRollerDbContext> dbContextProvider
            , IDistributedCache<RollerRoad> cache) : base(dbContextProvider)
        {
            _cache = cache;
        }
        
        public async Task<RollerRoad> GetCacheAsync(string deviceNo)
        {
            // Only reads the cache; a miss returns null and never touches the database.
            return await _cache.GetAsync(deviceNo);
        }
        
        public async Task SetCacheAsync(string deviceNo,RollerRoad entity)
        {
           // Overwrites any entry already stored under this device number.
           await _cache.SetAsync(deviceNo, entity);
        }
        
        public async Task<RollerRoad> GetCacheAsync(Guid id)
        {
            // Uses the id's string form as the key; a miss loads via GetAsync(id) and caches the
            // result.
            return await _cache.GetOrAddAsync(
                id.ToString()
                , async () => await GetAsync(id)
            );
        }
    }
}
