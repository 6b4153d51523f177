using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.Records;

/// <summary>
/// K100报表
/// </summary>
public class RollerWorkOrderK100Report : Entity<Guid>
{
}
