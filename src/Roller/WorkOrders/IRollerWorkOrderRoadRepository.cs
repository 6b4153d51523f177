/*
 * Declares a Guid-keyed RollerWorkOrderRoad repository that adds no members.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public interface IRollerWorkOrderRoadRepository : IRepository<RollerWorkOrderRoad, Guid>
    {
    }
}
