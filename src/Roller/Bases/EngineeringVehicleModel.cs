using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.Bases
{
    /// <summary>
    /// 碾车型号
    /// </summary>
    public class EngineeringVehicleModel : Entity<Guid>
    {
    }
}
