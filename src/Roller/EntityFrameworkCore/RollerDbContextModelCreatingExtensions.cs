/*
 * Maps every Roller entity onto the EF Core model, naming each table from one prefix and schema.
 * The defaults come from RollerDbProperties, and the optional callback can change them before any
 * entity is configured. Each entity gets ABP's convention mapping. Some entities also get extra
 * indexes, and the work order vehicle link table gets a composite key. The table strings are the
 * real database names, so changing any one of them renames that table in the next migration.
 */
using System;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.WorkOrders;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Records;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public static class RollerDbContextModelCreatingExtensions
{
    public static void ConfigureRoller(
        this ModelBuilder builder,
        Action<RollerModelBuilderConfigurationOptions> optionsAction = null)
    {
        // Fails fast on a null builder, before any options are built.
        Check.NotNull(builder, nameof(builder));

        var options = new RollerModelBuilderConfigurationOptions(
            RollerDbProperties.DbTablePrefix,
            RollerDbProperties.DbSchema
        );

        // Runs before the entity mappings, so an overridden prefix or schema applies to every
        // table below.
        optionsAction?.Invoke(options);

        builder.Entity<RollerRecord>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerRecords", options.Schema);
            // Applies ABP's standard mappings for inherited base properties such as auditing and
            // extra-property fields.
            b.ConfigureByConvention();
            
            // Separate indexes on DeviceNo and RecordTime serve lookups by device and by time.
            b.HasIndex(x => x.DeviceNo);
            b.HasIndex(x => x.RecordTime);
        });

        builder.Entity<RollerRoad>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerRoads", options.Schema);
            b.ConfigureByConvention();
        });

        builder.Entity<EngineeringVehicleModel>(b =>
        {
            b.ToTable(options.TablePrefix + "EngineeringVehicleModels", options.Schema);
            b.ConfigureByConvention();
        });
        
        builder.Entity<EngineeringVehicle>(b =>
        {
            b.ToTable(options.TablePrefix + "EngineeringVehicles", options.Schema);
            b.ConfigureByConvention();
        });

        builder.Entity<RollerWorkOrder>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerWorkOrders", options.Schema);
            b.ConfigureByConvention();
        });
        builder.Entity<RollerWorkOrderVehicle>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerWorkOrderVehicles", options.Schema);
            b.ConfigureByConvention();
            // The key is the pair of work order and vehicle ids, so each vehicle can be linked to
            // a given work order only once.
            b.HasKey(e => new { e.WorkOrderId, e.VehicleId });
        });
        
        builder.Entity<RollerWorkOrderDevice>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerWorkOrderDevices", options.Schema);
            b.ConfigureByConvention();
        });
        builder.Entity<RollerAlarmSetting>(b =>
        {
            b.ToTable(options.TablePrefix + "AlarmSettings", options.Schema);
            b.ConfigureByConvention();
        });
        
        builder.Entity<RollerAlarmRecord>(b =>
        {
            b.ToTable(options.TablePrefix + "AlarmRecords", options.Schema);
            b.ConfigureByConvention();
            // One single-column index per commonly filtered field; each index is independent, not
            // a composite one.
            b.HasIndex(x => x.TenantId);
            b.HasIndex(x => x.WorkOrderId);
            b.HasIndex(x => x.DeviceId);
            b.HasIndex(x => x.LayerIndex);
            b.HasIndex(x => x.RecordType);
            b.HasIndex(x => x.AlarmType);
            b.HasIndex(x => x.AlarmTime);
            b.HasIndex(x => x.IsClosed);
        });
        
        builder.Entity<RollerWorkOrderRecordAnalysis>(b =>
        {
            // The table name is used exactly as spelled here.
            b.ToTable(options.TablePrefix + "RollerWorkOrderRecordAnalysiss", options.Schema);
            b.ConfigureByConvention();
        });

        builder.Entity<RollerWorkOrderK100Report>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerWorkOrderK100Reports", options.Schema);
            b.ConfigureByConvention();
        });
        builder.Entity<RollerWorkOrderRoad>(b =>
        {
            b.ToTable(options.TablePrefix + "RollerWorkOrderRoads", options.Schema);
            b.ConfigureByConvention();
        });
    }
}
