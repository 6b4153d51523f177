using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.WorkOrders
{
    /// <summary>
    /// 碾压机械: links a vehicle to a work order; the two ids are its key
    /// </summary>
    public class RollerWorkOrderVehicle : Entity
    {
        public Guid WorkOrderId { get; set; }

        public Guid VehicleId { get; set; }
    }
}
