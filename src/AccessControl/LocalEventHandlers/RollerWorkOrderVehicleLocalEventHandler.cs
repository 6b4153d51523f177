/*
 * Evicts the cached RollerWorkOrderVehicle link whenever a RollerWorkOrderVehicle entity changes.
 * It resolves the linked engineering vehicle and removes the entry keyed by that vehicle's Code.
 */
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Zalvotia.Ics.Roller.WorkOrders;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.Bases;

namespace Zalvotia.Ics.AccessControl.LocalEventHandlers
{
    public class RollerWorkOrderVehicleLocalEventHandler :  ILocalEventHandler<EntityChangedEventData<RollerWorkOrderVehicle>>, ITransientDependency
    {
        private readonly IDistributedCache<RollerWorkOrderVehicle> _cache;
        private readonly IEngineeringVehicleRepository _vehicleRepository;

        public RollerWorkOrderVehicleLocalEventHandler(
            IDistributedCache<RollerWorkOrderVehicle> cache,
            IEngineeringVehicleRepository vehicleRepository
            )
        {
            _cache = cache;
            _vehicleRepository = vehicleRepository;
        }

        public async Task HandleEventAsync(EntityChangedEventData<RollerWorkOrderVehicle> eventData)
        {
            var entity = eventData.Entity;
            // The link holds only VehicleId, so the vehicle is fetched through the repository's
            // cached lookup to get the Code used as the cache key.
            // RollerWorkOrderVehicleRepository stores its entries under the device number passed
            // to it.
            var vehicle =await _vehicleRepository.GetCacheAsync(entity.VehicleId).ConfigureAwait(false);
            await _cache.RemoveAsync(vehicle.Code).ConfigureAwait(false);
        }
    }
}
