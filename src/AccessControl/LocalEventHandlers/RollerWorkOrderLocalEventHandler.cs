/*
 * Refreshes the Guid-keyed RollerWorkOrder cache on every change event by writing the event's
 * entity under its Id, in the host context, with a 1000-day absolute expiry. It shares the key
 * type and cache with RollerWorkOrderRepository.GetCacheAsync, which fills the same entries on a
 * miss.
 */
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Roller.WorkOrders;
using Microsoft.Extensions.Caching.Distributed;
using System;
using System.Threading.Tasks;

namespace Zalvotia.Ics.AccessControl.LocalEventHandlers
{
    public class RollerWorkOrderLocalEventHandler :  ILocalEventHandler<EntityChangedEventData<RollerWorkOrder>>, ITransientDependency
    {
        private readonly IDistributedCache<RollerWorkOrder,Guid> _cache;
        private readonly ICurrentTenant _currentTenant;

        public RollerWorkOrderLocalEventHandler(
            IDistributedCache<RollerWorkOrder,Guid> cache,
            ICurrentTenant currentTenant)
        {
            _cache = cache;
            _currentTenant = currentTenant;
        }

        public async Task HandleEventAsync(EntityChangedEventData<RollerWorkOrder> eventData)
        {
            var entity = eventData.Entity;
            using (_currentTenant.Change(null))
            {
                // Created, updated and deleted events all take this path and overwrite the entry
                // with the event's entity.
                await _cache.SetAsync(entity.Id, entity, new DistributedCacheEntryOptions { AbsoluteExpirationRelativeToNow=TimeSpan.FromDays(1000) })
                 .ConfigureAwait(false);
            }
        }
    }
}
