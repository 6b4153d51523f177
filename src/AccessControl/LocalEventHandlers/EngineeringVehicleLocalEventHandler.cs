/*
 * Evicts a changed EngineeringVehicle from the distributed cache whenever the local event bus
 * reports a create, update or delete, so later reads load it again.
 */
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Zalvotia.Ics.Roller.Bases;
using System.Threading.Tasks;

namespace Zalvotia.Ics.AccessControl.LocalEventHandlers
{
    public class EngineeringVehicleLocalEventHandler :  ILocalEventHandler<EntityChangedEventData<EngineeringVehicle>>, ITransientDependency
    {
        private readonly IDistributedCache<EngineeringVehicle> _cache;

        public EngineeringVehicleLocalEventHandler(
            IDistributedCache<EngineeringVehicle> cache)
        {
            _cache = cache;
        }

        public async Task HandleEventAsync(EntityChangedEventData<EngineeringVehicle> eventData)
        {
            var entity = eventData.Entity;
            // Clears the entries keyed by the vehicle's Code and by its Id in string form; the two
            // removals are separate calls on the same cache.
            await _cache.RemoveAsync(entity.Code).ConfigureAwait(false);
            await _cache.RemoveAsync(entity.Id.ToString()).ConfigureAwait(false);
        }
    }
}
