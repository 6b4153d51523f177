/*
 * Holds the table prefix and schema that ConfigureRoller applies to each Roller table, passing
 * both values straight to ABP's base options.
 */
using Volo.Abp.EntityFrameworkCore.Modeling;

namespace Zalvotia.Ics.Roller.EntityFrameworkCore;

public class RollerModelBuilderConfigurationOptions : AbpModelBuilderConfigurationOptions
{
    public RollerModelBuilderConfigurationOptions(
        string tablePrefix = "",
        string schema = null)
        : base(
            tablePrefix,
            schema)
    {
    }
}
