/*
 * Declares a RollerWorkOrderVehicle repository without a key type, so it has no GetAsync by id,
 * plus a work order lookup by device number.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public interface IRollerWorkOrderVehicleRepository : IRepository<RollerWorkOrderVehicle>
    {
        Task<Guid?> GetWorkOrderIdAsync(string deviceNo);
    }
}
