/*
 * Declares the EngineeringVehicle repository, adding an uncached and a cached lookup by device
 * number and a cached lookup by id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Bases
{
    public interface IEngineeringVehicleRepository : IRepository<EngineeringVehicle, Guid>
    {
        Task<EngineeringVehicle> GetAsync(string deviceNo);

        Task<EngineeringVehicle> GetCacheAsync(Guid id);

        Task<EngineeringVehicle> GetCacheAsync(string deviceNo);
    }
}
