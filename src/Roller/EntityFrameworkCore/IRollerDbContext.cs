/*
 * Declares the tables the roller data layer works with: roads, vehicle models and vehicles, work
 * orders with their vehicles and roads, alarm settings and records, record analyses, K100 reports
 * and cached records. Repositories depend on this interface rather than a concrete context, as
 * both alarm repositories do through their context provider.
 */
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore
{
    /// <summary>
    /// The context takes its connection from the connection string named Roller instead of the
    /// default one.
    /// </summary>
    [ConnectionStringName("Roller")]
    public interface IRollerDbContext : IEfCoreDbContext
    {
        //缓存记录
        DbSet<RollerRecord> RollerRecords { get; set; }

        //道路库
		DbSet<RollerRoad> RollerRoads { get; set; }

        //碾车型号库
        DbSet<EngineeringVehicleModel> EngineeringVehicleModels { get; set; }

        //碾压碾车库
        DbSet<EngineeringVehicle> EngineeringVehicles { get; set; }
        //碾压工单
        DbSet<RollerWorkOrder> RollerWorkOrders { get; set; }
        //碾压机械
        DbSet<RollerWorkOrderVehicle> RollerWorkOrderVehicles { get; set; } 
        //碾压告警设置
        DbSet<RollerAlarmSetting> RollerAlarmSettings { get; set; }
        //碾压告警记录
        DbSet<RollerAlarmRecord> AlarmRecords { get; set; }
        //碾压记录分析
        DbSet<RollerWorkOrderRecordAnalysis> RollerWorkOrderRecordAnalysiss { get; set; }
        //K100报表
        DbSet<RollerWorkOrderK100Report> RollerWorkOrderK100Reports { get; set; }

        //压路机工单道路(道路 和 工单数量)
        DbSet<RollerWorkOrderRoad> RollerWorkOrderRoads { get; set; }

    }
}
