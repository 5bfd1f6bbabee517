/* Stand-in for the native XPS engine: the registry of live objects, strings, vectors, options,
 * handlers and the object-model plumbing (node ids, NXType codes) that every other file uses. */
#include "engine.h"
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

/* ---- live objects: an open-addressing set of pointer → kind, guarded for finalizer threads ---- */
static pthread_mutex_t mLock = PTHREAD_MUTEX_INITIALIZER;
static struct { const void *p; int kind; } *mLive;
static size_t mCap, mUsed;

static size_t live_slot(const void *pP)
{
	size_t i = ((uintptr_t)pP >> 4) * 2654435761u % mCap;
	while (mLive[i].p && mLive[i].p != pP)
		i = (i + 1) % mCap;
	return i;
}

static void live_put(const void *pP, int pKind)
{
	size_t i = live_slot(pP);
	if (!mLive[i].p)
		mUsed++;
	mLive[i].p = pP;
	mLive[i].kind = pKind;
}

void live_add(void *pP, int pKind)
{
	pthread_mutex_lock(&mLock);
	if (mUsed * 2 >= mCap) {
		size_t lOld = mCap;
		__typeof__(mLive) lTable = mLive;
		mCap = mCap ? mCap * 2 : 256;
		mLive = calloc(mCap, sizeof *mLive);
		mUsed = 0;
		for (size_t i = 0; i < lOld; i++)
			if (lTable[i].p && lTable[i].kind)
				live_put(lTable[i].p, lTable[i].kind);
		free(lTable);
	}
	live_put(pP, pKind);
	pthread_mutex_unlock(&mLock);
}

/* A removed entry keeps its pointer with kind 0, so probing chains stay intact. */
void live_del(void *pP)
{
	pthread_mutex_lock(&mLock);
	if (mCap) {
		size_t i = live_slot(pP);
		if (mLive[i].p)
			mLive[i].kind = 0;
	}
	pthread_mutex_unlock(&mLock);
}

int live_is(const void *pP, int pKind)
{
	int lOk = 0;
	pthread_mutex_lock(&mLock);
	if (pP && mCap) {
		size_t i = live_slot(pP);
		lOk = mLive[i].p == pP && mLive[i].kind == pKind;
	}
	pthread_mutex_unlock(&mLock);
	return lOk;
}

/* Takes a live object of that kind out of the registry; returns it, or NULL when it was not live. */
static void *live_take(void *pP, int pKind)
{
	void *lRet = NULL;
	pthread_mutex_lock(&mLock);
	if (pP && mCap) {
		size_t i = live_slot(pP);
		if (mLive[i].p == pP && mLive[i].kind == pKind) {
			mLive[i].kind = 0;
			lRet = pP;
		}
	}
	pthread_mutex_unlock(&mLock);
	return lRet;
}

char *cstr(const char *pBytes)
{
	return strdup(pBytes ? pBytes : "");
}

/* ---- library ---- */
EXPORT void NOLibrary_Initialize(const char *pKey)
{
	/* No key is accepted: the stand-in stays unlicensed whatever it is given. */
}

EXPORT void NOLibrary_GetVersion(uint32_t *pMajor, uint32_t *pMinor, uint32_t *pRevision, uint32_t *pBuild, uint32_t *pState)
{
	*pMajor = 0;
	*pMinor = 1;
	*pRevision = 0;
	*pBuild = 0;
	*pState = 0;
}

/* ---- NOString ---- */
NOVoidHandler str_new(const char *pS)
{
	NString *lS = malloc(sizeof *lS);
	lS->s = cstr(pS);
	live_add(lS, K_STRING);
	return (NOVoidHandler){ lS, 0 };
}

const char *str_get(NOVoidHandler pH)
{
	return live_is(pH.mPtr, K_STRING) ? ((NString *)pH.mPtr)->s : NULL;
}

int str_put(NOVoidHandler pH, const char *pS)
{
	if (!live_is(pH.mPtr, K_STRING))
		return 0;
	NString *lS = pH.mPtr;
	free(lS->s);
	lS->s = cstr(pS);
	return 1;
}

EXPORT NOVoidHandler NOString_new(void) { return str_new(""); }
EXPORT NOVoidHandler NOString_newWithCString(const char *pS) { return str_new(pS); }

EXPORT void NOString_delete(NOVoidHandler *pH)
{
	NString *lS = live_take(pH->mPtr, K_STRING);
	if (lS) {
		free(lS->s);
		free(lS);
	}
	pH->mPtr = NULL;
}

EXPORT const char *NOString_c_str(NOVoidHandler *pH)
{
	const char *lS = str_get(*pH);
	pH->mError = lS ? 0 : E_ARG;
	return lS ? lS : "";
}

EXPORT uint32_t NOString_size(NOVoidHandler *pH)
{
	const char *lS = str_get(*pH);
	pH->mError = lS ? 0 : E_ARG;
	return lS ? (uint32_t)strlen(lS) : 0;
}

/* ---- NOStringVector ---- */
void strvec_push(NStrVec *pV, const char *pS)
{
	pV->v = realloc(pV->v, (pV->n + 1) * sizeof(char *));
	pV->v[pV->n++] = cstr(pS);
}

static void strvec_clear(NStrVec *pV)
{
	for (uint32_t i = 0; i < pV->n; i++)
		free(pV->v[i]);
	free(pV->v);
	pV->v = NULL;
	pV->n = 0;
}

static NOVoidHandler obj_new(size_t pSize, int pKind)
{
	void *lObj = calloc(1, pSize);
	live_add(lObj, pKind);
	return (NOVoidHandler){ lObj, 0 };
}

static void *obj_of(NOVoidHandler *pH, int pKind)
{
	int lOk = live_is(pH->mPtr, pKind);
	pH->mError = lOk ? 0 : E_ARG;
	return lOk ? pH->mPtr : NULL;
}

EXPORT NOVoidHandler NOStringVector_new(void) { return obj_new(sizeof(NStrVec), K_STRVEC); }

/* Frees a string vector (also the store of options and package maps) of that kind. */
static void strvec_delete(NOVoidHandler *pH, int pKind)
{
	NStrVec *lV = live_take(pH->mPtr, pKind);
	if (lV) {
		strvec_clear(lV);
		free(lV);
	}
	pH->mPtr = NULL;
}

EXPORT void NOStringVector_delete(NOVoidHandler *pH) { strvec_delete(pH, K_STRVEC); }

EXPORT void NOStringVector_clear(NOVoidHandler *pH)
{
	NStrVec *lV = obj_of(pH, K_STRVEC);
	if (lV)
		strvec_clear(lV);
}

EXPORT uint32_t NOStringVector_getSize(NOVoidHandler *pH)
{
	NStrVec *lV = obj_of(pH, K_STRVEC);
	return lV ? lV->n : 0;
}

EXPORT void NOStringVector_getString(NOVoidHandler *pH, uint32_t pIndex, NOVoidHandler *pOut)
{
	NStrVec *lV = obj_of(pH, K_STRVEC);
	if (lV && (pIndex >= lV->n || !str_put(*pOut, lV->v[pIndex])))
		pH->mError = E_ARG;
}

/* ---- NOOptions: key/value pairs, kept as a string vector of key, value, key, value… ---- */
EXPORT NOVoidHandler NOOptions_new(void) { return obj_new(sizeof(NStrVec), K_OPTIONS); }

EXPORT void NOOptions_delete(NOVoidHandler *pH) { strvec_delete(pH, K_OPTIONS); }

EXPORT void NOOptions_setOption(NOVoidHandler *pH, const char *pKey, const char *pValue)
{
	NStrVec *lV = obj_of(pH, K_OPTIONS);
	if (!lV)
		return;
	for (uint32_t i = 0; i + 1 < lV->n; i += 2)
		if (!strcmp(lV->v[i], pKey)) {
			free(lV->v[i + 1]);
			lV->v[i + 1] = cstr(pValue);
			return;
		}
	strvec_push(lV, pKey);
	strvec_push(lV, pValue);
}

/* The value of an option, or NULL (for the exporters). */
const char *options_get(NOVoidHandler pH, const char *pKey)
{
	if (!live_is(pH.mPtr, K_OPTIONS))
		return NULL;
	NStrVec *lV = pH.mPtr;
	for (uint32_t i = 0; i + 1 < lV->n; i += 2)
		if (!strcmp(lV->v[i], pKey))
			return lV->v[i + 1];
	return NULL;
}

/* ---- NOPackageMap: a name → package table for scripts; nothing fills it here ---- */
EXPORT NOVoidHandler NOPackageMap_new(void) { return obj_new(sizeof(NStrVec), K_MAP); }

EXPORT void NOPackageMap_delete(NOVoidHandler *pH) { strvec_delete(pH, K_MAP); }

/* ---- NOVector: part ids of one package ---- */
typedef struct { uint16_t *ids; uint32_t n; } NVec;

EXPORT NOVectorHandler NOVector_new(NOHandler pPackage)
{
	NVec *lV = calloc(1, sizeof *lV);
	live_add(lV, K_VECTOR);
	return (NOVectorHandler){ pPackage.mPackage, lV, 0 };
}

static NVec *vec_of(NOVectorHandler *pH)
{
	int lOk = live_is(pH->mPtr, K_VECTOR);
	pH->mError = lOk ? 0 : E_ARG;
	return lOk ? pH->mPtr : NULL;
}

EXPORT void NOVector_delete(NOVectorHandler *pH)
{
	NVec *lV = live_take(pH->mPtr, K_VECTOR);
	if (lV) {
		free(lV->ids);
		free(lV);
	}
	pH->mPtr = NULL;
}

EXPORT void NOVector_addPartID(NOVectorHandler *pH, uint16_t pID)
{
	NVec *lV = vec_of(pH);
	if (!lV)
		return;
	lV->ids = realloc(lV->ids, (lV->n + 1) * sizeof(uint16_t));
	lV->ids[lV->n++] = pID;
}

EXPORT void NOVector_addPart(NOVectorHandler *pH, NOHandler pPart) { NOVector_addPartID(pH, (uint16_t)pPart.mID); }

EXPORT uint16_t NOVector_getPartIDAtIndex(NOVectorHandler *pH, uint32_t pIndex)
{
	NVec *lV = vec_of(pH);
	if (lV && pIndex < lV->n)
		return lV->ids[pIndex];
	pH->mError = E_ARG;
	return 0;
}

EXPORT uint32_t NOVector_size(NOVectorHandler *pH)
{
	NVec *lV = vec_of(pH);
	return lV ? lV->n : 0;
}

/* Replaces a vector's content with ids (the getFonts/getImages/getParts family); returns n. */
uint32_t vec_fill(NOVectorHandler pH, const uint32_t *pIds, uint32_t pN)
{
	NVec *lV = vec_of(&pH);
	if (!lV)
		return 0;
	lV->n = 0;
	for (uint32_t i = 0; i < pN; i++)
		NOVector_addPartID(&pH, (uint16_t)pIds[i]);
	return pN;
}

/* ---- NOSelection objects (node ids of one page) ---- */
NOSelectionHandler sel_new(void *pDoc, const uint32_t *pIds, uint32_t pN)
{
	NSel *lS = calloc(1, sizeof *lS);
	lS->doc = pDoc;
	lS->n = pN;
	lS->ids = malloc((pN + 1) * sizeof(uint32_t));
	if (pN)
		memcpy(lS->ids, pIds, pN * sizeof(uint32_t));
	live_add(lS, K_SELECTION);
	return (NOSelectionHandler){ lS, 0 };
}

/* ---- the object model's plumbing ---- */
static const char *mTypeNames[] = { "", "DocumentStructure", "DocumentStructure.Outline", "DocumentOutline",
	"OutlineEntry", "Story", "StoryFragmentReference", "StoryFragments", "StoryFragment", "StoryBreak",
	"SectionStructure", "ParagraphStructure", "TableStructure", "TableRowGroupStructure", "TableRowStructure",
	"TableCellStructure", "ListStructure", "ListItemStructure", "FigureStructure", "NamedElement",
	"MatrixTransform", "SolidColorBrush", "ImageBrush", "VisualBrush", "LinearGradientBrush",
	"RadialGradientBrush", "GradientStop", "PathGeometry", "Glyphs", "Path", "PathFigure", "ArcSegment",
	"PolyQuadraticBezierSegment", "PolyLineSegment", "PolyBezierSegment", "Canvas", "ResourceDictionary",
	"FixedPage", "FixedDocument", "PageContent", "FixedDocumentSequence", "DocumentReference", "LinkTarget" };

/* Property elements (Owner.Property) by property name: their xCP_* code. */
static const struct { const char *prop; uint32_t type; } mProps[] = {
	{ "Outline", 2 }, { "LinkTargets", 43 }, { "RenderTransform", 44 }, { "Transform", 44 },
	{ "Visual", 45 }, { "GradientStops", 46 }, { "Data", 47 }, { "Clip", 47 }, { "Fill", 48 },
	{ "Stroke", 48 }, { "OpacityMask", 48 }, { "Resources", 49 } };

uint32_t nxtype_of(xmlNodePtr pN)
{
	if (!pN || pN->type != XML_ELEMENT_NODE)
		return 0;
	const char *lName = (const char *)pN->name, *lDot = strchr(lName, '.');
	if (lDot) {
		for (size_t i = 0; i < sizeof mProps / sizeof *mProps; i++)
			if (!strcmp(lDot + 1, mProps[i].prop))
				return mProps[i].type;
		return 0;
	}
	for (uint32_t i = 1; i < sizeof mTypeNames / sizeof *mTypeNames; i++)
		if (!strcmp(lName, mTypeNames[i]))
			return i;
	return 0;
}

uint32_t node_id(XDoc *pX, xmlNodePtr pN)
{
	if (!pN)
		return 0;
	if (!pN->_private)
		pN->_private = (void *)++pX->next;
	return (uint32_t)(uintptr_t)pN->_private;
}

static xmlNodePtr find_id(xmlNodePtr pN, uintptr_t pID)
{
	for (; pN; pN = pN->next) {
		if (pN->type != XML_ELEMENT_NODE && pN->type != XML_TEXT_NODE && pN->type != XML_CDATA_SECTION_NODE)
			continue;
		if ((uintptr_t)pN->_private == pID)
			return pN;
		xmlNodePtr lHit = pN->type == XML_ELEMENT_NODE ? find_id(pN->children, pID) : NULL;
		if (lHit)
			return lHit;
	}
	return NULL;
}

xmlNodePtr node_by_id(XDoc *pX, uint32_t pID)
{
	return pX && pX->doc && pID ? find_id(pX->doc->children, pID) : NULL;
}

NOXHandler xh_err(uint32_t pCode)
{
	return (NOXHandler){ NULL, 0, 0, pCode };
}

NOXHandler xh_make(XDoc *pX, xmlNodePtr pN)
{
	if (!pX || !pN)
		return xh_err(E_ARG);
	return (NOXHandler){ pX, nxtype_of(pN), node_id(pX, pN), 0 };
}

xmlNodePtr xnode(NOXHandler *pH, XDoc **pX)
{
	pH->mError = 0;
	XDoc *lX = live_is(pH->mDoc, K_XDOC) ? pH->mDoc : NULL;
	xmlNodePtr lN = node_by_id(lX, pH->mCursor);
	if (!lN || lN->type != XML_ELEMENT_NODE) {
		pH->mError = E_ARG;
		return NULL;
	}
	if (pX)
		*pX = lX;
	return lN;
}

void x_dirty(XDoc *pX)
{
	if (pX && pX->pkg)
		pX->pkg->dirty = 1;
}

XDoc *xdoc_of_node(xmlNodePtr pN)
{
	return pN && pN->doc ? pN->doc->_private : NULL;
}

/* ---- XML helpers ---- */
xmlNodePtr x_child(xmlNodePtr pN, const char *pName, int pIdx)
{
	for (xmlNodePtr c = pN ? pN->children : NULL; c; c = c->next)
		if (c->type == XML_ELEMENT_NODE && (!pName || !strcmp((const char *)c->name, pName)) && pIdx-- == 0)
			return c;
	return NULL;
}

uint32_t x_count(xmlNodePtr pN, const char *pName)
{
	uint32_t lN = 0;
	for (xmlNodePtr c = pN ? pN->children : NULL; c; c = c->next)
		if (c->type == XML_ELEMENT_NODE && (!pName || !strcmp((const char *)c->name, pName)))
			lN++;
	return lN;
}

char *x_attr(xmlNodePtr pN, const char *pName)
{
	return pN ? (char *)xmlGetProp(pN, (const xmlChar *)pName) : NULL;
}

double x_num(xmlNodePtr pN, const char *pName, double pDef)
{
	char *lV = x_attr(pN, pName);
	double lD = lV ? strtod(lV, NULL) : pDef;
	xmlFree(lV);
	return lD;
}
