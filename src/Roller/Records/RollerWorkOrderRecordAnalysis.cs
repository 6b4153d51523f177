/*
 * Defines an analysis row whose identifying fields (tenant, work order, road, K100, direction,
 * record type, layer and start time) are set only through the constructor and cannot change
 * afterwards. Count, Temperature, Speed and EndTime keep public setters, so the stored row can be
 * updated in place as readings arrive. The constructor copies each argument into the property of
 * the same name.
 */
using System;
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Records;

/// <summary>
/// 碾压记录分析: the running means of one group of readings
/// </summary>
public class RollerWorkOrderRecordAnalysis : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; private set; }
    public Guid WorkOrderId { get; private set; }
    public Guid RoadId { get; private set; }
    public int K100 { get; private set; }
    public RollerDirection Direction { get; private set; }
    public RollerWorkOrderRecordType RecordType { get; private set; }
    public RollerLayerIndex LayerIndex { get; private set; }
    public int Count { get; set; }
    public double Temperature { get; set; }
    public double Speed { get; set; }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; set; }

    /// <summary>
    /// Lets EF Core and the JSON cache, whose settings allow non-public default constructors,
    /// create an instance without arguments.
    /// </summary>
    protected RollerWorkOrderRecordAnalysis()
    {
    }

    public RollerWorkOrderRecordAnalysis(Guid id, Guid? tenantId, Guid workOrderId, Guid roadId, int k100,
        RollerDirection direction, RollerWorkOrderRecordType recordType, RollerLayerIndex layerIndex, int count,
        double temperature, double speed, DateTime startTime, DateTime endTime)
        : base(id)
    {
        TenantId = tenantId;
        WorkOrderId = workOrderId;
        RoadId = roadId;
        K100 = k100;
        Direction = direction;
        RecordType = recordType;
        LayerIndex = layerIndex;
        Count = count;
        Temperature = temperature;
        Speed = speed;
        StartTime = startTime;
        EndTime = endTime;
    }
}
