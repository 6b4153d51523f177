/*
 * Keeps the cached RollerAlarmSetting in step with the database on each entity change event. It
 * builds a composite key from the setting's work order, layer and record type. It removes the
 * entry when the entity was deleted, and otherwise writes the current entity with a 1000-day
 * lifetime.
 */
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Roller.Alarms;
using Microsoft.Extensions.Caching.Distributed;
using System;
using System.Threading.Tasks;

namespace Zalvotia.Ics.AccessControl.LocalEventHandlers
{
    public class RollerAlarmSettingLocalEventHandler :  ILocalEventHandler<EntityChangedEventData<RollerAlarmSetting>>, ITransientDependency
    {
        private readonly IDistributedCache<RollerAlarmSetting> _cache;
        private readonly ICurrentTenant _currentTenant;

        public RollerAlarmSettingLocalEventHandler(
            IDistributedCache<RollerAlarmSetting> cache,
            ICurrentTenant currentTenant)
        {
            _cache = cache;
            _currentTenant = currentTenant;
        }

        public async Task HandleEventAsync(EntityChangedEventData<RollerAlarmSetting> eventData)
        {
            var entity = eventData.Entity;
            // Switching to the host context makes the cache key tenant-free, so readers in any
            // tenant hit the same entry.
            using (_currentTenant.Change(null))
            {
                // For LayerIndex 2 the key is "{WorkOrderId}_2_{RecordType}", and readers must
                // build the identical string to find it.
                string key = $"{entity.WorkOrderId}_{entity.LayerIndex}_{entity.RecordType}";
                if (eventData is EntityDeletedEventData<RollerAlarmSetting>)
                {
                    await _cache.RemoveAsync(key).ConfigureAwait(false);
                    return;
                }
                await _cache.SetAsync(key, entity,new DistributedCacheEntryOptions { AbsoluteExpirationRelativeToNow=TimeSpan.FromDays(1000) })
                 .ConfigureAwait(false);


            }
        }
    }
}
