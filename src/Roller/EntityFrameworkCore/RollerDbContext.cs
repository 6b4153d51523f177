/*
 * Maps the Roller entities to EF Core through eleven DbSets: records, roads, vehicles and vehicle
 * models, work orders with their vehicles and roads, alarm settings and records, analyses and K100
 * reports. The options come from dependency injection, so the host picks the provider, and when EF
 * Core builds the model, ConfigureRoller adds the table mappings after the base configuration.
 */
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

/// <summary>
/// When IRollerDbContext derives from IEfCoreDbContext, AddAbpDbContext registers it as scoped, so
/// resolving it gives this same instance within a scope.
/// </summary>
public class RollerDbContext : AbpDbContext<RollerDbContext>, IRollerDbContext
{
    public DbSet<RollerRecord> RollerRecords { get; set; }
    public DbSet<RollerRoad> RollerRoads { get; set; }
    public DbSet<EngineeringVehicleModel> EngineeringVehicleModels { get; set; }
    public DbSet<EngineeringVehicle> EngineeringVehicles { get; set; }
    public DbSet<RollerWorkOrder> RollerWorkOrders { get; set; }
    public DbSet<RollerWorkOrderVehicle> RollerWorkOrderVehicles { get; set; }
    public DbSet<RollerAlarmSetting> RollerAlarmSettings { get; set; }
    public DbSet<RollerAlarmRecord> AlarmRecords { get; set; }
    public DbSet<RollerWorkOrderRecordAnalysis> RollerWorkOrderRecordAnalysiss { get; set; }
    public DbSet<RollerWorkOrderK100Report> RollerWorkOrderK100Reports { get; set; }
    public DbSet<RollerWorkOrderRoad> RollerWorkOrderRoads { get; set; }

    public RollerDbContext(DbContextOptions<RollerDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        builder.ConfigureRoller();
    }
}
