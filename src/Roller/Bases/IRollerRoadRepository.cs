/*
 * Declares the RollerRoad repository with cached reads by device number or id and a cached store
 * keyed by device number.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Bases
{
    public interface IRollerRoadRepository : IRepository<RollerRoad, Guid>
    {
        Task<RollerRoad> GetCacheAsync(string deviceNo);

        Task SetCacheAsync(string deviceNo, RollerRoad entity);

        Task<RollerRoad> GetCacheAsync(Guid id);
    }
}
