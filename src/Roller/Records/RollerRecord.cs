/*
 * Defines a record row that holds a device number and the time the record was taken.
 */
using System;
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.Roller.Records;

/// <summary>
/// 压路机位置记录
/// </summary>
public class RollerRecord : Entity<Guid>
{
    public string DeviceNo { get; set; }

    public DateTime RecordTime { get; set; }
}
