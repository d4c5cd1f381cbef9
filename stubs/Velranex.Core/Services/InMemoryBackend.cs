// Stand-in for the application's server: an in-memory store per entity type, shared by all users
// for the life of the process.
using System.Text.Json;
using Velranex.Core.Models;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Shared.Helpers;

namespace Velranex.Core.Services;

public class InMemoryBackend
{
    private readonly Dictionary<Type, List<object>> stores = new();
    private int lastId;

    private List<object> Store<T>()
    {
        if (!stores.TryGetValue(typeof(T), out var store))
        {
            stores[typeof(T)] = store = new();
        }

        return store;
    }

    /// <summary>
    /// Adds the items once, while the store of their type is empty.
    /// </summary>
    public void Seed<T>(IEnumerable<T> items)
    {
        lock (stores)
        {
            var store = Store<T>();
            if (store.Count == 0)
            {
                store.AddRange(items.Select(x => (object)ObjectHelper.Clone(x)!));
            }
        }
    }

    public Task<List<T>> Get<T>(QueryObject? query = null)
    {
        lock (stores)
        {
            var items = Store<T>().Cast<T>().Where(x => query is null || query.Matches(x!));
            return Task.FromResult(items.Take(query?.Limit ?? int.MaxValue).Select(ObjectHelper.Clone).ToList());
        }
    }

    /// <summary>
    /// Stores a copy with a new EntryId and returns it.
    /// </summary>
    public async Task<T> Create<T>(T entity, BackendResultDelegate? callback) where T : IEntity
    {
        var stored = ObjectHelper.Clone(entity);
        lock (stores)
        {
            stored.EntryId = ++lastId;
            Store<T>().Add(stored);
        }

        await Respond(callback, true, null);
        return ObjectHelper.Clone(stored);
    }

    /// <summary>
    /// Writes the properties of <paramref name="modified"/> that differ from <paramref name="original"/>
    /// into the stored entity, limited to the included and leaving out the excluded ones.
    /// </summary>
    public async Task<bool> Update<T>(int id, object original, object modified, IEnumerable<string>? includedProperties,
        IEnumerable<string>? excludedProperties, BackendResultDelegate? callback) where T : IEntity
    {
        bool found;
        lock (stores)
        {
            var stored = Store<T>().Cast<T>().FirstOrDefault(x => x.EntryId == id);
            found = stored is not null;
            var changed = modified.GetType().GetProperties()
                .Where(p => p.CanWrite && p.Name != nameof(IEntity.EntryId))
                .Where(p => includedProperties is null || includedProperties.Contains(p.Name))
                .Where(p => excludedProperties is null || !excludedProperties.Contains(p.Name))
                .Where(p => JsonSerializer.Serialize(p.GetValue(original)) != JsonSerializer.Serialize(p.GetValue(modified)));
            foreach (var property in found ? changed : [])
            {
                property.SetValue(stored, JsonSerializer.Deserialize(JsonSerializer.Serialize(property.GetValue(modified), property.PropertyType), property.PropertyType));
            }
        }

        await Respond(callback, found, found ? null : $"No entry {id}.");
        return found;
    }

    /// <summary>
    /// Replaces the stored entity of the same EntryId.
    /// </summary>
    public async Task<bool> Replace<T>(T entity, BackendResultDelegate? callback) where T : IEntity
    {
        bool found;
        lock (stores)
        {
            var store = Store<T>();
            var index = store.FindIndex(x => ((T)x).EntryId == entity.EntryId);
            found = index >= 0;
            if (found)
            {
                store[index] = ObjectHelper.Clone(entity);
            }
        }

        await Respond(callback, found, found ? null : $"No entry {entity.EntryId}.");
        return found;
    }

    public Task<bool> Delete<T>(IEnumerable<int> ids) where T : IEntity
    {
        lock (stores)
        {
            return Task.FromResult(Store<T>().RemoveAll(x => ids.Contains(((T)x).EntryId)) > 0);
        }
    }

    private static Task Respond(BackendResultDelegate? callback, bool success, string? message) =>
        callback?.Invoke(new BackendResult { Success = success, Message = message }) ?? Task.CompletedTask;
}
