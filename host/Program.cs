// The example host: loads the Roller module on SQLite, creates the tables and stores one reading.
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Volo.Abp;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Host;

/// <summary>
/// DependsOn makes ABP load RollerEntityFrameworkCoreModule and its dependencies and configure them
/// before this module.
/// </summary>
[DependsOn(typeof(RollerEntityFrameworkCoreModule))]
public class RollerHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // AbpDbContextOptions keeps a single configurer, so SQLite applies to every context
        // registered through AddAbpDbContext, each with its own named connection string.
        Configure<AbpDbContextOptions>(options => options.Configure((builder, connectionString) => builder.UseSqlite(connectionString)));
    }
}

public static class Program
{
    public static async Task Main(string[] args)
    {
        using var application = await StartAsync(args);

        var analysis = await application.ServiceProvider.GetRequiredService<IRollerWorkOrderRecordAnalysisRepository>()
            .InsertOrUpdateAsync(Guid.NewGuid(), Guid.NewGuid(), 1250, 3.5, RollerWorkOrderRecordType.Compress,
                RollerLayerIndex.Layer1, 120, 0.5, DateTime.Now);
        // Json.NET writes every public property of the returned analysis, including those with
        // private setters.
        Console.WriteLine(JsonConvert.SerializeObject(analysis));

        // Modules are shut down here, before the using declaration disposes the application.
        await application.ShutdownAsync();
    }

    /// <summary>
    /// Creates and initializes the application and creates its tables. Command-line arguments such
    /// as --ConnectionStrings:Roller="Data Source=other.db" override appsettings.json.
    /// </summary>
    public static async Task<IAbpApplicationWithInternalServiceProvider> StartAsync(string[] args,
        Action<IServiceCollection> configureServices = null)
    {
        var application = await AbpApplicationFactory.CreateAsync<RollerHostModule>(options =>
        {
            // appsettings.json is then read from the output folder, not from the current
            // directory.
            options.Configuration.BasePath = AppContext.BaseDirectory;
            options.Configuration.CommandLineArgs = args;
            configureServices?.Invoke(options.Services);
        });
        // Initialization builds the service provider, so it has to come before any use of
        // ServiceProvider below.
        await application.InitializeAsync();
        // EnsureCreatedAsync builds the schema only when the database has no tables yet; a
        // database that already exists is left unchanged, so later model changes are not applied
        // to it.
        await application.ServiceProvider.GetRequiredService<RollerDbContext>().Database.EnsureCreatedAsync();
        return application;
    }
}
