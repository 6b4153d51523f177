/*
 * Starts the application through Program.StartAsync on its own temporary SQLite file and acts as
 * the memory distributed cache's clock, so a test moves cache time by setting UtcNow.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Internal;
using Volo.Abp;
using Zalvotia.Ics.Roller.Host;

namespace Zalvotia.Ics.Roller.Tests;

/// <summary>
/// The application as the start builds it, on a database file of its own and a cache clock that
/// the test moves.
/// </summary>
public sealed class RollerApp : IAsyncDisposable, ISystemClock
{
    /// <summary>
    /// A random file name per instance keeps tests from sharing a database.
    /// </summary>
    private readonly string _databasePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
    private IAbpApplicationWithInternalServiceProvider _application;

    public DateTimeOffset UtcNow { get; set; } = DateTimeOffset.UtcNow;

    /// <summary>
    /// Pooling is off so no pooled connection keeps the file open when DisposeAsync deletes it.
    /// </summary>
    public string ConnectionString => $"Data Source={_databasePath};Pooling=False";

    public static async Task<RollerApp> StartAsync()
    {
        var app = new RollerApp();
        // The arguments override the Roller connection string and switch telemetry off; the
        // callback makes the cache read time from this instance.
        app._application = await Program.StartAsync(
            new[] { $"--ConnectionStrings:Roller={app.ConnectionString}", "--Abp:Telemetry:IsEnabled=false" },
            services => services.Configure<MemoryDistributedCacheOptions>(options => options.Clock = app));
        return app;
    }

    public T Get<T>() => _application.ServiceProvider.GetRequiredService<T>();

    public async ValueTask DisposeAsync()
    {
        // Shut down and dispose first, so nothing still holds the database file when it is
        // deleted.
        await _application.ShutdownAsync();
        _application.Dispose();
        File.Delete(_databasePath);
    }
}
