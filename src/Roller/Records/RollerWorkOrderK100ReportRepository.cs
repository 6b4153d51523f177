/*
 * Entity Framework Core repository for RollerWorkOrderK100Report over the roller database context,
 * inheriting ABP's standard repository operations.
 */
using System;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Records;

public class RollerWorkOrderK100ReportRepository: EfCoreRepository<IRollerDbContext,RollerWorkOrderK100Report,Guid>,IRollerWorkOrderK100ReportRepository
{
    private readonly IDistributedCache<RollerWorkOrderK100Report> _cache;

    /// <summary>
    /// The context provider goes to the base repository, and the cache is kept in _cache.
    /// </summary>
    public RollerWorkOrderK100ReportRepository(IDbContextProvider<IRollerDbContext> dbContextProvider, IDistributedCache<RollerWorkOrderK100Report> cache) : base(dbContextProvider)
    {
        _cache = cache;
    }
}
