/*
 * EF Core repository for RollerWorkOrderRoad whose only addition is routing detail queries through
 * IncludeDetails.
 */
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public class RollerWorkOrderRoadRepository : EfCoreRepository<IRollerDbContext,RollerWorkOrderRoad,Guid>, IRollerWorkOrderRoadRepository
    {
        public RollerWorkOrderRoadRepository(IDbContextProvider<IRollerDbContext> dbContextProvider) : base(dbContextProvider)
        {

        }

        public override async Task<IQueryable<RollerWorkOrderRoad>> WithDetailsAsync()
        {
            // IncludeDetails returns the queryable unchanged, so this is the plain queryable with
            // no related data loaded.
            return (await GetQueryableAsync().ConfigureAwait(false)).IncludeDetails();
        }
    }
}
