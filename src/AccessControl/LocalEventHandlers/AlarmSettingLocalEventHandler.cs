/*
 * Keeps a distributed cache of roller alarm settings in step with entity change events, removing
 * or rewriting the cached copy each time a setting changes. Entries are keyed by work order id and
 * record type, the same key AlarmSettingRepository.GetCacheAsync reads, and both sides clear the
 * current tenant so they meet on one key.
 */
using Zalvotia.Ics.Roller.Alarms;
using System;
using System.Threading.Tasks;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.AccessControl.LocalEventHandlers
{
    /// <summary>
    /// 报警设置发生更改时
    /// </summary>
    public class AlarmSettingLocalEventHandler : ILocalEventHandler<EntityChangedEventData<RollerAlarmSetting>>, ITransientDependency
    {
        private readonly IDistributedCache<RollerAlarmSetting> _cache;
        private readonly ICurrentTenant _currentTenant;
        public AlarmSettingLocalEventHandler(IDistributedCache<RollerAlarmSetting> cache, ICurrentTenant currentTenant)
        {
            _cache = cache;
            _currentTenant = currentTenant;
        }

        public async Task HandleEventAsync(EntityChangedEventData<RollerAlarmSetting> eventData)
        {
            var entity = eventData.Entity;

            // Clearing the tenant must match the readers; if one side kept a tenant, the cache
            // would scope keys differently and reads would miss.
            using (_currentTenant.Change(null))
            {
                // The record type is an enum, so it is interpolated by name, giving a key such as
                // the work order Guid followed by an underscore and that name.
                string key = $"{entity.WorkOrderId}_{entity.RecordType}";
                // Drops a deleted setting and overwrites the cached setting on every other change;
                // the long expiry keeps it effectively permanent.
                if (eventData is EntityDeletedEventData<RollerAlarmSetting>)
                {
                    await _cache.RemoveAsync(key);
                    return;
                }
                await _cache.SetAsync(key, entity, new()
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(1000)
                });
            }
        }
    }
}
