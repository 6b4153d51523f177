/*
 * Declares an ABP module that configures nothing of its own.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Roller;

public class RollerDomainModule : AbpModule
{
}
