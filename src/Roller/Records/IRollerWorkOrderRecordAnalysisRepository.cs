/*
 * Declares two InsertOrUpdateAsync overloads on the analysis repository. Each takes one reading
 * (work order, road, k, l, record type, layer, temperature, speed and time) and returns the stored
 * analysis; the second overload also takes a count.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Records;

public interface IRollerWorkOrderRecordAnalysisRepository : IRepository<RollerWorkOrderRecordAnalysis, Guid>
{
    Task<RollerWorkOrderRecordAnalysis> InsertOrUpdateAsync(Guid workOrderId, Guid roadId, double k, double l,
        RollerWorkOrderRecordType recordType, RollerLayerIndex layerIndex,
        double temperature, double speed, DateTime recordTime);

    /// <summary>
    /// The host calls the overload without count.
    /// </summary>
    Task<RollerWorkOrderRecordAnalysis> InsertOrUpdateAsync(Guid workOrderId, Guid roadId, double k, double l,
        RollerWorkOrderRecordType recordType, RollerLayerIndex layerIndex,
        double temperature, double speed, DateTime recordTime, int count);
}
