/*
 * Numbers each node kind of the document tree, from xUnknown at 0 to xCP_Resources at 49. The
 * values are given explicitly, so the numbering does not depend on member order. NOBase compares
 * its uint mType with these values cast to uint.
 */
namespace NCommon
{
	public enum NXType
	{
		/// <summary>
		/// A default-constructed wrapper such as NOXArcSegment sets mType to 0, which reads as this
		/// value.
		/// </summary>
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
