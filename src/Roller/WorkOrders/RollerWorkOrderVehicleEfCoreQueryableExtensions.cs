/*
 * Lets callers ask for RollerWorkOrderVehicle details the same way as for the other Roller
 * entities.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// RollerWorkOrderVehicle扩展
    /// </summary>
    public static class RollerWorkOrderVehicleEfCoreQueryableExtensions
    {
        /// <summary>
        /// 加载子集合
        /// </summary>
        /// <remarks>
        /// Include
        /// </remarks>
        /// <param name="queryable"></param>
        /// <param name="include"></param>
        /// <returns></returns>
        public static IQueryable<RollerWorkOrderVehicle> IncludeDetails(this IQueryable<RollerWorkOrderVehicle> queryable, bool include = true)
        {
            // Both branches return the queryable as given, so the result is identical whatever
            // include is.
            if (!include)
            {
                return queryable;
            }
            return queryable;
        }
    }
}
