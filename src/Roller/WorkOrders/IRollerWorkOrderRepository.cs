/*
 * Declares the RollerWorkOrder repository, adding a cached read by id.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public interface IRollerWorkOrderRepository : IRepository<RollerWorkOrder, Guid>
    {
        Task<RollerWorkOrder> GetCacheAsync(Guid id);
    }
}
