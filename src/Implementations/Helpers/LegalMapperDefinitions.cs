/*
 * AutoMapper profile that maps legal documents to their stored model and back, property by
 * property.
 */
using AutoMapper;
using Velranex.Legal.Models;

namespace Velranex.Legal.Implementations.Helpers;

public class LegalMapperDefinitions : Profile
{
    public LegalMapperDefinitions()
    {
        CreateMap<LegalDocumentModel, LegalDocument>();
        CreateMap<LegalDocument, LegalDocumentModel>();
    }
}
