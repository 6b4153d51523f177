/*
 * Provides the Guid-keyed EF Core repository for engineering vehicle models over IRollerDbContext;
 * it adds no members, so its queries and writes come from the ABP base repository.
 */
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using System.Linq.Expressions;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp;
using System;
using Zalvotia.Ics.Roller.Bases;
namespace Zalvotia.Ics.Roller.Bases
{
    public class EngineeringVehicleModelRepository : EfCoreRepository<IRollerDbContext, EngineeringVehicleModel, Guid>, IEngineeringVehicleModelRepository
    {
        /// <summary>
        /// Only the context provider is injected; it supplies the DbContext for the current unit of
        /// work.
        /// </summary>
        public EngineeringVehicleModelRepository(IDbContextProvider<IRollerDbContext> dbContextProvider)
            : base(dbContextProvider)
        {
        }
    }
}
