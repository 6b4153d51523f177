/*
 * Starts the application and checks that its context uses the Roller connection string and that
 * every entity's table carries the module prefix and exists in the SQLite file.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Xunit;
using Zalvotia.Ics.Roller.EntityFrameworkCore;

namespace Zalvotia.Ics.Roller.Tests;

public class SchemaTests
{
    [Fact]
    public async Task The_start_creates_every_prefixed_table_on_the_Roller_connection()
    {
        await using var app = await RollerApp.StartAsync();
        var db = app.Get<RollerDbContext>();

        Assert.Equal(app.ConnectionString, db.Database.GetConnectionString());
        // EF Core maps a scalar SqlQueryRaw result from a column named Value, hence the alias.
        var tables = await db.Database.SqlQueryRaw<string>("SELECT name AS Value FROM sqlite_master WHERE type = 'table'").ToListAsync();
        var names = db.Model.GetEntityTypes().Select(entityType => entityType.GetTableName()).ToList();
        // The model holds twelve entity types, each mapped to one table name.
        Assert.Equal(12, names.Count);
        Assert.Contains(RollerDbProperties.DbTablePrefix + "AlarmSettings", names);
        Assert.All(names, name => Assert.StartsWith(RollerDbProperties.DbTablePrefix, name));
        Assert.All(names, name => Assert.Contains(name, tables));
    }
}
