namespace Velranex.Legal.Views.Components.ConfigureServices.Authorize;

/// <summary>
/// Names of the authorization policies of the legal module.
/// </summary>
public static class AuthorizeLegalPolicyConstants
{
    public const string LEGAL_DOCUMENT_UI_LIST_POLICY = "LegalDocumentUiList";
    public const string LEGAL_STATEMENT_UI_LIST_POLICY = "LegalStatementUiList";
}
