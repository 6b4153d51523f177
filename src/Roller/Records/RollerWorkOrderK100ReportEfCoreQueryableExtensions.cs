/*
 * Query hook for report entities that returns the given queryable as it is.
 */
using System.Linq;

namespace Zalvotia.Ics.Roller.Records;

public static class RollerWorkOrderK100ReportEfCoreQueryableExtensions
{
    public static IQueryable<RollerWorkOrderK100Report> IncludeDetails(
        this IQueryable<RollerWorkOrderK100Report> queryable, bool include = true)
    {
        return
            queryable;
    }
}
