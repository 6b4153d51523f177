/*
 * Gives alarm-setting queries an IncludeDetails hook that returns the query unchanged whatever
 * include is, so no related data loads.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Alarms
{
    public static class AlarmSettingEfCoreQueryableExtensions
    {
        public static IQueryable<RollerAlarmSetting> IncludeDetails(this IQueryable<RollerAlarmSetting> queryable, bool include = true)
        {
            return queryable;
        }
    }
}
