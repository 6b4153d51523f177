using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.Bases
{
    /// <summary>
    /// 道路
    /// </summary>
    public class RollerRoad : Entity<Guid>
    {
    }
}
