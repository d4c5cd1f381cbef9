/*
 * English default texts of the legal module's views, held as a tree of string properties grouped
 * into components, pages and menu. A view picks one text with a selector, such as the one
 * ILocalizationService.GetString<TLanguageModel> takes. Every nested group is created by its
 * initializer, so a selector path never meets null.
 */
namespace Velranex.Legal.Models.Languages;

/// <summary>
/// English texts of the legal module.
/// </summary>
public class LegalLanguageModel
{
    public ComponentTexts Components { get; set; } = new();
    public PageTexts Pages { get; set; } = new();
    /// <summary>
    /// Statements holds the label for legal documents.
    /// </summary>
    public MenuTexts Menu { get; set; } = new();

    public class ComponentTexts
    {
        public CreateLegalContentTexts CreateLegalContent { get; set; } = new();
        public DocumentTexts Document { get; set; } = new();
        public ContentTexts Content { get; set; } = new();
    }

    public class CreateLegalContentTexts
    {
        public string NewContentVersion { get; set; } = "New content version";
    }

    public class DocumentTexts
    {
        public string LegalDocument { get; set; } = "Legal document";
        public string Title { get; set; } = "Title";
        public string Description { get; set; } = "Description";
        public string Type { get; set; } = "Type";
        public string Scope { get; set; } = "Scope";
        public string Roles { get; set; } = "Roles";
        /// <summary>
        /// Matches GetOwnAcceptableDocuments, where an empty role list applies the document to
        /// every role.
        /// </summary>
        public string RolesHelperText { get; set; } = "Empty for every role";
        /// <summary>
        /// Label for a three-way choice: with a student id, without one, or regardless.
        /// </summary>
        public string ValidStudentId { get; set; } = "Valid student id";
        public string MinimumPersonsAge { get; set; } = "Minimum age";
        /// <summary>
        /// GetOwnAcceptableDocuments skips an age check when its limit is null, as these helper
        /// texts describe.
        /// </summary>
        public string MinimumPersonsAgeHelperText { get; set; } = "Empty for no lower limit";
        public string MaximumPersonsAge { get; set; } = "Maximum age";
        public string MaximumPersonsAgeHelperText { get; set; } = "Empty for no upper limit";
        public string ValidFrom { get; set; } = "Valid from";
        public string ValidTo { get; set; } = "Valid to";
        public string ManualRevoke { get; set; } = "Manual revoke";
    }

    public class ContentTexts
    {
        public string Version { get; set; } = "Version";
        public string Modifications { get; set; } = "Modifications";
        public string AcceptableStatements { get; set; } = "Acceptable statements";
        public string StatementText { get; set; } = "Statement text";
        /// <summary>
        /// Labels AcceptableStatement.Required, which becomes the statement's Obligatory flag on
        /// acceptance.
        /// </summary>
        public string StatementRequired { get; set; } = "Required";
    }

    public class PageTexts
    {
        public LegalTexts Legal { get; set; } = new();
    }

    public class LegalTexts
    {
        public string CreatedAt { get; set; } = "Created at";
        public string AcceptedAt { get; set; } = "Accepted at";
        public string Statements { get; set; } = "Statements";
        public string AcceptButton { get; set; } = "Accept";
        public string CancelButton { get; set; } = "Cancel";
        public string CancelAcceptableLegalMessage { get; set; } = "Without accepting the legal documents you cannot use the application. You are signed out.";
    }

    public class MenuTexts
    {
        public string Statements { get; set; } = "Legal documents";
        public string LegalStatements { get; set; } = "Legal statements";
        public string AcceptedStatements { get; set; } = "Accepted statements";
    }
}
