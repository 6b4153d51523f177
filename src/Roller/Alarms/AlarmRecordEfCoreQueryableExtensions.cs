/*
 * Returns the alarm record query unchanged whether or not details are requested, so callers can
 * chain IncludeDetails without any eager loading being added.
 */
using System.Linq;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Alarms
{
    public static class AlarmRecordEfCoreQueryableExtensions
    {
        public static IQueryable<RollerAlarmRecord> IncludeDetails(this IQueryable<RollerAlarmRecord> queryable, bool include = true)
        {
            if (!include)
            {
                return queryable;
            }

            return queryable;
        }
    }
}
