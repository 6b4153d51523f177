using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Zalvotia.Ics.Roller.Records
{
    /// <summary>
    /// RollerRecord扩展
    /// </summary>
    public static class RollerRecordEfCoreQueryableExtensions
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
        public static IQueryable<RollerRecord> IncludeDetails(this IQueryable<RollerRecord> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }
            return queryable;
        }
    }
}
