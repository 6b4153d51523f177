/*
 * Declares the RollerRecord repository with a cached read and a cached store, both keyed by device
 * number.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerRecordRepository : IRepository<RollerRecord, Guid>
{
    Task<RollerRecord> GetCacheAsync(string deviceNo);

    Task SetCacheAsync(string deviceNo, RollerRecord entity);
}
