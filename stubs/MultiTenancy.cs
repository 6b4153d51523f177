// Stand-in for the ABP multi-tenancy, data-filter and GUID parts that the Roller module calls
// (NuGet does not serve Volo.Abp.MultiTenancy, .Data or .Guids here). Written from its callers;
// see README.md. The current tenant and the disabled filters live in async-local state, so a
// Change or Disable holds for its using block and the code it awaits, and the tenant query filter
// that ConfigureByConvention adds reads the same state.
using System;
using System.Collections.Immutable;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }

    public interface ICurrentTenant
    {
        Guid? Id { get; }

        IDisposable Change(Guid? id, string name = null);
    }

    public class CurrentTenant : ICurrentTenant, ISingletonDependency
    {
        private static readonly AsyncLocal<Guid?> Current = new();

        public static Guid? AmbientId => Current.Value;

        public Guid? Id => Current.Value;

        public IDisposable Change(Guid? id, string name = null)
        {
            var parent = Current.Value;
            Current.Value = id;
            return new DisposeAction(() => Current.Value = parent);
        }
    }
}

namespace Volo.Abp.Data
{
    public interface IDataFilter
    {
        IDisposable Disable<TFilter>() where TFilter : class;
    }

    public class DataFilter : IDataFilter, ISingletonDependency
    {
        private static readonly AsyncLocal<ImmutableHashSet<Type>> Disabled = new();

        public static bool IsEnabled<TFilter>() => Disabled.Value?.Contains(typeof(TFilter)) != true;

        public IDisposable Disable<TFilter>() where TFilter : class
        {
            var parent = Disabled.Value;
            Disabled.Value = (parent ?? ImmutableHashSet<Type>.Empty).Add(typeof(TFilter));
            return new DisposeAction(() => Disabled.Value = parent);
        }
    }

    /// <summary>
    /// Names the connection string, under ConnectionStrings in configuration, that a context uses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ConnectionStringNameAttribute : Attribute
    {
        public string Name { get; }

        public ConnectionStringNameAttribute(string name)
        {
            Name = name;
        }
    }
}

namespace Volo.Abp.Guids
{
    public interface IGuidGenerator
    {
        Guid Create();
    }

    public class SequentialGuidGenerator : IGuidGenerator, ISingletonDependency
    {
        public Guid Create() => Guid.CreateVersion7();
    }
}
