/*
 * Returns the engineering vehicle query unchanged for both values of include, so chaining
 * IncludeDetails adds no eager loading and changes no results.
 */
using System.Linq;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Bases
{
    public static class EngineeringVehicleEfCoreQueryableExtensions
    {
        public static IQueryable<EngineeringVehicle> IncludeDetails(this IQueryable<EngineeringVehicle> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable;
        }
    }
}
