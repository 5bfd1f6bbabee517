/*
 * Names the core document properties; the final member's value, 16, is the count of those before
 * it.
 */
namespace NCommon.CoreProperty{
	public enum Type {
		Category,
		ContentStatus,
		ContentType,
		Created,
		Creator,
		Description,
		Identifier,
		Keywords,
		Language,
		LastModifiedBy,
		LastPrinted,
		Modified,
		Revision,
		Subject,
		Title,
		Version,
		MaximumNumberOfCorePropertyTypes
	};
}
