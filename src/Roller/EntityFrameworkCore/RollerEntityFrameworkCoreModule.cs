/*
 * Registers the Roller DbContext and binds each listed entity to its custom repository class. The
 * DependsOn attributes make ABP load the Roller domain, EF Core and Dapper modules before this
 * one. As a result, a repository injected for one of these entities resolves to the custom type
 * listed here.
 */
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.WorkOrders;
using Zalvotia.Ics.Roller.Records;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Dapper;
using Volo.Abp.Modularity;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

[DependsOn(
    typeof(RollerDomainModule),
    typeof(AbpEntityFrameworkCoreModule)
    )]
[DependsOn(
    typeof(AbpDapperModule)
)]
public class RollerEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // The options lambda runs when the DbContext is registered, so the AddRepository mappings
        // are in place before any repository is resolved.
        context.Services.AddAbpDbContext<RollerDbContext>(options =>
        {
            // Each line swaps ABP's generic repository for the named class whenever a repository
            // of that entity is requested.
            options.AddRepository<RollerRecord, RollerRecordRepository>();
            options.AddRepository<RollerRoad, RollerRoadRepository>();
            options.AddRepository<EngineeringVehicleModel, EngineeringVehicleModelRepository>();
            options.AddRepository<EngineeringVehicle, EngineeringVehicleRepository>();
            options.AddRepository<RollerWorkOrder, RollerWorkOrderRepository>();
            options.AddRepository<RollerWorkOrderVehicle, RollerWorkOrderVehicleRepository>();  
            options.AddRepository<RollerAlarmSetting, RollerAlarmSettingRepository>();
            options.AddRepository<RollerAlarmRecord, RollerAlarmRecordRepository>();
            options.AddRepository<RollerWorkOrderRecordAnalysis, RollerWorkOrderRecordAnalysisRepository>();
            options.AddRepository<RollerWorkOrderK100Report,RollerWorkOrderK100ReportRepository>();
            options.AddRepository<RollerWorkOrderRoad, RollerWorkOrderRoadRepository>();
        });
    }
}
