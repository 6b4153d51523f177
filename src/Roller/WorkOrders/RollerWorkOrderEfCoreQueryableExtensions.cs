using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// RollerWorkOrder扩展
    /// </summary>
    public static class RollerWorkOrderEfCoreQueryableExtensions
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
        public static IQueryable<RollerWorkOrder> IncludeDetails(this IQueryable<RollerWorkOrder> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }
            return queryable;
        }
    }
}
