/*
 * Declares a Guid-keyed EngineeringVehicleModel repository that adds no members.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Bases
{
    public interface IEngineeringVehicleModelRepository : IRepository<EngineeringVehicleModel, Guid>
    {
    }
}
