/*
 * Current or archived; LegalDocumentModel derives it from whether ValidTo has passed.
 */
namespace Velranex.Legal.Interfaces.Enums;

public enum DocumentStateType
{
    Current,
    Archived
}
