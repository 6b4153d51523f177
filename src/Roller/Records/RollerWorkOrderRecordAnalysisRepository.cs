/*
 * Turns single roller readings into running averages per group, where a group is one work order,
 * layer, hundred-metre segment, direction and record type. Each call filters the reading, looks up
 * the group's current row in a distributed cache, then inserts a new row or folds the reading into
 * the cached one. The result is saved through the repository and written back to the cache.
 * Existing groups are found only through the cache, so a group whose entry is missing or expired
 * starts a new row.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Guids;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderRecordAnalysisRepository : EfCoreRepository<IRollerDbContext, RollerWorkOrderRecordAnalysis,
    Guid>, IRollerWorkOrderRecordAnalysisRepository
{
    private readonly ILogger<RollerWorkOrderRecordAnalysisRepository> _logger;
    private readonly IGuidGenerator _guidGenerator;
    private readonly IDistributedCache<RollerWorkOrderRecordAnalysis> _cache;

    public RollerWorkOrderRecordAnalysisRepository(
        IDbContextProvider<IRollerDbContext> dbContextProvider,ILogger<RollerWorkOrderRecordAnalysisRepository> logger
        ,IGuidGenerator guidGenerator
        ,IDistributedCache<RollerWorkOrderRecordAnalysis> cache)
        : base(
            dbContextProvider)
    {
        _logger = logger;
        _guidGenerator = guidGenerator;
        _cache = cache;
    }

    public async Task<RollerWorkOrderRecordAnalysis> InsertOrUpdateAsync(Guid workOrderId, Guid roadId, double k, double l,
        RollerWorkOrderRecordType recordType, RollerLayerIndex layerIndex,
        double temperature, double speed, DateTime recordTime)
    {
        // Negative k or l above 15 is rejected with null before any other check.
        if (k < 0 || l > 15)
        {
            return null;
        }

        bool isValid = false;

        // A reading counts only inside the pass window. Compress needs a speed strictly between
        // 0.1 and 1 and a temperature above 80. Every other type needs a speed strictly between 1
        // and 5 and a temperature above 70.
        if (recordType==RollerWorkOrderRecordType.Compress && speed > 0.1 && speed <1 && temperature > 80)
        {
            isValid = true;
        }
        else if (recordType!=RollerWorkOrderRecordType.Compress &&speed > 1 && speed < 5 && temperature > 70)
        {
            isValid = true;
        }

        if (!isValid)
        {
            return null;
        }
        // Convert.ToInt32 rounds to nearest with ties to even, so k 1249 gives 1200, 1260 gives
        // 1300, 1250 gives 1200 and 1350 gives 1400.
        var k100 = Convert.ToInt32(k/100)*100;
        var direction = l >= 0 ? RollerDirection.Forward : RollerDirection.Backward;
        
        string key = $"{workOrderId}_{layerIndex}_{k100}_{direction}_{recordType}";
        var entity = await _cache.GetAsync(key).ConfigureAwait(false);
        // A gap of more than one day after the group's last reading opens a new row with Count 1
        // instead of extending the old one.
        if (entity==null|| entity.EndTime.AddDays(1)<recordTime)
        {
            entity = new RollerWorkOrderRecordAnalysis(_guidGenerator.Create(), CurrentTenant.Id, workOrderId, roadId,
                k100, direction, recordType, layerIndex, 1, temperature, speed, recordTime, recordTime);
            entity = await InsertAsync(entity).ConfigureAwait(false);
        }
        else
        {
            // Readings not later than the group's EndTime count as already seen and return the
            // cached row unchanged.
            if (recordTime <=entity.EndTime)
            {
                return entity;
            }
            entity.EndTime = recordTime;
            // Incremental mean: Count 3 at 90 plus a reading of 110 gives (270 + 110) / 4 = 95.
            // Count is raised only after both averages have used the old value.
            entity.Temperature = (entity.Temperature * entity.Count + temperature) / (entity.Count+ 1);
            entity.Speed = (entity.Speed * entity.Count + speed) / (entity.Count+ 1);
            entity.Count++;
            entity = await UpdateAsync(entity).ConfigureAwait(false);
        }
        // The entry expires 100 days after its last write, and the next qualifying reading then
        // starts a new row.
        await _cache.SetAsync(key, entity, new DistributedCacheEntryOptions()
        {
            AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(100)
        }).ConfigureAwait(false);
        
        return entity;
    }

    /// <summary>
    /// 插入或更新
    /// </summary>
    public async Task<RollerWorkOrderRecordAnalysis> InsertOrUpdateAsync(Guid workOrderId, Guid roadId, double k, double l,
        RollerWorkOrderRecordType recordType, RollerLayerIndex layerIndex,
        double temperature, double speed, DateTime recordTime, int count)
    {
        if (k < 0 || l > 15)
        {
            return null;
        }

        bool isValid = false;

        if (recordType==RollerWorkOrderRecordType.Compress && speed > 0.1 && speed <1 && temperature > 80)
        {
            isValid = true;
        }
        else if (recordType!=RollerWorkOrderRecordType.Compress &&speed > 1 && speed < 5 && temperature > 70)
        {
            isValid = true;
        }

        if (!isValid)
        {
            return null;
        }

        var k100 = Convert.ToInt32(k / 100) * 100;
        var direction = l >= 0 ? RollerDirection.Forward : RollerDirection.Backward;

        // This key adds roadId and uses colons, so it never matches a key built by the other
        // overload.
        string key = $"{workOrderId}:{roadId}:{layerIndex}:{k100}:{direction}:{recordType}";
        

        var entity = await _cache.GetAsync(key).ConfigureAwait(false);
        // There is no one-day gap rule here: only a missing cache entry starts a new row, seeded
        // with the given count.
        if (entity == null)
        {
            entity = new RollerWorkOrderRecordAnalysis(_guidGenerator.Create(), CurrentTenant.Id, workOrderId, roadId,
                k100, direction, recordType, layerIndex, count, temperature, speed, recordTime, recordTime);
            entity = await InsertAsync(entity).ConfigureAwait(false);
        }
        else
        {
            if (recordTime <= entity.EndTime)
            {
                return entity;
            }

            entity.EndTime = recordTime;
            // Weighted by count: Count 4 at 90 plus count 2 at 120 gives (360 + 240) / 6 = 100.
            entity.Temperature = (entity.Temperature * entity.Count + temperature * count) / (entity.Count + count);
            entity.Speed = (entity.Speed * entity.Count + speed * count) / (entity.Count + count);
            entity.Count += count;
            var json = JsonConvert.SerializeObject(entity);
            _logger.LogDebug(json);
            entity = await UpdateAsync(entity).ConfigureAwait(false);
        }

        await _cache.SetAsync(key, entity, new DistributedCacheEntryOptions()
        {
            AbsoluteExpirationRelativeToNow = TimeSpan.FromDays(100)
        }).ConfigureAwait(false);
        return entity;
    }
}
