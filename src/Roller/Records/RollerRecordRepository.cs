/*
 * Stores roller position records through Entity Framework Core and keeps the latest record for
 * each device in a distributed cache keyed by device number. Every insert also overwrites that
 * device's cache entry, so GetCacheAsync returns the most recently inserted record, and
 * SetCacheAsync replaces it directly.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Records;

public class RollerRecordRepository : EfCoreRepository<IRollerDbContext, RollerRecord, Guid>,IRollerRecordRepository
{
    private readonly IDistributedCache<RollerRecord> _cache;

    public RollerRecordRepository(
        IDbContextProvider<IRollerDbContext> dbContextProvider,
        IDistributedCache<RollerRecord> cache) : base(
        dbContextProvider)
    {
        _cache = cache;
    }

    public override async Task<RollerRecord> InsertAsync(RollerRecord entity, bool autoSave = false, CancellationToken cancellationToken = new CancellationToken())
    {
        entity =await base.InsertAsync(entity, autoSave, cancellationToken).ConfigureAwait(false);
       // The cache is written only after the base insert returns, so the cached copy is the entity
       // that insert handed back.
       await _cache.SetAsync(entity.DeviceNo, entity).ConfigureAwait(false);
       return entity;
    }

    public async Task<RollerRecord> GetCacheAsync(string deviceNo)
    {
       // Returns null when nothing is cached for the device.
       return  await _cache.GetAsync(deviceNo).ConfigureAwait(false);
    }

    public async Task SetCacheAsync(string deviceNo,RollerRecord entity)
    {
        await _cache.SetAsync(deviceNo,entity).ConfigureAwait(false);
    }
}
