namespace NCommon
{
	/// <summary>
	/// Element vocabulary codes with explicit values. Zero is kept for an unknown element, and
	/// codes must not be renumbered because they identify elements across the managed and native
	/// boundary.
	/// </summary>
	public enum NXVocabulary
	{
		eUnknown = 0,

		/// <summary>
		/// Entries are alphabetical with consecutive numbers. A new name therefore means changing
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
		eVisualBrushVisual = 67,
	}

	/// <summary>
	/// Node type codes for handlers, ordered roughly by tree position rather than by name. The CP_
	/// entries mark container properties.
	/// </summary>
	public enum NXType
	{
		xUnknown = 0,

		xDocumentStructure = 1,
		xCP_Outline = 2,
		xDocumentOutline = 3,
		xOutlineEntry = 4,
		xStory = 5,
		xStoryFragmentReference = 6,
		xStoryFragments = 7,
		xStoryFragment = 8,
		xBreak = 9,
		xSection = 10,
		xParagraph = 11,
		xTable = 12,
		xTableRowGroup = 13,
		xTableRow = 14,
		xTableCell = 15,
		xList = 16,
		xListItem = 17,
		xFigure = 18,
		xNamedElement = 19,
		xMatrixTransform = 20,
		xSolidColorBrush = 21,
		xImageBrush = 22,
		xVisualBrush = 23,
		xLinearGradientBrush = 24,
		xRadialGradientBrush = 25,
		xGradientStop = 26,
		xPathGeometry = 27,
		xGlyphs = 28,
		xPath = 29,
		xPathFigure = 30,
		xArcSegment = 31,
		xPolyQuadraticBezierSegment = 32,
		xPolyLineSegment = 33,
		xPolyBezierSegment = 34,
		xCanvas = 35,
		xResourceDictionary = 36,
		xFixedPage = 37,
		xFixedDocument = 38,
		xPageContent = 39,
		xFixedDocumentSequence = 40,
		xDocumentReference = 41,
		/// <summary>
		/// Entries 43 to 49 are property containers rather than elements. Add new element types
		/// after 49 to keep existing codes valid.
		/// </summary>
		xLinkTarget = 42,
		xCP_LinkTargets = 43,
		xCP_Transform = 44,
		xCP_Visual = 45,
		xCP_GradientStops = 46,
		xCP_Geometry = 47,
		xCP_Brush = 48,
		xCP_Resources = 49,
	}
}
