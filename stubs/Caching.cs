// Stand-in for ABP's typed distributed cache (NuGet does not serve Volo.Abp.Caching here), written
// from its callers; see README.md. It keeps a JSON copy of each item in Microsoft's
// IDistributedCache (MemoryDistributedCache unless the host registers another), under a key made
// of the item type, the current tenant and the caller's key.
using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Volo.Abp.MultiTenancy;

namespace Volo.Abp.Caching
{
    public interface IDistributedCache<TCacheItem> : IDistributedCache<TCacheItem, string>
        where TCacheItem : class
    {
    }

    public interface IDistributedCache<TCacheItem, TCacheKey> where TCacheItem : class
    {
        /// <summary>
        /// Returns null when the key is absent or has expired.
        /// </summary>
        Task<TCacheItem> GetAsync(TCacheKey key);

        Task SetAsync(TCacheKey key, TCacheItem value, DistributedCacheEntryOptions options = null);

        /// <summary>
        /// Returns the cached item, else the factory's, which is cached unless it is null.
        /// </summary>
        Task<TCacheItem> GetOrAddAsync(TCacheKey key, Func<Task<TCacheItem>> factory);

        Task RemoveAsync(TCacheKey key);
    }

    public class DistributedCache<TCacheItem> : DistributedCache<TCacheItem, string>, IDistributedCache<TCacheItem>
        where TCacheItem : class
    {
        public DistributedCache(IDistributedCache cache, ICurrentTenant currentTenant) : base(cache, currentTenant)
        {
        }
    }

    public class DistributedCache<TCacheItem, TCacheKey> : IDistributedCache<TCacheItem, TCacheKey>
        where TCacheItem : class
    {
        // Entities keep their ids and other non-public setters across a round trip.
        private static readonly JsonSerializerSettings SerializerSettings = new()
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ContractResolver = new NonPublicSetterContractResolver()
        };

        private readonly IDistributedCache _cache;
        private readonly ICurrentTenant _currentTenant;

        public DistributedCache(IDistributedCache cache, ICurrentTenant currentTenant)
        {
            _cache = cache;
            _currentTenant = currentTenant;
        }

        public async Task<TCacheItem> GetAsync(TCacheKey key)
        {
            var json = await _cache.GetStringAsync(NormalizeKey(key)).ConfigureAwait(false);
            return json == null ? null : JsonConvert.DeserializeObject<TCacheItem>(json, SerializerSettings);
        }

        public Task SetAsync(TCacheKey key, TCacheItem value, DistributedCacheEntryOptions options = null)
        {
            return _cache.SetStringAsync(NormalizeKey(key), JsonConvert.SerializeObject(value, SerializerSettings),
                options ?? new DistributedCacheEntryOptions());
        }

        public async Task<TCacheItem> GetOrAddAsync(TCacheKey key, Func<Task<TCacheItem>> factory)
        {
            var value = await GetAsync(key).ConfigureAwait(false);
            if (value != null)
            {
                return value;
            }

            value = await factory().ConfigureAwait(false);
            if (value != null)
            {
                await SetAsync(key, value).ConfigureAwait(false);
            }

            return value;
        }

        public Task RemoveAsync(TCacheKey key)
        {
            return _cache.RemoveAsync(NormalizeKey(key));
        }

        private string NormalizeKey(TCacheKey key)
        {
            return $"{typeof(TCacheItem).FullName},t:{_currentTenant.Id},k:{key}";
        }

        private class NonPublicSetterContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable |= member is PropertyInfo { SetMethod: not null };
                return property;
            }
        }
    }
}
