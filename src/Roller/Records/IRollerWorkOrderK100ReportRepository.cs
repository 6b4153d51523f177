/*
 * Declares a Guid-keyed RollerWorkOrderK100Report repository that adds nothing to the base
 * contract.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerWorkOrderK100ReportRepository : IRepository<RollerWorkOrderK100Report, Guid>
{
}
