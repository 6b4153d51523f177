/*
 * Checks the road, vehicle, vehicle-model and K100 report repositories against a fresh
 * application, chiefly which cached lookups survive a change made through a repository and which
 * are evicted.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.Records;

namespace Zalvotia.Ics.Roller.Tests;

public class BaseTests
{
    [Fact]
    public async Task Roads_are_cached_per_device_and_loaded_once_per_id()
    {
        await using var app = await RollerApp.StartAsync();
        var roads = app.Get<IRollerRoadRepository>();
        var road = await roads.InsertAsync(new RollerRoad());

        // Roads are cached under a device number the caller chooses; D2 was never set, so it reads
        // null.
        await roads.SetCacheAsync("D1", road);
        Assert.Equal(road.Id, (await roads.GetCacheAsync("D1")).Id);
        Assert.Null(await roads.GetCacheAsync("D2"));

        Assert.Equal(road.Id, (await roads.GetCacheAsync(road.Id)).Id);
        // After the delete the lookup by id still returns the road, so the earlier read by id
        // cached it and the delete does not evict that entry.
        await roads.DeleteAsync(road);
        Assert.Equal(road.Id, (await roads.GetCacheAsync(road.Id)).Id);
    }

    [Fact]
    public async Task Vehicles_are_found_by_code_and_evicted_from_the_cache_when_they_change()
    {
        await using var app = await RollerApp.StartAsync();
        var vehicles = app.Get<IEngineeringVehicleRepository>();
        var vehicle = await vehicles.InsertAsync(new EngineeringVehicle { Code = "V1" });

        // Lookup by code goes to the database; an unknown code answers null.
        Assert.Equal(vehicle.Id, (await vehicles.GetAsync("V1")).Id);
        Assert.Null(await vehicles.GetAsync("V9"));
        Assert.Equal("V1", (await vehicles.GetCacheAsync(vehicle.Id)).Code);
        Assert.Equal(vehicle.Id, (await vehicles.GetCacheAsync("V1")).Id);

        var cached = await vehicles.GetCacheAsync(vehicle.Id);
        cached.Code = "V0";
        // Updating through the repository evicts the entry under the id, so the next read shows
        // the new code V0.
        await vehicles.UpdateAsync(cached);
        Assert.Equal("V0", (await vehicles.GetCacheAsync(vehicle.Id)).Code);

        // The entry under V1 still holds the vehicle until a vehicle with that code changes.
        var other = await vehicles.InsertAsync(new EngineeringVehicle { Code = "V1" });
        // Inserting another vehicle with code V1 evicts the entry under that code, so the lookup
        // now returns the new vehicle.
        Assert.Equal(other.Id, (await vehicles.GetCacheAsync("V1")).Id);
    }

    [Fact]
    public async Task Vehicle_models_and_K100_reports_are_read_back()
    {
        await using var app = await RollerApp.StartAsync();
        var models = app.Get<IEngineeringVehicleModelRepository>();
        var reports = app.Get<IRollerWorkOrderK100ReportRepository>();

        // These two repositories are only checked for reading back an inserted row by its id.
        var model = await models.InsertAsync(new EngineeringVehicleModel());
        var report = await reports.InsertAsync(new RollerWorkOrderK100Report());

        Assert.Equal(model.Id, (await models.GetAsync(model.Id)).Id);
        Assert.Equal(report.Id, (await reports.GetAsync(report.Id)).Id);
    }
}
