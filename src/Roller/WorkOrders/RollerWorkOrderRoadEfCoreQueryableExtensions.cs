using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// RollerWorkOrderRoad扩展
    /// </summary>
    public static class RollerWorkOrderRoadEfCoreQueryableExtensions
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
        public static IQueryable<RollerWorkOrderRoad> IncludeDetails(this IQueryable<RollerWorkOrderRoad> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }
            return queryable;
        }
    }
}
