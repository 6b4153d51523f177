using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.Bases
{
    /// <summary>
    /// 碾车
    /// </summary>
    public class EngineeringVehicle : Entity<Guid>
    {
        /// <summary>
        /// 编号, the number of the device on the vehicle
        /// </summary>
        public string Code { get; set; }
    }
}
