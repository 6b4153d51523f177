/*
 * Returns the road query unchanged whether include is true or false, so IncludeDetails adds no
 * eager loading.
 */
using System.Linq;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Bases
{
    public static class RollerRoadEfCoreQueryableExtensions
    {
        public static IQueryable<RollerRoad> IncludeDetails(this IQueryable<RollerRoad> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable;
        }
    }
}
