/*
 * Checks the work-order, work-order-vehicle, device and work-order-road repositories on a fresh
 * application. The tests cover a work-order lookup that reaches across tenants, cached values
 * refreshed by updates made through a repository, and answers from the database when a key is
 * unknown or a cache entry has expired.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.MultiTenancy;
using Xunit;
using Zalvotia.Ics.Roller.Bases;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Tests;

public class WorkOrderTests
{
    [Fact]
    public async Task A_work_order_is_found_across_tenants_and_refreshed_when_it_changes()
    {
        await using var app = await RollerApp.StartAsync();
        var workOrders = app.Get<IRollerWorkOrderRepository>();
        var tenants = app.Get<ICurrentTenant>();
        // Stored straight through the context: no change event, so nothing is cached yet.
        var db = app.Get<IRollerDbContext>();
        var workOrder = db.RollerWorkOrders.Add(new RollerWorkOrder { TenantId = Guid.NewGuid() }).Entity;
        await db.SaveChangesAsync();

        // Under another tenant the lookup still finds the row, and its own tenant id comes back
        // unchanged.
        using (tenants.Change(Guid.NewGuid()))
        {
            Assert.Equal(workOrder.TenantId, (await workOrders.GetCacheAsync(workOrder.Id)).TenantId);
        }

        // Outside the tenant block the work order is read again, changed and saved through the
        // repository.
        var changed = await workOrders.GetCacheAsync(workOrder.Id);
        changed.TenantId = Guid.NewGuid();
        await workOrders.UpdateAsync(changed);

        // The update refreshed the cached entry, so the new tenant id is read back.
        Assert.Equal(changed.TenantId, (await workOrders.GetCacheAsync(workOrder.Id)).TenantId);
    }

    [Fact]
    public async Task A_vehicle_moved_to_another_work_order_answers_the_new_id()
    {
        await using var app = await RollerApp.StartAsync();
        var links = app.Get<IRollerWorkOrderVehicleRepository>();
        var vehicle = await app.Get<IEngineeringVehicleRepository>().InsertAsync(new EngineeringVehicle { Code = "D6" });
        // D7 exists but is linked to no work order, so its lookup below answers null.
        await app.Get<IEngineeringVehicleRepository>().InsertAsync(new EngineeringVehicle { Code = "D7" });
        var first = await links.InsertAsync(new RollerWorkOrderVehicle { WorkOrderId = Guid.NewGuid(), VehicleId = vehicle.Id });

        // The lookup runs from a vehicle code to the id of the work order its link points at.
        Assert.Equal(first.WorkOrderId, await links.GetWorkOrderIdAsync("D6"));
        Assert.Null(await links.GetWorkOrderIdAsync("D7"));

        // After the old link is deleted and the vehicle linked to another work order, the code
        // answers the new id, not the one from the first lookup.
        await links.DeleteAsync(first);
        var second = await links.InsertAsync(new RollerWorkOrderVehicle { WorkOrderId = Guid.NewGuid(), VehicleId = vehicle.Id });

        Assert.Equal(second.WorkOrderId, await links.GetWorkOrderIdAsync("D6"));
    }

    [Fact]
    public async Task Devices_are_cached_by_number_and_listed_by_work_order()
    {
        await using var app = await RollerApp.StartAsync();
        var devices = app.Get<IRollerWorkOrderDeviceRepository>();
        var workOrderId = Guid.NewGuid();
        await devices.InsertAsync(new RollerWorkOrderDevice { DeviceNo = "P1", WorkOrderId = workOrderId });
        await devices.InsertAsync(new RollerWorkOrderDevice { DeviceNo = "P2", WorkOrderId = Guid.NewGuid() });

        // Devices are found by number, and P9, never inserted, answers null.
        Assert.Equal("P1", (await devices.GetCacheAsync("P1")).DeviceNo);
        Assert.Equal(workOrderId, await devices.GetWorkOrderIdAsync("P1"));
        Assert.Null(await devices.GetWorkOrderIdAsync("P9"));
        // The list holds only devices of this work order, so P2 is left out.
        var listed = Assert.Single(await devices.GetListAsync(workOrderId));
        Assert.Equal("P1", listed.DeviceNo);

        // Moving the device through an update refreshes its cached work order id and drops it from
        // the old work order's list.
        listed.WorkOrderId = Guid.NewGuid();
        await devices.UpdateAsync(listed);

        Assert.Equal(listed.WorkOrderId, await devices.GetWorkOrderIdAsync("P1"));
        Assert.Empty(await devices.GetListAsync(workOrderId));

        // Once the cache entry has expired, the database answers.
        app.UtcNow += TimeSpan.FromDays(366);
        // After 366 days of cache time the answer comes from the database and still matches the
        // update.
        Assert.Equal(listed.WorkOrderId, await devices.GetWorkOrderIdAsync("P1"));
    }

    [Fact]
    public async Task Work_order_roads_are_listed_with_their_details()
    {
        await using var app = await RollerApp.StartAsync();
        var roads = app.Get<IRollerWorkOrderRoadRepository>();
        var stored = await roads.InsertAsync(new RollerWorkOrderRoad());
        await roads.InsertAsync(new RollerWorkOrderRoad());

        // Both inserted rows come back from the details query.
        var listed = (await roads.WithDetailsAsync()).ToList();

        Assert.Equal(2, listed.Count);
        Assert.Contains(listed, road => road.Id == stored.Id);
    }
}
