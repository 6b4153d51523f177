/*
 * Declares the work-order device repository: a cached read by device number, all devices of one
 * work order, and a nullable work order id looked up by device number.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    public interface IRollerWorkOrderDeviceRepository : IRepository<RollerWorkOrderDevice, Guid>
    {
        Task<RollerWorkOrderDevice> GetCacheAsync(string deviceNo);

        Task<List<RollerWorkOrderDevice>> GetListAsync(Guid workOrderId);

        Task<Guid?> GetWorkOrderIdAsync(string deviceNo);
    }
}
