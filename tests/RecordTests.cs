/*
 * Checks the latest-record cache and the record-analysis repository, whose InsertOrUpdateAsync
 * either drops a reading, opens a new analysis row or folds the reading into an existing one. Each
 * rule is driven through the single-reading form and, where it matters, through the batch form
 * that takes a count. The tests trace counts, averages and end times through successive calls with
 * known numbers.
 */
using System;
using System.Threading.Tasks;
using Xunit;
using Zalvotia.Ics.Roller.Enums;
using Zalvotia.Ics.Roller.Records;
using Zalvotia.Ics.Roller.WorkOrders;

namespace Zalvotia.Ics.Roller.Tests;

public class RecordTests
{
    /// <summary>
    /// A fixed base time, so every time in these tests is an exact offset from it.
    /// </summary>
    private static readonly DateTime Start = new(2026, 5, 1, 8, 0, 0);

    [Fact]
    public async Task An_inserted_record_is_its_devices_latest_until_replaced()
    {
        await using var app = await RollerApp.StartAsync();
        var records = app.Get<IRollerRecordRepository>();

        // Inserting makes the record its device's cached latest without a separate SetCacheAsync
        // call.
        var inserted = await records.InsertAsync(new RollerRecord { DeviceNo = "R1", RecordTime = Start });

        Assert.Equal(inserted.Id, (await records.GetCacheAsync("R1")).Id);
        Assert.Equal(Start, (await records.GetAsync(inserted.Id)).RecordTime);
        Assert.Null(await records.GetCacheAsync("R2"));
        // SetCacheAsync overwrites the entry for R1, as the newer RecordTime read back shows.
        await records.SetCacheAsync("R1", new RollerRecord { DeviceNo = "R1", RecordTime = Start.AddMinutes(1) });
        Assert.Equal(Start.AddMinutes(1), (await records.GetCacheAsync("R1")).RecordTime);
    }

    [Fact]
    public async Task Readings_outside_the_range_or_their_types_window_are_dropped_by_both_forms()
    {
        await using var app = await RollerApp.StartAsync();
        var analyses = app.Get<IRollerWorkOrderRecordAnalysisRepository>();
        var workOrderId = Guid.NewGuid();

        // A null count runs the single-reading form and 3 runs the batch form; both must reject
        // and accept the same readings.
        foreach (var count in new int?[] { null, 3 })
        {
            Task<RollerWorkOrderRecordAnalysis> Read(double k, double l, RollerWorkOrderRecordType type, double temperature, double speed) =>
                count == null
                    ? analyses.InsertOrUpdateAsync(workOrderId, Guid.NewGuid(), k, l, type, RollerLayerIndex.Layer1, temperature, speed, Start)
                    : analyses.InsertOrUpdateAsync(workOrderId, Guid.NewGuid(), k, l, type, RollerLayerIndex.Layer1, temperature, speed, Start, count.Value);

            // A negative k is out of range and gives null.
            Assert.Null(await Read(-1, 0, RollerWorkOrderRecordType.Compress, 90, 0.5));
            // An l of 15.1 is rejected while 15 passes below, so 15 is the highest l accepted
            // here.
            Assert.Null(await Read(100, 15.1, RollerWorkOrderRecordType.Compress, 90, 0.5));
            // Compress passes slow and above 80 degrees; the other types faster and above 70.
            Assert.NotNull(await Read(200, 15, RollerWorkOrderRecordType.Compress, 85, 0.5));
            Assert.Null(await Read(300, 0, RollerWorkOrderRecordType.Pave, 85, 0.5));
            Assert.NotNull(await Read(400, 0, RollerWorkOrderRecordType.Pave, 75, 2));
            // 75 degrees at speed 2 passes for Pave but fails for Compress.
            Assert.Null(await Read(500, 0, RollerWorkOrderRecordType.Compress, 75, 2));
        }
    }

    [Fact]
    public async Task Readings_are_grouped_and_averaged_and_a_day_long_gap_opens_a_new_row()
    {
        await using var app = await RollerApp.StartAsync();
        var analyses = app.Get<IRollerWorkOrderRecordAnalysisRepository>();
        var workOrderId = Guid.NewGuid();
        Task<RollerWorkOrderRecordAnalysis> Read(double k, double l, double temperature, double speed, DateTime time) =>
            analyses.InsertOrUpdateAsync(workOrderId, Guid.NewGuid(), k, l, RollerWorkOrderRecordType.Compress,
                RollerLayerIndex.Layer1, temperature, speed, time);

        // k 1250 rounds to K100 1200 and l 2 gives Forward, in a new row with count 1.
        var first = await Read(1250, 2, 90, 0.4, Start);
        Assert.Equal((1200, RollerDirection.Forward, 1), (first.K100, first.Direction, first.Count));

        // 1150 also rounds to 1200 (ties to even): the same group.
        var second = await Read(1150, 0, 110, 0.6, Start.AddMinutes(1));
        Assert.Equal(first.Id, second.Id);
        // Averages over two readings: (90 + 110) / 2 = 100 degrees and (0.4 + 0.6) / 2 = 0.5
        // speed, while EndTime moves to the second reading's time.
        Assert.Equal((2, 100d, 0.5, Start.AddMinutes(1)), (second.Count, second.Temperature, second.Speed, second.EndTime));
        // Reading the row back from the database shows the update was saved, not only returned.
        var stored = await analyses.GetAsync(first.Id);
        Assert.Equal((2, 100d), (stored.Count, stored.Temperature));

        // A reading at the row's current EndTime is ignored: count stays 2 and temperature 100,
        // despite 200 degrees.
        var repeated = await Read(1200, 0, 200, 0.9, Start.AddMinutes(1));
        Assert.Equal((2, 100d), (repeated.Count, repeated.Temperature));

        // A negative l does not join the first row, so the sign of l splits groups.
        Assert.NotEqual(first.Id, (await Read(1200, -1, 90, 0.5, Start.AddMinutes(2))).Id);
        // Exactly one day after the row's end time the reading still joins it.
        Assert.Equal(first.Id, (await Read(1200, 0, 90, 0.5, Start.AddMinutes(1).AddDays(1))).Id);
        // More than a day after the row's last reading, a new row opens with count 1.
        var afterGap = await Read(1200, 0, 90, 0.5, Start.AddMinutes(2).AddDays(2));
        Assert.NotEqual(first.Id, afterGap.Id);
        Assert.Equal(1, afterGap.Count);
    }

    [Fact]
    public async Task Batches_are_grouped_per_road_and_weighted_by_count()
    {
        await using var app = await RollerApp.StartAsync();
        var analyses = app.Get<IRollerWorkOrderRecordAnalysisRepository>();
        var workOrderId = Guid.NewGuid();
        var roadId = Guid.NewGuid();
        Task<RollerWorkOrderRecordAnalysis> Read(Guid road, double temperature, DateTime time, int count) =>
            analyses.InsertOrUpdateAsync(workOrderId, road, 800, 1, RollerWorkOrderRecordType.Pave,
                RollerLayerIndex.Layer2, temperature, 2, time, count);

        // A batch of 4 counts as four readings in the new row.
        var first = await Read(roadId, 90, Start, 4);
        Assert.Equal(4, first.Count);
        // Another road opens another row even with equal k, l, type and layer.
        Assert.NotEqual(first.Id, (await Read(Guid.NewGuid(), 90, Start, 4)).Id);
        // The single-reading form on the same road also opens a separate row, so the two forms do
        // not share rows.
        Assert.NotEqual(first.Id, (await analyses.InsertOrUpdateAsync(workOrderId, roadId, 800, 1,
            RollerWorkOrderRecordType.Pave, RollerLayerIndex.Layer2, 90, 2, Start.AddMinutes(1))).Id);

        // No one-day rule: three days later still folds into the row.
        var later = await Read(roadId, 120, Start.AddDays(3), 2);
        // Weighted by count: (4 × 90 + 2 × 120) / 6 = 600 / 6 = 100 degrees, count 4 + 2 = 6.
        Assert.Equal((first.Id, 6, 100d), (later.Id, later.Count, later.Temperature));
        // A batch at the row's current end time, even of 9 readings at 500 degrees, leaves the
        // count at 6.
        Assert.Equal(6, (await Read(roadId, 500, Start.AddDays(3), 9)).Count);
    }
}
