/* Part of the stand-in for the native XPS engine (libDravoTia.so): finding, selecting and
 * replacing the text of Glyphs runs (their UnicodeString), text selections (NOTextSelection),
 * and resolving links to named elements. */
#include <ft2build.h>
#include FT_FREETYPE_H
#include "engine.h"
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAXPAGES 65536

/* A text selection: entries of (Glyphs id, its matrix, box of the matched characters, text). */
typedef struct { uint32_t id; doubleMatrixC m; doubleRectC box; char *text; } TItem;
typedef struct { TItem *v; uint32_t n; } TSel;

static void ts_clear(TSel *pT)
{
	for (uint32_t i = 0; pT && i < pT->n; i++)
		free(pT->v[i].text);
	if (pT) {
		free(pT->v);
		pT->v = NULL;
		pT->n = 0;
	}
}

void tsel_free(void *pT)
{
	ts_clear(pT);
	free(pT);
}

static void ts_add(TSel *pT, uint32_t pID, doubleMatrixC pMatrix, doubleRectC pBox, const char *pText, size_t pLen)
{
	pT->v = realloc(pT->v, (pT->n + 1) * sizeof *pT->v);
	pT->v[pT->n++] = (TItem){ pID, pMatrix, pBox, strndup(pText, pLen) };
}

static void ts_copy(TSel *pDst, const TSel *pSrc)
{
	if (pDst == pSrc)
		return;
	ts_clear(pDst);
	for (uint32_t i = 0; i < pSrc->n; i++)
		ts_add(pDst, pSrc->v[i].id, pSrc->v[i].m, pSrc->v[i].box, pSrc->v[i].text, strlen(pSrc->v[i].text));
}

static TSel *ts_new(void)
{
	TSel *lT = calloc(1, sizeof *lT);
	live_add(lT, K_TEXTSEL);
	return lT;
}

static TSel *ts_of(NOVoidHandler *pH)
{
	pH->mError = 0;
	if (live_is(pH->mPtr, K_TEXTSEL))
		return pH->mPtr;
	pH->mError = E_ARG;
	return NULL;
}

/* The DOM of a FixedPage handler, its text selection made on demand. */
static XDoc *page_x(NOHandler *pH)
{
	XDoc *lX = xdoc_of(pH);
	xmlNodePtr lRoot = lX ? xmlDocGetRootElement(lX->doc) : NULL;
	if (lX && (!lRoot || strcmp((const char *)lRoot->name, "FixedPage"))) {
		pH->mError = E_ARG;
		return NULL;
	}
	if (lX && !lX->tsel)
		lX->tsel = calloc(1, sizeof(TSel));
	return lX;
}

/* The page part ids of a FixedDocument handler (malloc'd), else E_ARG and NULL. */
static uint32_t *doc_pages(NOHandler *pH, Package **pP, uint32_t *pN)
{
	Package *lP = *pP = pkg_of(pH);
	Part *lDoc = lP ? part_of(pH) : NULL;
	if (lP && (!lDoc || lDoc->type != PT_FixedDocument))
		pH->mError = E_ARG;
	if (!lDoc || pH->mError)
		return NULL;
	uint32_t *lPages = malloc(MAXPAGES * sizeof *lPages);
	*pN = pkg_pages(lP, pH->mID, lPages, MAXPAGES);
	return lPages;
}

/* A run's text and the length of its "{}" escape. */
static char *run_text(xmlNodePtr pG, int *pSkip)
{
	char *lText = x_attr(pG, "UnicodeString");
	*pSkip = lText && !strncmp(lText, "{}", 2) ? 2 : 0;
	return lText;
}

static int cps(const char *pText, size_t pBytes)   /* code points in the first pBytes of pText */
{
	int lN = 0;
	for (size_t i = 0; i < pBytes && pText[i]; i++)
		lN += ((unsigned char)pText[i] & 0xC0) != 0x80;
	return lN;
}

/* Visits the Glyphs runs of a page in markup order (none inside property elements such as
 * resources or brushes); stops when pF returns non-zero. */
typedef int (*run_fn)(XDoc *pX, xmlNodePtr pG, void *pCtx);

static int walk(XDoc *pX, xmlNodePtr pN, run_fn pF, void *pCtx)
{
	for (xmlNodePtr c = pN->children, lNext; c; c = lNext) {
		lNext = c->next;   /* pF may remove c */
		if (c->type != XML_ELEMENT_NODE || strchr((const char *)c->name, '.'))
			continue;
		if (!strcmp((const char *)c->name, "Glyphs") ? pF(pX, c, pCtx) : walk(pX, c, pF, pCtx))
			return 1;
	}
	return 0;
}

/* Finding: every non-overlapping match, or only the want-th (want >= 0). */
typedef struct { const char *find; TSel *t; long want, seen; } Find;

static int find_run(XDoc *pX, xmlNodePtr pG, void *pCtx)
{
	Find *lF = pCtx;
	int lSkip, lDone = 0;
	char *lText = run_text(pG, &lSkip);
	size_t lLen = strlen(lF->find);
	for (char *p = lText ? strstr(lText + lSkip, lF->find) : NULL; p && !lDone; p = strstr(p + lLen, lF->find)) {
		if (lF->want < 0 || lF->seen == lF->want) {
			doubleRectC lBox;
			int lFrom = cps(lText + lSkip, p - lText - lSkip);
			glyphs_box(pX, pG, lFrom, lFrom + cps(p, lLen), &lBox);
			ts_add(lF->t, node_id(pX, pG), node_ctm(pG), lBox, p, lLen);
			lDone = lF->want >= 0;
		}
		lF->seen++;
	}
	xmlFree(lText);
	return lDone;
}

static uint32_t find_text(NOHandler *pH, const char *pText, long pWant)
{
	XDoc *lX = page_x(pH);
	if (!lX)
		return 0;
	ts_clear(lX->tsel);
	char *lFind = cstr(pText);
	if (lFind && *lFind) {
		Find lF = { lFind, lX->tsel, pWant, 0 };
		walk(lX, xmlDocGetRootElement(lX->doc), find_run, &lF);
	} else
		pH->mError = E_ARG;
	free(lFind);
	return ((TSel *)lX->tsel)->n;
}

EXPORT uint32_t NOPage_findAndSelectText(NOHandler *pH, const char *pText, uint32_t pOccurrence)
{
	return find_text(pH, pText, pOccurrence) > 0;
}

EXPORT uint32_t NOPage_findAndSelectTextAll(NOHandler *pH, const char *pText)
{
	return find_text(pH, pText, -1);
}

EXPORT uint32_t NOPage_hasTextSelection(NOHandler *pH)
{
	XDoc *lX = page_x(pH);
	return lX && ((TSel *)lX->tsel)->n > 0;
}

EXPORT void NOPage_clearTextSelection(NOHandler *pH)
{
	XDoc *lX = page_x(pH);
	if (lX)
		ts_clear(lX->tsel);
}

EXPORT uint32_t NOPage_getIDForTextSelection(NOHandler *pH)
{
	XDoc *lX = page_x(pH);
	TSel *lT = lX ? lX->tsel : NULL;
	return lT && lT->n ? lT->v[0].id : 0;
}

EXPORT NOVoidHandler NOPage_getTextSelection(NOHandler *pH)
{
	NOVoidHandler lR = { NULL, 0 };
	XDoc *lX = page_x(pH);
	if (lX)
		ts_copy(lR.mPtr = ts_new(), lX->tsel);
	return lR;
}

/* The marquee: whole runs whose boxes meet the rectangle. */
static int marquee_run(XDoc *pX, xmlNodePtr pG, void *pCtx)
{
	doubleRectC *lRect = pCtx, lBox;
	int lSkip;
	char *lText = run_text(pG, &lSkip);
	if (lText && glyphs_box(pX, pG, 0, -1, &lBox) && lBox.mLeft <= lRect->mRight && lBox.mRight >= lRect->mLeft
			&& lBox.mTop <= lRect->mBottom && lBox.mBottom >= lRect->mTop)
		ts_add(pX->tsel, node_id(pX, pG), node_ctm(pG), lBox, lText + lSkip, strlen(lText + lSkip));
	xmlFree(lText);
	return 0;
}

EXPORT void NOPage_selectTextMarquee(NOHandler *pH, doubleRectC pRect)
{
	XDoc *lX = page_x(pH);
	if (!lX)
		return;
	ts_clear(lX->tsel);
	walk(lX, xmlDocGetRootElement(lX->doc), marquee_run, &pRect);
}

/* The Glyphs element with that id on the page, else E_ARG. */
static xmlNodePtr run_by_id(NOHandler *pH, XDoc *pX, uint32_t pID)
{
	xmlNodePtr lG = pX ? node_by_id(pX, pID) : NULL;
	if (pX && (!lG || lG->type != XML_ELEMENT_NODE || strcmp((const char *)lG->name, "Glyphs"))) {
		pH->mError = E_ARG;
		return NULL;
	}
	return lG;
}

EXPORT void NOPage_getTextProperties(NOHandler *pH, uint32_t pID, double *pX1, double *pY1, double *pX2,
	double *pY2, double *pX3, double *pY3, double *pX4, double *pY4, double *pSize)
{
	XDoc *lX = page_x(pH);
	xmlNodePtr lG = run_by_id(pH, lX, pID);
	doubleRectC lBox = { 0, 0, 0, 0 };
	if (lG)
		glyphs_box(lX, lG, 0, -1, &lBox);
	/* clockwise from the top left */
	*pX1 = *pX4 = lBox.mLeft;
	*pX2 = *pX3 = lBox.mRight;
	*pY1 = *pY2 = lBox.mTop;
	*pY3 = *pY4 = lBox.mBottom;
	*pSize = lG ? x_num(lG, "FontRenderingEmSize", 0) : 0;
}

/* Replaces every match in a run's text, unless dry; returns how many there are. */
static uint32_t replace_run(XDoc *pX, xmlNodePtr pG, const char *pFind, const char *pWith, int pDry)
{
	int lSkip;
	char *lText = run_text(pG, &lSkip);
	size_t lFL = strlen(pFind), lWL = strlen(pWith);
	uint32_t lN = 0;
	for (char *p = lText ? strstr(lText + lSkip, pFind) : NULL; p; p = strstr(p + lFL, pFind))
		lN++;
	if (lN && !pDry) {
		char *lOut = malloc(strlen(lText) + lN * lWL + 3), *lW = lOut + 2, *lValue = lW;
		const char *lRest = lText + lSkip;
		for (char *p; (p = strstr(lRest, pFind)); lRest = p + lFL) {
			memcpy(lW, lRest, p - lRest);
			lW = stpcpy(lW + (p - lRest), pWith);
		}
		strcpy(lW, lRest);
		if (lSkip || *lValue == '{')       /* the escape stays, or is needed before a '{' */
			memcpy(lValue = lOut, "{}", 2);
		xmlSetProp(pG, BAD_CAST "UnicodeString", BAD_CAST lValue);
		xmlUnsetProp(pG, BAD_CAST "Indices");
		if (!*lW && lW == lOut + 2) {      /* no text left: a run with none is not valid markup */
			xmlUnlinkNode(pG);
			xmlFreeNode(pG);
		}
		ts_clear(pX->tsel);
		x_dirty(pX);
		free(lOut);
	}
	xmlFree(lText);
	return lN;
}

EXPORT void NOPage_replaceText(NOHandler *pH, uint32_t pID, const char *pSearch, const char *pReplace)
{
	XDoc *lX = page_x(pH);
	xmlNodePtr lG = run_by_id(pH, lX, pID);
	char *lFind = cstr(pSearch), *lWith = cstr(pReplace);
	if (lG && (!lFind || !*lFind))
		pH->mError = E_ARG;
	else if (lG && !replace_run(lX, lG, lFind, lWith ? lWith : "", 0))
		pH->mError = E_NOTHING;
	free(lFind);
	free(lWith);
}

/* 1 when the run's font has a glyph for every character of the UTF-8 text. */
static int font_draws(XDoc *pX, xmlNodePtr pG, const char *pText)
{
	unsigned char *lData;
	FT_Face lFace = glyphs_face(pX, pG, &lData);
	int lOk = lFace != NULL;
	for (const unsigned char *s = (const unsigned char *)pText; *s && lOk; )
		lOk = FT_Get_Char_Index(lFace, utf8_next(&s)) != 0;
	if (lFace)
		FT_Done_Face(lFace);
	free(lData);
	return lOk;
}

/* The font part of a run: FontUri against the page's part name; 0 if none. */
static uint32_t run_font(XDoc *pX, xmlNodePtr pG)
{
	char *lUri = x_attr(pG, "FontUri"), *lAbs = lUri ? uri_resolve(pkg_part(pX->pkg, pX->part)->name, lUri) : NULL;
	uint32_t lID = lAbs ? pkg_find(pX->pkg, lAbs) : 0;
	xmlFree(lUri);
	free(lAbs);
	return lID;
}

typedef struct { const char *find, *with; NOVectorHandler *missing; int dry; uint32_t count; } Replace;

static int replace_each(XDoc *pX, xmlNodePtr pG, void *pCtx)
{
	Replace *lR = pCtx;
	int lSkip;
	char *lText = run_text(pG, &lSkip);
	int lHit = lText && strstr(lText + lSkip, lR->find);
	xmlFree(lText);
	if (!lHit)
		return 0;
	uint32_t lFont = run_font(pX, pG), i = 0, lN = NOVector_size(lR->missing);
	if (font_draws(pX, pG, lR->with))
		lR->count += replace_run(pX, pG, lR->find, lR->with, lR->dry);
	else if (lFont) {                     /* listed once */
		while (i < lN && NOVector_getPartIDAtIndex(lR->missing, i) != lFont)
			i++;
		if (i == lN)
			NOVector_addPartID(lR->missing, lFont);
	}
	return 0;
}

EXPORT uint32_t NODocument_searchAndReplaceText(NOHandler *pH, const char *pSearch, const char *pReplace,
	NOVectorHandler pMissing, uint32_t pDryRun)
{
	Package *lP;
	uint32_t lN = 0, *lPages = doc_pages(pH, &lP, &lN);
	char *lFind = cstr(pSearch), *lWith = cstr(pReplace);
	Replace lReplace = { lFind, lWith ? lWith : "", &pMissing, pDryRun != 0, 0 };
	if (lPages && (!lFind || !*lFind))
		pH->mError = E_ARG;
	for (uint32_t i = 0; lPages && !pH->mError && i < lN; i++) {
		XDoc *lX = pkg_xml(lP, lPages[i]);
		if (lX)
			walk(lX, xmlDocGetRootElement(lX->doc), replace_each, &lReplace);
	}
	free(lPages);
	free(lFind);
	free(lWith);
	return lReplace.count;
}

/* The first element from pN on (and below) whose Name is pName. */
static xmlNodePtr by_name(xmlNodePtr pN, const char *pName)
{
	for (xmlNodePtr c = pN; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE)
			continue;
		char *lV = x_attr(c, "Name");
		int lHit = lV && !strcmp(lV, pName);
		xmlFree(lV);
		xmlNodePtr lF = lHit ? c : by_name(c->children, pName);
		if (lF)
			return lF;
	}
	return NULL;
}

/* Does the reference, against the document or against the page itself, name this page? */
static int names_page(const char *pRef, const char *pDoc, const char *pPage)
{
	char *lFromDoc = uri_resolve(pDoc, pRef), *lFromPage = uri_resolve(pPage, pRef);
	int lHit = (lFromDoc && !strcasecmp(lFromDoc, pPage)) || (lFromPage && !strcasecmp(lFromPage, pPage));
	free(lFromDoc);
	free(lFromPage);
	return lHit;
}

EXPORT uint32_t NODocument_resolveLink(NOHandler *pH, const char *pLink, uint16_t *pPage, uint32_t *pObject)
{
	Package *lP;
	uint32_t lN = 0, lFound = 0, *lPages = doc_pages(pH, &lP, &lN);
	char *lRef = cstr(pLink), *lHash = lRef ? strchr(lRef, '#') : NULL, *lName = lHash ? lHash + 1 : lRef;
	*pPage = 0;
	*pObject = 0;
	if (lHash)
		*lHash = 0;
	if (lPages && (!lName || !*lName))
		pH->mError = E_ARG;
	for (uint32_t i = 0; lPages && !pH->mError && i < lN && !lFound; i++) {
		const char *lPageName = pkg_part(lP, lPages[i])->name;
		XDoc *lX = lHash && *lRef && !names_page(lRef, pkg_part(lP, pH->mID)->name, lPageName)
			? NULL : pkg_xml(lP, lPages[i]);
		xmlNodePtr lE = lX ? by_name(xmlDocGetRootElement(lX->doc), lName) : NULL;
		if (lE) {
			*pPage = lPages[i];
			*pObject = node_id(lX, lE);
			lFound = 1;
		}
	}
	free(lPages);
	free(lRef);
	return lFound;
}

/* NOTextSelection: a handed-out copy of a page's text selection. */
EXPORT NOVoidHandler NOTextSelection_new(void)
{
	return (NOVoidHandler){ ts_new(), 0 };
}

EXPORT void NOTextSelection_delete(NOVoidHandler *pH)
{
	TSel *lT = ts_of(pH);
	if (lT) {
		live_del(lT);
		ts_clear(lT);
		free(lT);
		pH->mPtr = NULL;
	}
}

EXPORT void NOTextSelection_copy(NOVoidHandler *pH, NOVoidHandler pFrom)
{
	TSel *lT = ts_of(pH);
	if (lT && !live_is(pFrom.mPtr, K_TEXTSEL))
		pH->mError = E_ARG;
	else if (lT)
		ts_copy(lT, pFrom.mPtr);
}

EXPORT uint32_t NOTextSelection_getNumberOfSelections(NOVoidHandler *pH)
{
	TSel *lT = ts_of(pH);
	return lT ? lT->n : 0;
}

/* The pIndex-th entry, else E_ARG and NULL. */
static TItem *ts_item(NOVoidHandler *pH, uint32_t pIndex)
{
	TSel *lT = ts_of(pH);
	if (lT && pIndex >= lT->n)
		pH->mError = E_ARG;
	return lT && pIndex < lT->n ? &lT->v[pIndex] : NULL;
}

EXPORT void NOTextSelection_getSelection(NOVoidHandler *pH, uint32_t pIndex, uint32_t *pID, doubleMatrixC *pMatrix, doubleRectC *pBox)
{
	TItem *lE = ts_item(pH, pIndex);
	if (lE) {
		*pID = lE->id;
		*pMatrix = lE->m;
		*pBox = lE->box;
	}
}

EXPORT NOVoidHandler NOTextSelection_getSelectedTextPart(NOVoidHandler *pH, uint32_t pIndex)
{
	TItem *lE = ts_item(pH, pIndex);
	return lE ? str_new(lE->text) : (NOVoidHandler){ NULL, E_ARG };
}
