/* Part of the stand-in for the native XPS engine: the typed object model (every NAX* entry point)
 * over the live libxml2 DOM of a part, plus the DocumentStructure and StoryFragments parts.
 * One generic helper per kind of operation; nax_table.h names every child list and attribute. */
#define _GNU_SOURCE
#include <locale.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "engine.h"

#define NS_KEY "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key"

/* Enum attribute values, in the order of the C# enums in src/NOXAttributeTypes.cs. */
static const char *const ENUM_SWEEP[] = { "Clockwise", "Counterclockwise", 0 };
static const char *const ENUM_EDGE[] = { "Aliased", 0 };
static const char *const ENUM_STYLE[] = { "None", "ItalicSimulation", "BoldSimulation", "BoldItalicSimulation", 0 };
static const char *const ENUM_TILE[] = { "None", "Tile", "FlipX", "FlipY", "FlipXY", 0 };
static const char *const ENUM_UNITS[] = { "Absolute", 0 };
static const char *const ENUM_CLRINT[] = { "ScRgbLinearInterpolation", "SRgbLinearInterpolation", 0 };
static const char *const ENUM_SPREAD[] = { "Pad", "Reflect", "Repeat", 0 };
static const char *const ENUM_CAP[] = { "Flat", "Round", "Square", "Triangle", 0 };
static const char *const ENUM_JOIN[] = { "Miter", "Bevel", "Round", 0 };
static const char *const ENUM_FILL[] = { "EvenOdd", "NonZero", 0 };
static const char *const ENUM_FRAG[] = { "Content", "Header", "Footer", 0 };

/* ---- numbers, locale-independent ---- */

static locale_t c_locale(void)
{
	static locale_t mC;
	if (!mC)
		mC = newlocale(LC_ALL_MASK, "C", (locale_t)0);
	return mC;
}

static void fmt_num(char *pBuf, size_t pSize, double pV)
{
	locale_t lOld = uselocale(c_locale());
	for (int i = 15; i <= 17; i++) {   /* the shortest text that reads back as pV */
		snprintf(pBuf, pSize, "%.*g", i, pV);
		if (strtod(pBuf, NULL) == pV)
			break;
	}
	uselocale(lOld);
}

static int parse_num(const char *pS, double *pV)
{
	char *lEnd;
	locale_t lOld = uselocale(c_locale());
	*pV = strtod(pS, &lEnd);
	uselocale(lOld);
	while (*lEnd == ' ')
		lEnd++;
	return lEnd != pS && !*lEnd;
}

/* ---- children ---- */

static int is_el(xmlNodePtr pC, const char *pName)
{
	return pC->type == XML_ELEMENT_NODE && (!pName || !strcmp((const char *)pC->name, pName));
}

/* The pI-th element child of that local name (NULL: any element); *pCount gets how many there are. */
static xmlNodePtr kid(xmlNodePtr pN, const char *pName, uint32_t pI, uint32_t *pCount)
{
	xmlNodePtr lFound = NULL;
	uint32_t lK = 0;
	for (xmlNodePtr lC = pN->children; lC; lC = lC->next)
		if (is_el(lC, pName) && lK++ == pI)
			lFound = lC;
	if (pCount)
		*pCount = lK;
	return lFound;
}

/* Schema order of property elements (Canvas.Resources before Canvas.RenderTransform …), all
 * before content elements, so that appended properties keep the markup valid. */
static unsigned rank(const char *pName)
{
	static const char *const mOrder[] = { "Resources", "RenderTransform", "Transform", "Clip",
		"OpacityMask", "Fill", "Stroke", "Data", "GradientStops", "Visual", "Outline", "LinkTargets", 0 };
	const char *lDot = strchr(pName, '.');
	if (!lDot)
		return 100;
	for (unsigned i = 0; mOrder[i]; i++)
		if (!strcmp(lDot + 1, mOrder[i]))
			return i;
	return 50;
}

static NOXHandler fail(NOXHandler *pH, uint32_t pCode)
{
	pH->mError = pCode;
	return xh_err(pCode);
}

static NOXHandler ch_get(NOXHandler *pH, const char *pName, uint32_t pI)
{
	XDoc *lX;
	xmlNodePtr lN = xnode(pH, &lX), lC = lN ? kid(lN, pName, pI, NULL) : NULL;
	return lC ? xh_make(lX, lC) : fail(pH, lN ? E_ARG : pH->mError);
}

static uint32_t ch_num(NOXHandler *pH, const char *pName)
{
	uint32_t lK = 0;
	xmlNodePtr lN = xnode(pH, NULL);
	if (lN)
		kid(lN, pName, 0, &lK);
	return lK;
}

static NOXHandler ch_create(NOXHandler *pH, const char *pName, uint32_t pI)
{
	XDoc *lX;
	xmlNodePtr lN = xnode(pH, &lX);
	if (!lN)
		return xh_err(pH->mError);
	xmlNodePtr lAt = kid(lN, pName, pI, NULL), lC = xmlNewDocNode(lN->doc, lN->ns, BAD_CAST pName, NULL);
	if (!lAt)   /* appending: before the first element that must come after it */
		for (lAt = lN->children; lAt; lAt = lAt->next)
			if (is_el(lAt, NULL) && rank((const char *)lAt->name) > rank(pName))
				break;
	if (lAt)
		xmlAddPrevSibling(lAt, lC);
	else
		xmlAddChild(lN, lC);
	if (!strcmp((const char *)lN->name, "ResourceDictionary")) {
		/* Every dictionary entry needs an x:Key and the object model has no setter for it. */
		char lKey[64];
		xmlNsPtr lNs = xmlSearchNsByHref(lN->doc, lN, BAD_CAST NS_KEY);
		if (!lNs)
			lNs = xmlNewNs(lN, BAD_CAST NS_KEY, BAD_CAST "x");
		/* A key no other entry of the dictionary has. */
		for (uint32_t k = node_id(lX, lC), lUsed = 1; lUsed; k++) {
			snprintf(lKey, sizeof lKey, "%s%u", pName, k);
			lUsed = 0;
			for (xmlNodePtr c = lN->children; c; c = c->next) {
				xmlChar *lOld = c->type == XML_ELEMENT_NODE ? xmlGetNsProp(c, BAD_CAST "Key", BAD_CAST NS_KEY) : NULL;
				lUsed |= lOld && !strcmp((const char *)lOld, lKey);
				xmlFree(lOld);
			}
		}
		xmlSetNsProp(lC, lNs, BAD_CAST "Key", BAD_CAST lKey);
	}
	x_dirty(lX);
	return xh_make(lX, lC);
}

static uint32_t ch_delete(NOXHandler *pH, const char *pName, uint32_t pI)
{
	XDoc *lX;
	xmlNodePtr lN = xnode(pH, &lX), lC = lN ? kid(lN, pName, pI, NULL) : NULL;
	if (!lC) {
		if (lN)
			pH->mError = E_ARG;
		return 0;
	}
	xmlUnlinkNode(lC);
	xmlFreeNode(lC);
	x_dirty(lX);
	return 1;
}

/* ---- attributes ---- */

/* The attribute's value (xmlFree it), or NULL with mError set (also when there is no pOut). */
static char *a_val(NOXHandler *pH, const char *pA, void *pOut)
{
	xmlNodePtr lN = xnode(pH, NULL);
	char *lV = lN && pOut ? (char *)xmlGetNoNsProp(lN, BAD_CAST pA) : NULL;
	if (lN && !lV)
		pH->mError = E_ARG;
	return lV;
}

static uint32_t a_has(NOXHandler *pH, const char *pA)
{
	xmlNodePtr lN = xnode(pH, NULL);
	return lN && xmlHasNsProp(lN, BAD_CAST pA, NULL);
}

static uint32_t a_remove(NOXHandler *pH, const char *pA)
{
	XDoc *lX;
	xmlNodePtr lN = xnode(pH, &lX);
	xmlAttrPtr lP = lN ? xmlHasNsProp(lN, BAD_CAST pA, NULL) : NULL;
	if (!lP)
		return 0;
	xmlRemoveProp(lP);
	x_dirty(lX);
	return 1;
}

/* Setting: each put_* writes one attribute of a node and returns 0 or an error code. */
static uint32_t put_text(xmlNodePtr pN, const char *pA, const char *pV)
{
	if (!pV)
		return E_ARG;
	xmlSetProp(pN, BAD_CAST pA, BAD_CAST pV);
	return 0;
}

static uint32_t put_s(xmlNodePtr pN, const char *pA, NOVoidHandler pV) { return put_text(pN, pA, str_get(pV)); }
static uint32_t put_f(xmlNodePtr pN, const char *pA, uint32_t pV) { return put_text(pN, pA, pV ? "true" : "false"); }

static uint32_t put_d(xmlNodePtr pN, const char *pA, double pV)
{
	char lBuf[40];
	fmt_num(lBuf, sizeof lBuf, pV);
	return put_text(pN, pA, lBuf);
}

static uint32_t put_i(xmlNodePtr pN, const char *pA, int32_t pV)
{
	char lBuf[16];
	snprintf(lBuf, sizeof lBuf, "%d", (int)pV);
	return put_text(pN, pA, lBuf);
}

static uint32_t put_e(xmlNodePtr pN, const char *pA, const char *const *pNames, int32_t pV)
{
	int lK = 0;
	while (pNames[lK])
		lK++;
	return pV >= 0 && pV < lK ? put_text(pN, pA, pNames[pV]) : E_ARG;
}

/* Runs one or more put_* on the handler's element lN: mError gets their failures. */
#define PUT(pH, expr) do { XDoc *lX; xmlNodePtr lN = xnode(pH, &lX); \
	if (lN && !(pH->mError = (expr))) x_dirty(lX); } while (0)

/* Reading: the value is written only when the attribute is there and well-formed. */
static void get_s(NOXHandler *pH, const char *pA, NOVoidHandler *pOut)
{
	char *lV = a_val(pH, pA, pOut);
	if (lV && !str_put(*pOut, lV))
		pH->mError = E_ARG;
	xmlFree(lV);
}

static void get_d(NOXHandler *pH, const char *pA, double *pOut)
{
	double lD;
	char *lV = a_val(pH, pA, pOut);
	if (lV && parse_num(lV, &lD))
		*pOut = lD;
	else if (lV)
		pH->mError = E_FORMAT;
	xmlFree(lV);
}

static void get_i(NOXHandler *pH, const char *pA, int32_t *pOut)
{
	double lD = pOut ? *pOut : 0;
	get_d(pH, pA, pOut ? &lD : NULL);
	if (pOut)
		*pOut = (int32_t)lD;
}

static void get_e(NOXHandler *pH, const char *pA, const char *const *pNames, int32_t *pOut)
{
	int lK = 0;
	char *lV = a_val(pH, pA, pOut);
	while (lV && pNames[lK] && strcmp(pNames[lK], lV))
		lK++;
	if (lV && pNames[lK])
		*pOut = lK;
	else if (lV)
		pH->mError = E_FORMAT;
	xmlFree(lV);
}

static void get_f(NOXHandler *pH, const char *pA, uint32_t *pOut)
{
	char *lV = a_val(pH, pA, pOut);
	if (lV)
		*pOut = !strcmp(lV, "true") || !strcmp(lV, "1");
	xmlFree(lV);
}

/* ---- the table's macros: one line per element class, child list or attribute ---- */

#define HANDLER NOXHandler *pH
#define CLASS(C) \
	EXPORT NOXHandler NAX##C##_getChild(HANDLER, uint32_t pI) { return ch_get(pH, NULL, pI); } \
	EXPORT uint32_t NAX##C##_getNumChilds(HANDLER) { return ch_num(pH, NULL); }
#define CHILD(C, N, name) \
	EXPORT NOXHandler NAX##C##_get##N(HANDLER, uint32_t pI) { return ch_get(pH, name, pI); } \
	EXPORT uint32_t NAX##C##_getNum##N(HANDLER) { return ch_num(pH, name); } \
	EXPORT NOXHandler NAX##C##_create##N(HANDLER, uint32_t pI) { return ch_create(pH, name, pI); } \
	EXPORT uint32_t NAX##C##_delete##N(HANDLER, uint32_t pI) { return ch_delete(pH, name, pI); }
#define ATTR(C, N, a, T, get, put) \
	EXPORT uint32_t NAX##C##_has##N(HANDLER) { return a_has(pH, a); } \
	EXPORT uint32_t NAX##C##_remove##N(HANDLER) { return a_remove(pH, a); } \
	EXPORT void NAX##C##_get##N(HANDLER, T *pV) { get; } \
	EXPORT void NAX##C##_set##N(HANDLER, T pV) { PUT(pH, put); }
#define DEFAULT(C, N, T, d) EXPORT T NAX##C##_getDefault##N(void) { return d; }

#define ASTR(C, N, a) ATTR(C, N, a, NOVoidHandler, get_s(pH, a, pV), put_s(lN, a, pV))
#define ADBL(C, N, a) ATTR(C, N, a, double, get_d(pH, a, pV), put_d(lN, a, pV))
#define AINT(C, N, a) ATTR(C, N, a, int32_t, get_i(pH, a, pV), put_i(lN, a, pV))
#define AFLAG(C, N, a) ATTR(C, N, a, uint32_t, get_f(pH, a, pV), put_f(lN, a, pV))
#define AENUM(C, N, a, E) ATTR(C, N, a, int32_t, get_e(pH, a, E, pV), put_e(lN, a, E, pV))
#define ADBLD(C, N, a, d) ADBL(C, N, a) DEFAULT(C, N, double, d)
#define AINTD(C, N, a, d) AINT(C, N, a) DEFAULT(C, N, int32_t, d)
#define AFLAGD(C, N, a, d) AFLAG(C, N, a) DEFAULT(C, N, uint32_t, d)
#define AENUMD(C, N, a, E, d) AENUM(C, N, a, E) DEFAULT(C, N, int32_t, d)

/* intialize(...): sets the attributes its parameters name (none: the element is left as it is). */
#define INIT0(C) EXPORT void NAX##C##_intialize(HANDLER) { xnode(pH, NULL); }
#define INIT(C, expr, ...) EXPORT void NAX##C##_intialize(HANDLER, __VA_ARGS__) { PUT(pH, expr); }
#define INITS(C, a) INIT(C, put_s(lN, a, pS), NOVoidHandler pS)

#include "nax_table.h"

INIT0(Break) INIT0(CP_Brush) INIT0(CP_Geometry) INIT0(CP_GradientStops) INIT0(CP_LinkTargets)
INIT0(CP_Outline) INIT0(CP_Resources) INIT0(CP_Transform) INIT0(CP_Visual) INIT0(Canvas)
INIT0(DocumentOutline) INIT0(DocumentStructure) INIT0(Figure) INIT0(FixedDocumentSequence)
INIT0(FixedDocument) INIT0(ListItem) INIT0(List) INIT0(Paragraph) INIT0(PathGeometry) INIT0(Path)
INIT0(ResourceDictionary) INIT0(Section) INIT0(StoryFragments) INIT0(TableCell) INIT0(TableRowGroup)
INIT0(TableRow) INIT0(Table)
INITS(DocumentReference, "Source") INITS(LinkTarget, "Name") INITS(MatrixTransform, "Matrix")
INITS(NamedElement, "NameReference") INITS(PageContent, "Source") INITS(PathFigure, "StartPoint")
INITS(PolyBezierSegment, "Points") INITS(PolyLineSegment, "Points")
INITS(PolyQuadraticBezierSegment, "Points") INITS(SolidColorBrush, "Color") INITS(Story, "StoryName")
INIT(ArcSegment, put_s(lN, "Point", pPoint) | put_s(lN, "Size", pSize) | put_d(lN, "RotationAngle", pAngle)
	| put_f(lN, "IsLargeArc", pLarge) | put_e(lN, "SweepDirection", ENUM_SWEEP, pSweep),
	NOVoidHandler pPoint, NOVoidHandler pSize, double pAngle, uint32_t pLarge, int32_t pSweep)
INIT(FixedPage, put_d(lN, "Width", pWidth) | put_d(lN, "Height", pHeight), double pWidth, double pHeight)
INIT(Glyphs, put_d(lN, "FontRenderingEmSize", pEm) | put_s(lN, "FontUri", pUri) | put_d(lN, "OriginX", pX)
	| put_d(lN, "OriginY", pY), double pEm, NOVoidHandler pUri, double pX, double pY)
INIT(GradientStop, put_s(lN, "Color", pColor) | put_d(lN, "Offset", pOffset), NOVoidHandler pColor, double pOffset)
INIT(ImageBrush, put_s(lN, "Viewbox", pBox) | put_s(lN, "Viewport", pPort)
	| put_e(lN, "ViewboxUnits", ENUM_UNITS, pBoxUnits) | put_e(lN, "ViewportUnits", ENUM_UNITS, pPortUnits)
	| put_s(lN, "ImageSource", pSource),
	NOVoidHandler pBox, NOVoidHandler pPort, int32_t pBoxUnits, int32_t pPortUnits, NOVoidHandler pSource)
INIT(LinearGradientBrush, put_e(lN, "MappingMode", ENUM_UNITS, pMode) | put_s(lN, "StartPoint", pStart)
	| put_s(lN, "EndPoint", pEnd), int32_t pMode, NOVoidHandler pStart, NOVoidHandler pEnd)
INIT(OutlineEntry, put_s(lN, "OutlineTarget", pTarget) | put_s(lN, "Description", pText),
	NOVoidHandler pTarget, NOVoidHandler pText)
INIT(RadialGradientBrush, put_e(lN, "MappingMode", ENUM_UNITS, pMode) | put_s(lN, "Center", pCenter)
	| put_s(lN, "GradientOrigin", pOrigin) | put_d(lN, "RadiusX", pRX) | put_d(lN, "RadiusY", pRY),
	int32_t pMode, NOVoidHandler pCenter, NOVoidHandler pOrigin, double pRX, double pRY)
INIT(StoryFragmentReference, put_i(lN, "Page", pPage), int32_t pPage)
INIT(StoryFragment, put_e(lN, "FragmentType", ENUM_FRAG, pType), int32_t pType)
INIT(VisualBrush, put_s(lN, "Viewbox", pBox) | put_s(lN, "Viewport", pPort)
	| put_e(lN, "ViewboxUnits", ENUM_UNITS, pBoxUnits) | put_e(lN, "ViewportUnits", ENUM_UNITS, pPortUnits),
	NOVoidHandler pBox, NOVoidHandler pPort, int32_t pBoxUnits, int32_t pPortUnits)

/* ---- DocumentStructure (from the FixedDocument) and StoryFragments (from the FixedPage) ---- */

/* The part related to the handler's part (a document or page) by pRel; when there is none, a new
 * one with an empty pRoot goes into pDir beside the FixedDocument part. */
static NOXHandler struct_part(NOHandler *pH, const char *pRel, const char *pDir, const char *pExt,
	const char *pCType, uint32_t pType, const char *pRoot)
{
	Package *lP = pkg_of(pH);
	Part *lSrc = lP ? part_of(pH) : NULL;
	uint32_t lID = 0;
	if (!lSrc)
		return xh_err(pH->mError);
	if (!rels_find(lP, pH->mID, pRel, &lID, 1)) {
		Part *lDoc = lSrc->type == PT_FixedPage ? pkg_part(lP, pkg_doc_of_page(lP, pH->mID)) : NULL;
		const char *lBase = (lDoc ? lDoc : lSrc)->name;
		size_t lLen = strrchr(lBase, '/') - lBase + 1;
		char lDir[lLen + strlen(pDir) + 1], lXml[200];
		snprintf(lDir, sizeof lDir, "%.*s%s", (int)lLen, lBase, pDir);
		snprintf(lXml, sizeof lXml, "<%s xmlns=\"" NS_DS "\"/>", pRoot);
		char *lName = pkg_unique_name(lP, lDir, pExt);
		lID = pkg_add(lP, lName, pCType, pType, (unsigned char *)strdup(lXml), strlen(lXml));
		rels_add(lP, pH->mID, pRel, lID);
		free(lName);
	}
	XDoc *lX = pkg_xml(lP, lID);
	xmlNodePtr lRoot = lX ? xmlDocGetRootElement(lX->doc) : NULL;
	if (!lRoot) {
		pH->mError = E_FORMAT;
		return xh_err(E_FORMAT);
	}
	return xh_make(lX, lRoot);
}

EXPORT NOXHandler NODocument_getDocumentStructure(NOHandler *pH)
{
	return struct_part(pH, REL_DS, "Structure", "struct",
		"application/vnd.ms-package.xps-documentstructure+xml", PT_DocumentStructure, "DocumentStructure");
}

EXPORT uint32_t NODocument_hasDocumentStructure(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	uint32_t lID;
	return lP && part_of(pH) && rels_find(lP, pH->mID, REL_DS, &lID, 1) > 0;
}

EXPORT NOXHandler NOPage_getStoryFragments(NOHandler *pH)
{
	return struct_part(pH, REL_SF, "Structure/Fragments", "frag",
		"application/vnd.ms-package.xps-storyfragments+xml", PT_StoryFragments, "StoryFragments");
}
