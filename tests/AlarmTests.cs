/*
 * Exercises the alarm-setting and alarm-record caches through the repositories that the running
 * application resolves. Settings are written either straight through the database context, which
 * raises no change event, or through a repository, whose inserts and deletes the cache then
 * follows. Reads are made under a changed current tenant to show that these lookups reach across
 * tenants. The record tests move the cache clock on RollerApp to walk each entry up to its
 * lifetime and just past it.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.MultiTenancy;
using Xunit;
using Zalvotia.Ics.Roller.Alarms;
using Zalvotia.Ics.Roller.EntityFrameworkCore;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Tests;

public class AlarmTests
{
    [Fact]
    public async Task A_layer_setting_is_read_once_from_the_database_then_replaced_by_changes()
    {
        await using var app = await RollerApp.StartAsync();
        var settings = app.Get<IRollerAlarmSettingRepository>();
        var workOrderId = Guid.NewGuid();
        // Stored straight through the context, for another tenant: no change event.
        var db = app.Get<IRollerDbContext>();
        // The row gets a random tenant, so it matches neither the tenant set below nor the empty
        // tenant outside that block.
        var stored = db.RollerAlarmSettings.Add(new RollerAlarmSetting
        {
            TenantId = Guid.NewGuid(), WorkOrderId = workOrderId, LayerIndex = RollerLayerIndex.Layer1, RecordType = RollerWorkOrderRecordType.Compress
        }).Entity;
        await db.SaveChangesAsync();

        // Under a fresh tenant the first read still returns the row, so this lookup is not
        // narrowed to the current tenant, and the read leaves the value cached.
        using (app.Get<ICurrentTenant>().Change(Guid.NewGuid()))
        {
            Assert.Equal(stored.Id, (await settings.GetCacheAsync(workOrderId, RollerLayerIndex.Layer1, RollerWorkOrderRecordType.Compress)).Id);
        }
        // Layer2 has no row, so the layer is part of the lookup key.
        Assert.Null(await settings.GetCacheAsync(workOrderId, RollerLayerIndex.Layer2, RollerWorkOrderRecordType.Compress));
        // The row is removed straight through the context, yet the next read still returns it: the
        // answer comes from the cache filled above, not from a new query.
        db.RollerAlarmSettings.Remove(stored);
        await db.SaveChangesAsync();
        Assert.Equal(stored.Id, (await settings.GetCacheAsync(workOrderId, RollerLayerIndex.Layer1, RollerWorkOrderRecordType.Compress)).Id);

        // Inserting through the repository replaces the cached entry for the same work order,
        // layer and record type.
        var changed = await settings.InsertAsync(new RollerAlarmSetting
        {
            WorkOrderId = workOrderId, LayerIndex = RollerLayerIndex.Layer1, RecordType = RollerWorkOrderRecordType.Compress
        });

        Assert.Equal(changed.Id, (await settings.GetCacheAsync(workOrderId, RollerLayerIndex.Layer1, RollerWorkOrderRecordType.Compress)).Id);

        // After a repository delete the read answers null, although the cache held a value before.
        await settings.DeleteAsync(changed);
        Assert.Null(await settings.GetCacheAsync(workOrderId, RollerLayerIndex.Layer1, RollerWorkOrderRecordType.Compress));
    }

    [Fact]
    public async Task A_record_type_setting_is_served_only_after_it_changes()
    {
        await using var app = await RollerApp.StartAsync();
        var settings = app.Get<IAlarmSettingRepository>();
        var workOrderId = Guid.NewGuid();
        // A record-type setting that has never changed reads null, even though the layer setting
        // above was loaded from the database on its first read.
        Assert.Null(await settings.GetCacheAsync(workOrderId, RollerWorkOrderRecordType.Pave));

        RollerAlarmSetting changed;
        // Inserted under another tenant, yet served below outside that tenant.
        using (app.Get<ICurrentTenant>().Change(Guid.NewGuid()))
        {
            changed = await settings.InsertAsync(new RollerAlarmSetting { WorkOrderId = workOrderId, RecordType = RollerWorkOrderRecordType.Pave });
        }

        Assert.Equal(changed.Id, (await settings.GetCacheAsync(workOrderId, RollerWorkOrderRecordType.Pave)).Id);
        // The record type is part of the key, so Compress finds nothing for a Pave setting.
        Assert.Null(await settings.GetCacheAsync(workOrderId, RollerWorkOrderRecordType.Compress));

        await settings.DeleteAsync(changed);
        Assert.Null(await settings.GetCacheAsync(workOrderId, RollerWorkOrderRecordType.Pave));
    }

    [Fact]
    public async Task The_latest_alarm_per_device_and_type_lives_for_its_interval()
    {
        await using var app = await RollerApp.StartAsync();
        var alarms = app.Get<IRollerAlarmRecordRepository>();
        // Both records share device and alarm type, so they share one cache key; IsClosed tells
        // them apart.
        var earlier = new RollerAlarmRecord { DeviceNo = "A1", AlarmType = RollerWorkOrderAlarmType.Speed };
        var later = new RollerAlarmRecord { DeviceNo = "A1", AlarmType = RollerWorkOrderAlarmType.Speed, IsClosed = true };

        // The second call overwrites the first entry, which the IsClosed check below shows.
        await alarms.SetCacheAsync(earlier, 300);
        await alarms.SetCacheAsync(later, 300);
        Assert.True((await alarms.GetCacheAsync("A1", RollerWorkOrderAlarmType.Speed)).IsClosed);
        Assert.Null(await alarms.GetCacheAsync("A1", RollerWorkOrderAlarmType.Temperature));
        // At 299 seconds of a 300-second lifetime the entry is still there; 2 seconds more, 301 in
        // all, and it has expired.
        app.UtcNow += TimeSpan.FromSeconds(299);
        Assert.NotNull(await alarms.GetCacheAsync("A1", RollerWorkOrderAlarmType.Speed));
        app.UtcNow += TimeSpan.FromSeconds(2);
        Assert.Null(await alarms.GetCacheAsync("A1", RollerWorkOrderAlarmType.Speed));

        // Below one second the entry lives 60 seconds.
        await alarms.SetCacheAsync(earlier, 0);
        // A lifetime of 0 gives 60 seconds: present at 59 seconds, gone at 61.
        app.UtcNow += TimeSpan.FromSeconds(59);
        Assert.NotNull(await alarms.GetCacheAsync("A1", RollerWorkOrderAlarmType.Speed));
        app.UtcNow += TimeSpan.FromSeconds(2);
        Assert.Null(await alarms.GetCacheAsync("A1", RollerWorkOrderAlarmType.Speed));
    }

    [Fact]
    public async Task The_older_alarm_cache_keeps_an_alarm_for_one_minute()
    {
        await using var app = await RollerApp.StartAsync();
        var alarms = app.Get<IAlarmRecordRepository>();
        // No lifetime is passed here; the checks below show the entry lives 60 seconds, present at
        // 59 and gone at 61.
        await alarms.SetCacheAsync(new RollerAlarmRecord { DeviceNo = "A2", AlarmType = RollerWorkOrderAlarmType.Temperature });

        Assert.Equal("A2", (await alarms.GetCacheAsync("A2", RollerWorkOrderAlarmType.Temperature)).DeviceNo);
        Assert.Null(await alarms.GetCacheAsync("A2", RollerWorkOrderAlarmType.Speed));
        app.UtcNow += TimeSpan.FromSeconds(59);
        Assert.NotNull(await alarms.GetCacheAsync("A2", RollerWorkOrderAlarmType.Temperature));
        app.UtcNow += TimeSpan.FromSeconds(2);
        Assert.Null(await alarms.GetCacheAsync("A2", RollerWorkOrderAlarmType.Temperature));
    }
}
