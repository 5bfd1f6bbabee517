/*
 * Integer codes for a fixed set of markup names: zero marks an unrecognized name, and the named
 * entries run from 1 to 67 with no gaps.
 */
namespace NCommon
{
	/// <summary>
	/// The codes are sequential, not bit flags: OR-ing eArcSegment (1) with eCanvas (2) gives 3,
	/// which is eCanvasClip. Casting an integer outside 0 to 67 gives an unnamed value.
	/// </summary>
	public enum NXVocabulary
	{
		/// <summary>
		/// default(NXVocabulary) and unset fields of this type read as eUnknown.
		/// </summary>
		eUnknown = 0,

		/// <summary>
		/// Entries are mostly alphabetical, with consecutive numbers. A new name therefore means changing
		/// every later value, unless it is added after the last code.
		/// </summary>
		eArcSegment = 1,
		eCanvas = 2,
		eCanvasClip = 3,
		eCanvasOpacityMask = 4,
		eCanvasRenderTransform = 5,
		eCanvasResources = 6,
		eContentType = 7,
		eDefault = 8,
		eDocumentOutline = 9,
		eDocumentReference = 10,
		eDocumentStructureOutline = 11,
		eExtension = 12,
		eFigureStructure = 13,
		eFixedPageResources = 14,
		eGlyphs = 15,
		eGlyphsClip = 16,
		eGlyphsFill = 17,
		eGlyphsOpacityMask = 18,
		eGlyphsRenderTransform = 19,
		eGradientStop = 20,
		eImageBrush = 21,
		eImageBrushTransform = 22,
		eLinearGradientBrush = 23,
		eLinearGradientBrushGradientStops = 24,
		eLinearGradientBrushTransform = 25,
		eLinkTarget = 26,
		eListItemStructure = 27,
		eListStructure = 28,
		eMatrixTransform = 29,
		eNamedElement = 30,
		eOutlineEntry = 31,
		eOverride = 32,
		ePageContent = 33,
		ePageContentLinkTargets = 34,
		eParagraphStructure = 35,
		ePartName = 36,
		ePath = 37,
		ePathClip = 38,
		ePathData = 39,
		ePathFill = 40,
		ePathOpacityMask = 41,
		ePathRenderTransform = 42,
		/// <summary>
		/// ePathStroke comes before ePathFigure, so the order is not alphabetical here.
		/// </summary>
		ePathStroke = 43,
		ePathFigure = 44,
		ePathGeometry = 45,
		ePathGeometryTransform = 46,
		ePolyBezierSegment = 47,
		ePolyLineSegment = 48,
		ePolyQuadraticBezierSegment = 49,
		eRadialGradientBrush = 50,
		eRadialGradientBrushGradientStops = 51,
		eRadialGradientBrushTransform = 52,
		eResourceDictionary = 53,
		eSectionStructure = 54,
		eSolidColorBrush = 55,
		eStory = 56,
		eStoryBreak = 57,
		eStoryFragment = 58,
		eStoryFragmentReference = 59,
		eTableCellStructure = 60,
		eTableRowGroupStructure = 61,
		eTableRowStructure = 62,
		eTableStructure = 63,
		eTypes = 64,
		eVisualBrush = 65,
		eVisualBrushTransform = 66,
		/// <summary>
		/// This is the highest code, so a name added after it takes 68.
		/// </summary>
		eVisualBrushVisual = 67,
	}
}
