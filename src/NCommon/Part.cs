/*
 * Classifies package parts such as pages, fonts, images and relationships; Unknown is 0 and the
 * others count up from 1 in declared order.
 */
namespace NCommon.Part{
	public enum Type{
        Unknown = 0,

        FixedDocumentSequence,
        FixedDocument,
        FixedPage,
        Thumbnail,
        CoreProperties,
        ExtendedProperties,
        ContentTypes,
        PrintTicket,
        Font,
        Image,
        Relationship,
        PackageRelationship,
        StoryFragments,
        DocumentStructure,
        ResourceDictionary,
        ColorProfile,
        UnknownResource,

    };
}
