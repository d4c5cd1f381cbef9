// Stand-in for the application's core: state of a data grid and of an entity dialog.
namespace Velranex.Core.Views.Helpers.DataGrid
{
    public class TableSettingsModel
    {
        public HashSet<object> SelectedRows { get; set; } = new();
    }
}

namespace Velranex.Core.Views.Components.DialogProcess
{
    public class InternalParameters<TModel> where TModel : new()
    {
        public TModel Entity { get; set; } = new();

        /// <summary>
        /// Search text of a list; null until searched.
        /// </summary>
        public string? Search { get; set; }
    }
}
