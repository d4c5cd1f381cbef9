// Stand-in for the application's reporting module: the document groups it reports on.
namespace Velranex.Reporting.Shared.Enumerations;

public enum BaseLegalDocumentGroupType
{
    Current,
    Archived
}
