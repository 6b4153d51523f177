/*
 * Resolves which work order a device belongs to through a RollerWorkOrderVehicle cache keyed by
 * the device number. A miss goes to the engineering vehicle repository and then to the link table.
 * The handler for RollerWorkOrderVehicle changes evicts entries by vehicle Code.
 */
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.WorkOrders;
using System;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public class RollerWorkOrderVehicleRepository : EfCoreRepository<IRollerDbContext, RollerWorkOrderVehicle>, IRollerWorkOrderVehicleRepository
    {
        private readonly IDistributedCache<RollerWorkOrderVehicle> _cache;
        private readonly IEngineeringVehicleRepository _vehicleRepository;

        public RollerWorkOrderVehicleRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerWorkOrderVehicle> cache, IEngineeringVehicleRepository vehicleRepository) : base(dbContextProvider)
        {
            _cache = cache;
            _vehicleRepository = vehicleRepository;
        }

        public async Task<Guid?> GetWorkOrderIdAsync(string deviceNo)
        {
            // Runs in the caller's tenant context with the bare device number as key, unlike the
            // "V"-prefixed host-level keys of RollerWorkOrderDeviceRepository.
            var workOrderVehicle = await _cache.GetOrAddAsync(deviceNo, async () =>
            {
                var vehicle = await _vehicleRepository.GetAsync(deviceNo).ConfigureAwait(false);
                return await FindAsync(x => x.VehicleId == vehicle.Id).ConfigureAwait(false);
            }).ConfigureAwait(false);
            if (workOrderVehicle != null)
            {
                return workOrderVehicle.WorkOrderId;
            }
            // A vehicle with no work order link yields null here rather than an exception.
            return null;
        }
    }
}
