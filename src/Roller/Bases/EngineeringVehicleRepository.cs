/*
 * Gives engineering vehicles a repository with database lookups by device code and read-through
 * caching. Both cached lookups share one distributed cache keyed by plain strings, so a Guid's
 * string form and a device number occupy the same key space. On a cache miss, each lookup calls
 * its matching non-cached GetAsync and stores the result under that key.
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
    public class EngineeringVehicleRepository : EfCoreRepository<IRollerDbContext, EngineeringVehicle, Guid>, IEngineeringVehicleRepository
    {
        private readonly IDistributedCache<EngineeringVehicle> _cache;

        /// <summary>
        /// The constructor never assigns _cache, so this property resolves the cache from
        /// LazyServiceProvider on each access.
        /// </summary>
        private IDistributedCache<EngineeringVehicle> Cache =>
            _cache ?? LazyServiceProvider.LazyGetRequiredService<IDistributedCache<EngineeringVehicle>>();

        public EngineeringVehicleRepository(IDbContextProvider<IRollerDbContext> dbContextProvider)
            : base(dbContextProvider){}
        public async Task<EngineeringVehicle> GetAsync(string deviceNo)
        {
            // Matches the device number against Code; FindAsync yields null when no vehicle has
            // that code.
            return await FindAsync(x => x.Code == deviceNo);
        }

        public async Task<EngineeringVehicle> GetCacheAsync(Guid id)
        {
            // On a miss, the base GetAsync(id) loads the entity, and that call throws when no row
            // has the id.
            return await Cache.GetOrAddAsync(
                id.ToString()
                , async () => await GetAsync(id)
            );
        }

        public async Task<EngineeringVehicle> GetCacheAsync(string deviceNo)
        {
            return await Cache.GetOrAddAsync(
                deviceNo
                , async () => await GetAsync(deviceNo)
            );
        }
    }
}
