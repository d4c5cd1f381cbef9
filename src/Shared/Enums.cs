/*
 * A legal document's kind, and its scope: application-wide or per organization.
 */
namespace Velranex.Legal.Shared;

public enum LegalDocumentType
{
    TermsOfUse,
    PrivacyPolicy,
    Consent
}

public enum LegalDocumentScope
{
    Application,
    Organization
}
