// Stand-in for the application's core: shared models.
using System.Collections;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Models
{
    /// <summary>
    /// A stored entity with a numeric identifier that the backend assigns.
    /// </summary>
    public interface IEntity
    {
        int EntryId { get; set; }
    }
}

namespace Velranex.Core.Models.UI
{
    /// <summary>
    /// Base of every UI settings model; each bool property says whether a page or menu item shows.
    /// </summary>
    public abstract class UiSettingsModel
    {
    }
}

namespace Velranex.Core.Models.User
{
    public class UserRole
    {
        public string Identifier { get; set; } = string.Empty;
        public LocalizedString Name { get; set; } = new();
    }

    /// <summary>
    /// A user of the application, as an author of stored data.
    /// </summary>
    public class UserModel
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}

namespace Velranex.Core.Models.Technical.Query
{
    public enum FilterType
    {
        Equal,
        In,
        Like
    }

    /// <summary>
    /// Filters and limit of a backend query.
    /// </summary>
    public class QueryObject
    {
        public List<(string Property, object? Value, FilterType Type)> Filters { get; } = new();
        public int? Limit { get; private set; }

        public static QueryObject CreateNew() => new();

        public QueryObject AddFilter(string property, object? value, FilterType type = FilterType.Equal)
        {
            Filters.Add((property, value, type));
            return this;
        }

        public QueryObject AddLimit(int limit)
        {
            Limit = limit;
            return this;
        }

        /// <summary>
        /// Whether the item passes every filter.
        /// </summary>
        public bool Matches(object item) => Filters.All(filter =>
        {
            var value = item.GetType().GetProperty(filter.Property)!.GetValue(item);
            return filter.Type switch
            {
                FilterType.In => ((IEnumerable)filter.Value!).Cast<object>().Contains(value),
                FilterType.Like => (value is LocalizedString text ? text.Values.ToArray() : new[] { value?.ToString() ?? string.Empty })
                    .Any(x => x.Contains(filter.Value?.ToString() ?? string.Empty, StringComparison.OrdinalIgnoreCase)),
                _ => Equals(value, filter.Value)
            };
        });
    }
}
