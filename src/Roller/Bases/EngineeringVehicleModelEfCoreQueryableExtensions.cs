/*
 * Returns the engineering vehicle model query unchanged for both values of include, so
 * IncludeDetails can be chained without adding joins or eager loads.
 */
using System.Linq;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Bases
{
    public static class EngineeringVehicleModelEfCoreQueryableExtensions
    {
        public static IQueryable<EngineeringVehicleModel> IncludeDetails(this IQueryable<EngineeringVehicleModel> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable;
        }
    }
}
