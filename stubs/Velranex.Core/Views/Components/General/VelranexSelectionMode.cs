// Stand-in for the application's core: how many values an Autocomplete takes.
namespace Velranex.Core.Views.Components.General;

public enum VelranexSelectionMode
{
    SingleSelection,
    MultiSelection
}
