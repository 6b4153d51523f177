// Stand-in for the ABP EF Core integration that the Roller module calls (NuGet does not serve
// Volo.Abp.EntityFrameworkCore or Volo.Abp.Dapper here), written from its callers; see README.md.
// It hands on to EF Core: the host picks the provider through AbpDbContextOptions, and the
// connection string is the one that the context's ConnectionStringName names in configuration.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Caching;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;

namespace Volo.Abp.EntityFrameworkCore
{
    public interface IEfCoreDbContext
    {
        DbSet<TEntity> Set<TEntity>() where TEntity : class;

        ChangeTracker ChangeTracker { get; }

        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    }

    public abstract class AbpDbContext<TDbContext> : DbContext, IEfCoreDbContext where TDbContext : DbContext
    {
        /// <summary>
        /// Unlike ABP's AbpDbContext, this base adds nothing to DbContext: saving sets no audit
        /// fields, and building the model adds no global filters.
        /// </summary>
        protected AbpDbContext(DbContextOptions<TDbContext> options) : base(options)
        {
        }
    }

    public interface IDbContextProvider<TDbContext>
    {
        IAbpLazyServiceProvider LazyServiceProvider { get; }

        Task<TDbContext> GetDbContextAsync();
    }

    /// <summary>
    /// Hands out the scope's context, so a repository resolved from the root shares one context.
    /// </summary>
    public class DbContextProvider<TDbContext> : IDbContextProvider<TDbContext>
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; }

        public DbContextProvider(IAbpLazyServiceProvider lazyServiceProvider)
        {
            LazyServiceProvider = lazyServiceProvider;
        }

        public Task<TDbContext> GetDbContextAsync()
        {
            // ABP's provider throws when no unit of work is active; this one takes the context
            // from the resolving scope and needs no unit of work.
            return Task.FromResult(LazyServiceProvider.LazyGetRequiredService<TDbContext>());
        }
    }

    /// <summary>
    /// The host sets the provider, for example <c>options.Configure((builder, connectionString) => builder.UseSqlite(connectionString))</c>.
    /// </summary>
    public class AbpDbContextOptions
    {
        public Action<DbContextOptionsBuilder, string> Configurer { get; private set; }

        public void Configure(Action<DbContextOptionsBuilder, string> configurer)
        {
            Configurer = configurer;
        }
    }

    public class AbpDbContextRegistrationOptions
    {
        private readonly IServiceCollection _services;

        public AbpDbContextRegistrationOptions(IServiceCollection services)
        {
            _services = services;
        }

        /// <summary>
        /// Registers the repository under each of its repository interfaces.
        /// </summary>
        public void AddRepository<TEntity, TRepository>() where TEntity : class, IEntity
        {
            foreach (var serviceType in typeof(TRepository).GetInterfaces().Where(typeof(IRepository<TEntity>).IsAssignableFrom))
            {
                _services.AddTransient(serviceType, typeof(TRepository));
            }
        }
    }

    public static class AbpEfCoreServiceCollectionExtensions
    {
        public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services,
            Action<AbpDbContextRegistrationOptions> optionsBuilder = null)
            where TDbContext : AbpDbContext<TDbContext>
        {
            optionsBuilder?.Invoke(new AbpDbContextRegistrationOptions(services));

            // If the named connection string is missing, GetConnectionString gives null here,
            // whereas ABP's resolver falls back to the Default connection string.
            var connectionStringName = typeof(TDbContext).GetInterfaces().Prepend(typeof(TDbContext))
                .Select(t => t.GetCustomAttribute<ConnectionStringNameAttribute>())
                .FirstOrDefault(a => a != null)?.Name ?? "Default";
            services.AddDbContext<TDbContext>((serviceProvider, builder) =>
                serviceProvider.GetRequiredService<IOptions<AbpDbContextOptions>>().Value.Configurer(builder,
                    serviceProvider.GetRequiredService<IConfiguration>().GetConnectionString(connectionStringName)));

            foreach (var contextInterface in typeof(TDbContext).GetInterfaces()
                         .Where(i => typeof(IEfCoreDbContext).IsAssignableFrom(i)))
            {
                services.AddScoped(contextInterface, serviceProvider => serviceProvider.GetRequiredService<TDbContext>());
            }

            return services;
        }
    }

    /// <summary>
    /// Also stands in for the caching module: registers the typed distributed cache on
    /// MemoryDistributedCache. Local event handlers need nothing here: the conventional
    /// registration exposes a class named ...LocalEventHandler under ILocalEventHandler&lt;T&gt;.
    /// </summary>
    public class AbpEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddDistributedMemoryCache();
            context.Services.AddSingleton(typeof(IDistributedCache<>), typeof(DistributedCache<>));
            context.Services.AddSingleton(typeof(IDistributedCache<,>), typeof(DistributedCache<,>));
            context.Services.AddTransient(typeof(IDbContextProvider<>), typeof(DbContextProvider<>));
        }
    }
}

namespace Volo.Abp.EntityFrameworkCore.Modeling
{
    using System.Linq.Expressions;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using Volo.Abp.MultiTenancy;

    public class AbpModelBuilderConfigurationOptions
    {
        public string TablePrefix { get; set; }

        public string Schema { get; set; }

        public AbpModelBuilderConfigurationOptions(string tablePrefix, string schema)
        {
            TablePrefix = tablePrefix;
            Schema = schema;
        }
    }

    public static class AbpEntityTypeBuilderExtensions
    {
        /// <summary>
        /// Gives an IMultiTenant entity the tenant query filter: only the current tenant's rows,
        /// unless IDataFilter has disabled IMultiTenant.
        /// </summary>
        public static void ConfigureByConvention(this EntityTypeBuilder b)
        {
            // ABP's ConfigureByConvention adds no tenant filter, since ABP's AbpDbContext applies
            // that filter itself; this stub adds it here instead.
            if (typeof(IMultiTenant).IsAssignableFrom(b.Metadata.ClrType))
            {
                typeof(AbpEntityTypeBuilderExtensions)
                    .GetMethod(nameof(FilterByTenant), BindingFlags.NonPublic | BindingFlags.Static)!
                    .MakeGenericMethod(b.Metadata.ClrType)
                    .Invoke(null, new object[] { b });
            }
        }

        private static void FilterByTenant<TEntity>(EntityTypeBuilder b) where TEntity : class, IMultiTenant
        {
            Expression<Func<TEntity, bool>> filter =
                e => !DataFilter.IsEnabled<IMultiTenant>() || e.TenantId == CurrentTenant.AmbientId;
            b.HasQueryFilter(filter);
        }
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Volo.Abp.Domain.Entities;
    using Volo.Abp.Domain.Entities.Events;
    using Volo.Abp.EntityFrameworkCore;
    using Volo.Abp.MultiTenancy;

    /// <summary>
    /// Each call is its own unit of work: a write is saved before it returns, then every handler
    /// of the entity's EntityChangedEventData is called.
    /// </summary>
    public abstract class EfCoreRepository<TDbContext, TEntity> : IRepository<TEntity>, ITransientDependency
        where TDbContext : IEfCoreDbContext
        where TEntity : class, IEntity
    {
        private readonly IDbContextProvider<TDbContext> _dbContextProvider;

        public IAbpLazyServiceProvider LazyServiceProvider => _dbContextProvider.LazyServiceProvider;

        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();

        protected IDataFilter DataFilter => LazyServiceProvider.LazyGetRequiredService<IDataFilter>();

        protected AsyncQueryableExecuter AsyncExecuter { get; } = new();

        protected EfCoreRepository(IDbContextProvider<TDbContext> dbContextProvider)
        {
            _dbContextProvider = dbContextProvider;
        }

        public async Task<IQueryable<TEntity>> GetQueryableAsync()
        {
            return (await _dbContextProvider.GetDbContextAsync().ConfigureAwait(false)).Set<TEntity>();
        }

        public virtual Task<IQueryable<TEntity>> WithDetailsAsync()
        {
            return GetQueryableAsync();
        }

        public async Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default)
        {
            return await (await WithDetailsAsync().ConfigureAwait(false)).Where(predicate)
                .SingleOrDefaultAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// This stub ignores autoSave for insert, update and delete: each call saves at once,
        /// whereas ABP with autoSave false saves when the unit of work completes.
        /// </summary>
        public virtual Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            return SaveAsync(set => set.Add(entity), cancellationToken);
        }

        public virtual Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            return SaveAsync(set => set.Update(entity), cancellationToken);
        }

        public virtual Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            return SaveAsync(set => set.Remove(entity), cancellationToken, typeof(EntityDeletedEventData<>));
        }

        private async Task<TEntity> SaveAsync(Func<DbSet<TEntity>, EntityEntry<TEntity>> change, CancellationToken cancellationToken,
            Type eventType = null)
        {
            var dbContext = await _dbContextProvider.GetDbContextAsync().ConfigureAwait(false);
            // Forget what earlier calls loaded, so that a copy read back from a cache can be attached.
            dbContext.ChangeTracker.Clear();
            var entity = change(dbContext.Set<TEntity>()).Entity;
            await dbContext.SaveChangesAsync(cancellationToken).ConfigureAwait(false);

            // A delete hands its handlers the derived EntityDeletedEventData.
            var eventData = Activator.CreateInstance((eventType ?? typeof(EntityChangedEventData<>)).MakeGenericType(entity.GetType()), entity);
            // Handlers are looked up only for EntityChangedEventData<T>, so a handler registered
            // only for EntityDeletedEventData<T> is never called here, unlike on ABP's local event
            // bus.
            var handlerType = typeof(ILocalEventHandler<>).MakeGenericType(typeof(EntityChangedEventData<>).MakeGenericType(entity.GetType()));
            foreach (var handler in LazyServiceProvider.LazyGetRequiredService<IServiceProvider>().GetServices(handlerType))
            {
                await ((Task)handlerType.GetMethod(nameof(ILocalEventHandler<object>.HandleEventAsync))!
                    .Invoke(handler, new[] { eventData })!).ConfigureAwait(false);
            }

            return entity;
        }
    }

    public abstract class EfCoreRepository<TDbContext, TEntity, TKey> : EfCoreRepository<TDbContext, TEntity>, IRepository<TEntity, TKey>
        where TDbContext : IEfCoreDbContext
        where TEntity : class, IEntity<TKey>
    {
        protected EfCoreRepository(IDbContextProvider<TDbContext> dbContextProvider) : base(dbContextProvider)
        {
        }

        public async Task<TEntity> GetAsync(TKey id, CancellationToken cancellationToken = default)
        {
            // A missing id throws a plain AbpException here, while ABP throws
            // EntityNotFoundException, which derives from it, so a catch for that type does not
            // see this one.
            return await FindAsync(e => e.Id.Equals(id), cancellationToken).ConfigureAwait(false)
                   ?? throw new AbpException($"There is no {typeof(TEntity).Name} with the id {id}.");
        }
    }

    public class AsyncQueryableExecuter
    {
        public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable, CancellationToken cancellationToken = default)
        {
            return queryable.ToListAsync(cancellationToken);
        }
    }
}

namespace Volo.Abp.Dapper
{
    public class AbpDapperModule : AbpModule
    {
    }
}
