// Stand-in for the ABP domain parts that the Roller module calls (NuGet does not serve
// Volo.Abp.Ddd.Domain or Volo.Abp.EventBus here): entity bases, change events, local event
// handlers and the repository interface. Written from its callers; see README.md.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Volo.Abp.Domain.Entities
{
    public interface IEntity
    {
    }

    public interface IEntity<TKey> : IEntity
    {
        TKey Id { get; }
    }

    public abstract class Entity : IEntity
    {
    }

    public abstract class Entity<TKey> : Entity, IEntity<TKey>
    {
        public virtual TKey Id { get; protected set; }

        protected Entity()
        {
        }

        protected Entity(TKey id)
        {
            Id = id;
        }
    }
}

namespace Volo.Abp.Domain.Entities.Events
{
    /// <summary>
    /// Published after a save for each entity that was added, changed or deleted.
    /// </summary>
    public class EntityChangedEventData<TEntity>
    {
        public TEntity Entity { get; }

        public EntityChangedEventData(TEntity entity)
        {
            Entity = entity;
        }
    }

    /// <summary>
    /// Published after a save for each entity that was deleted.
    /// </summary>
    public class EntityDeletedEventData<TEntity> : EntityChangedEventData<TEntity>
    {
        public EntityDeletedEventData(TEntity entity) : base(entity)
        {
        }
    }
}

namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }
}

namespace Volo.Abp.Domain.Repositories
{
    using Volo.Abp.Domain.Entities;

    public interface IRepository<TEntity> where TEntity : class, IEntity
    {
        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task DeleteAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);

        Task<IQueryable<TEntity>> GetQueryableAsync();

        Task<IQueryable<TEntity>> WithDetailsAsync();
    }

    public interface IRepository<TEntity, TKey> : IRepository<TEntity> where TEntity : class, IEntity<TKey>
    {
        /// <summary>
        /// Throws when no entity has the id.
        /// </summary>
        Task<TEntity> GetAsync(TKey id, CancellationToken cancellationToken = default);
    }
}
