/*
 * Holds two settable defaults: table prefix Roller and a null schema.
 */
namespace Zalvotia.Ics.Roller;

public static class RollerDbProperties
{
    public static string DbTablePrefix { get; set; } = "Roller";

    public static string DbSchema { get; set; } = null;
}
