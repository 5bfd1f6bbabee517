/* Part of the stand-in for the native XPS engine (libDravoTia.so): objects on a page — path
 * geometry and bounding boxes, hit-testing, object selections (NOSelection), moving, removing,
 * transparency checks, undo/redo checkpoints, and page composition (copying pages and their
 * resources, inlining static resources, flattening transparency). */
#include "engine.h"
#include <ctype.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NODE_IS(n, s) ((n) && (n)->type == XML_ELEMENT_NODE && !strcmp((const char *)(n)->name, (s)))
#define IS_OBJ(n) (NODE_IS(n, "Path") || NODE_IS(n, "Glyphs"))

/* ---- small lists ---- */

typedef struct { xmlNodePtr *v; uint32_t n, cap; } NodeList;
typedef struct { double x, y; int k; } Pt;   /* k: 1 figure start, 0 line vertex, 2 curve sample */
typedef struct { Pt *v; int n, cap; } Pts;

#define PUSH(l, item) do { if ((l)->n == (l)->cap) { (l)->cap = (l)->cap ? 2 * (l)->cap : 16; \
	(l)->v = realloc((l)->v, (l)->cap * sizeof *(l)->v); } (l)->v[(l)->n++] = (item); } while (0)

/* The Canvas/Path/Glyphs tree of a page: Path and Glyphs in document order (property elements,
 * resources and brushes are not objects). */
static void objs_collect(xmlNodePtr pN, NodeList *pL)
{
	for (xmlNodePtr c = pN->children; c; c = c->next) {
		if (NODE_IS(c, "Canvas"))
			objs_collect(c, pL);
		else if (IS_OBJ(c))
			PUSH(pL, c);
	}
}

/* Every element under pN with attribute pName = pValue (pValue NULL: any), in document order. */
static void attr_collect(xmlNodePtr pN, const char *pName, const char *pValue, NodeList *pL)
{
	for (xmlNodePtr c = pN->children; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE)
			continue;
		xmlChar *lV = xmlGetProp(c, (const xmlChar *)pName);
		if (lV && (!pValue || !strcmp((char *)lV, pValue)))
			PUSH(pL, c);
		xmlFree(lV);
		attr_collect(c, pName, pValue, pL);
	}
}

/* <Name.prop> child of an element, e.g. Path.Fill */
static xmlNodePtr prop_elem(xmlNodePtr pN, const char *pProp)
{
	char lName[96];
	snprintf(lName, sizeof lName, "%s.%s", (const char *)pN->name, pProp);
	return x_child(pN, lName, 0);
}

/* ---- handlers ---- */

static XDoc *page_x(NOHandler *pH, xmlNodePtr *pRoot)
{
	XDoc *lX = xdoc_of(pH);
	*pRoot = lX ? xmlDocGetRootElement(lX->doc) : NULL;
	if (lX && !*pRoot) {
		pH->mError = E_FORMAT;
		return NULL;
	}
	return lX;
}

static xmlNodePtr page_obj(NOHandler *pH, uint32_t pID, XDoc **pX)
{
	xmlNodePtr lRoot, lN = NULL;
	XDoc *lX = page_x(pH, &lRoot);
	if (lX && (!(lN = node_by_id(lX, pID)) || lN->type != XML_ELEMENT_NODE)) {
		pH->mError = E_ARG;
		lN = NULL;
	}
	*pX = lX;
	return lN;
}

/* ---- static resources ---- */

#define NS_KEY "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key"

static char *attr_key(xmlNodePtr pN)
{
	for (xmlAttrPtr a = pN->properties; a; a = a->next)
		if (!strcmp((const char *)a->name, "Key"))
			return (char *)xmlNodeGetContent((xmlNodePtr)a);
	return NULL;
}

/* The element a "{StaticResource key}" value names, looked up from pN outwards through the
 * X.Resources dictionaries (local or Source= parts); NULL when it is no reference or unknown. */
xmlNodePtr res_find(XDoc *pX, xmlNodePtr pN, const char *pRef)
{
	const char *lKey = pRef;
	while (isspace((unsigned char)*lKey))
		lKey++;
	if (strncmp(lKey, "{StaticResource", 15))
		return NULL;
	for (lKey += 15; isspace((unsigned char)*lKey); lKey++)
		;
	size_t lLen = strcspn(lKey, "} \t");
	for (xmlNodePtr a = pN; a && a->type == XML_ELEMENT_NODE; a = a->parent) {
		xmlNodePtr lD = x_child(prop_elem(a, "Resources"), NULL, 0);
		char *lSrc = lD ? x_attr(lD, "Source") : NULL;
		if (lSrc) {
			Part *lPt = pkg_part(pX->pkg, pX->part);
			char *lAbs = lPt ? uri_resolve(lPt->name, lSrc) : NULL;
			uint32_t lID = lAbs ? pkg_find(pX->pkg, lAbs) : 0;
			XDoc *lRx = lID ? pkg_xml(pX->pkg, lID) : NULL;
			lD = lRx ? xmlDocGetRootElement(lRx->doc) : NULL;
			free(lAbs);
			xmlFree(lSrc);
		}
		for (xmlNodePtr c = x_child(lD, NULL, 0); c; c = c->next) {
			char *lK = c->type == XML_ELEMENT_NODE ? attr_key(c) : NULL;
			int lHit = lK && strlen(lK) == lLen && !strncmp(lK, lKey, lLen);
			xmlFree(lK);
			if (lHit)
				return c;
		}
	}
	return NULL;
}

/* An attribute's value or, for a reference, the element it names (*pRes). */
static char *attr_or_res(XDoc *pX, xmlNodePtr pN, const char *pName, xmlNodePtr *pRes)
{
	char *lV = x_attr(pN, pName);
	*pRes = lV && lV[0] == '{' ? res_find(pX, pN, lV) : NULL;
	return lV;
}

/* ---- geometry ---- */

static void pt_add(Pts *pP, doubleMatrixC pM, double pX, double pY, int pK)
{
	m_apply(pM, &pX, &pY);
	Pt lP = { pX, pY, pK };
	PUSH(pP, lP);
}

static void cubic(Pts *pP, doubleMatrixC pM, double pX0, double pY0, double pX1, double pY1,
	double pX2, double pY2, double pX3, double pY3)
{
	for (int i = 1; i <= 8; i++) {
		double lT = i / 8.0, lU = 1 - lT;
		double lA = lU * lU * lU, lB = 3 * lU * lU * lT, lC = 3 * lU * lT * lT, lD = lT * lT * lT;
		pt_add(pP, pM, lA * pX0 + lB * pX1 + lC * pX2 + lD * pX3, lA * pY0 + lB * pY1 + lC * pY2 + lD * pY3, 2);
	}
}

static void quad(Pts *pP, doubleMatrixC pM, double pX0, double pY0, double pX1, double pY1, double pX2, double pY2)
{
	cubic(pP, pM, pX0, pY0, pX0 + 2 * (pX1 - pX0) / 3, pY0 + 2 * (pY1 - pY0) / 3,
		pX2 + 2 * (pX1 - pX2) / 3, pY2 + 2 * (pY1 - pY2) / 3, pX2, pY2);
}

/* Elliptical arc from (pX1,pY1) to (pX2,pY2), endpoint form; sampled along the ellipse. */
static void arc(Pts *pP, doubleMatrixC pM, double pX1, double pY1, double pRx, double pRy, double pDeg,
	int pLarge, int pSweep, double pX2, double pY2)
{
	pRx = fabs(pRx), pRy = fabs(pRy);
	if (pRx == 0 || pRy == 0 || (pX1 == pX2 && pY1 == pY2)) {
		pt_add(pP, pM, pX2, pY2, 0);
		return;
	}
	double lC = cos(pDeg * M_PI / 180), lS = sin(pDeg * M_PI / 180);
	double lDx = (pX1 - pX2) / 2, lDy = (pY1 - pY2) / 2;
	double lXp = lC * lDx + lS * lDy, lYp = -lS * lDx + lC * lDy;
	double lL = lXp * lXp / (pRx * pRx) + lYp * lYp / (pRy * pRy);
	if (lL > 1)
		pRx *= sqrt(lL), pRy *= sqrt(lL);
	double lDen = pRx * pRx * lYp * lYp + pRy * pRy * lXp * lXp;
	double lCo = lDen > 0 ? sqrt(fmax(0, (pRx * pRx * pRy * pRy - lDen) / lDen)) : 0;
	if (pLarge == pSweep)
		lCo = -lCo;
	double lCxp = lCo * pRx * lYp / pRy, lCyp = -lCo * pRy * lXp / pRx;
	double lCx = lC * lCxp - lS * lCyp + (pX1 + pX2) / 2, lCy = lS * lCxp + lC * lCyp + (pY1 + pY2) / 2;
	double lT1 = atan2((lYp - lCyp) / pRy, (lXp - lCxp) / pRx);
	double lDt = atan2((-lYp - lCyp) / pRy, (-lXp - lCxp) / pRx) - lT1;
	if (pSweep && lDt < 0)
		lDt += 2 * M_PI;
	else if (!pSweep && lDt > 0)
		lDt -= 2 * M_PI;
	for (int i = 1; i < 16; i++) {
		double lT = lT1 + lDt * i / 16, lEx = pRx * cos(lT), lEy = pRy * sin(lT);
		pt_add(pP, pM, lCx + lEx * lC - lEy * lS, lCy + lEx * lS + lEy * lC, 2);
	}
	pt_add(pP, pM, pX2, pY2, 2);
}

static const char *sep(const char *pS)
{
	while (*pS && (isspace((unsigned char)*pS) || *pS == ','))
		pS++;
	return pS;
}

static int num(const char **pS, double *pV)
{
	const char *lT = sep(*pS);
	char *lE;
	if (!(isdigit((unsigned char)*lT) || *lT == '-' || *lT == '+' || *lT == '.'))
		return 0;
	*pV = strtod(lT, &lE);
	if (lE == lT)
		return 0;
	*pS = lE;
	return 1;
}

/* The abbreviated geometry syntax: F0/F1, M L H V C Q S A Z and their relative forms. */
static void geo_abbr(const char *pS, doubleMatrixC pM, Pts *pP)
{
	static const char lCmds[] = "MLHVCQSA", lArgc[] = { 2, 2, 1, 1, 6, 4, 4, 7 };
	double lCx = 0, lCy = 0, lSx = 0, lSy = 0, lLx = 0, lLy = 0, lA[7];
	char lCmd = 0, lPrev = 0;
	if (*(pS = sep(pS)) == 'F' && (*(pS = sep(pS + 1)) == '0' || *pS == '1'))
		pS++;
	while (*(pS = sep(pS))) {
		if (isalpha((unsigned char)*pS)) {
			lCmd = *pS++;
			if (lCmd == 'Z' || lCmd == 'z') {
				pt_add(pP, pM, lCx = lSx, lCy = lSy, 0);
				lPrev = lCmd = 0;
				continue;
			}
		}
		const char *lAt = lCmd ? strchr(lCmds, toupper(lCmd)) : NULL;
		if (!lAt)
			return;
		int lK = lArgc[lAt - lCmds], i, lRel = islower(lCmd);
		for (i = 0; i < lK && num(&pS, &lA[i]); i++)
			;
		if (i < lK)
			return;
		double lOx = lRel ? lCx : 0, lOy = lRel ? lCy : 0;
		switch (*lAt) {
		case 'M':
			pt_add(pP, pM, lSx = lCx = lA[0] + lOx, lSy = lCy = lA[1] + lOy, 1);
			lCmd = lRel ? 'l' : 'L';
			break;
		case 'L': pt_add(pP, pM, lCx = lA[0] + lOx, lCy = lA[1] + lOy, 0); break;
		case 'H': pt_add(pP, pM, lCx = lA[0] + lOx, lCy, 0); break;
		case 'V': pt_add(pP, pM, lCx, lCy = lA[0] + lOy, 0); break;
		case 'C':
		case 'S':
			if (*lAt == 'S') {   /* first control point: the reflection of the last one */
				int lSmooth = lPrev && strchr("CcSs", lPrev);
				memmove(lA + 2, lA, 4 * sizeof *lA);
				lA[0] = lSmooth ? 2 * lCx - lLx - lOx : lCx - lOx;
				lA[1] = lSmooth ? 2 * lCy - lLy - lOy : lCy - lOy;
			}
			cubic(pP, pM, lCx, lCy, lA[0] + lOx, lA[1] + lOy, lLx = lA[2] + lOx, lLy = lA[3] + lOy, lA[4] + lOx, lA[5] + lOy);
			lCx = lA[4] + lOx, lCy = lA[5] + lOy;
			break;
		case 'Q':
			quad(pP, pM, lCx, lCy, lA[0] + lOx, lA[1] + lOy, lA[2] + lOx, lA[3] + lOy);
			lCx = lA[2] + lOx, lCy = lA[3] + lOy;
			break;
		case 'A':
			arc(pP, pM, lCx, lCy, lA[0], lA[1], lA[2], lA[3] != 0, lA[4] != 0, lA[5] + lOx, lA[6] + lOy);
			lCx = lA[5] + lOx, lCy = lA[6] + lOy;
			break;
		}
		lPrev = lCmd;
	}
}

/* Numbers of an attribute (Points="x,y x,y", StartPoint, Size): into pV up to pMax, or with pMax 0
 * into a malloc'd *pAll; returns how many. */
static int nums(xmlNodePtr pN, const char *pName, double *pV, int pMax, double **pAll)
{
	char *lS = x_attr(pN, pName);
	const char *lP = lS;
	int lK = 0;
	double lD;
	while (lP && (!pMax || lK < pMax) && num(&lP, &lD)) {
		if (!pMax && !(lK & 15))
			*pAll = pV = realloc(pV, (lK + 16) * sizeof *pV);
		pV[lK++] = lD;
	}
	xmlFree(lS);
	return lK;
}

/* The matrix a Transform attribute or X.Transform / X.RenderTransform property element gives. */
static doubleMatrixC transform_of(XDoc *pX, xmlNodePtr pN, const char *pName)
{
	xmlNodePtr lR, lMt = NULL;
	char *lV = attr_or_res(pX, pN, pName, &lR);
	doubleMatrixC lM = m_ident();
	if (lR)
		lMt = lR;
	else if (lV)
		lM = m_parse(lV);
	else
		lMt = x_child(prop_elem(pN, pName), NULL, 0);
	xmlFree(lV);
	if (NODE_IS(lMt, "MatrixTransform") && (lV = x_attr(lMt, "Matrix"))) {
		lM = m_parse(lV);
		xmlFree(lV);
	}
	return lM;
}

static int flag(xmlNodePtr pN, const char *pName, const char *pYes)
{
	char *lV = x_attr(pN, pName);
	int lR = lV && (!strcmp(lV, pYes) || !strcmp(lV, "1"));
	xmlFree(lV);
	return lR;
}

/* A PathGeometry: its Figures string and its PathFigure elements. */
static void geo_element(XDoc *pX, xmlNodePtr pG, doubleMatrixC pM, Pts *pP)
{
	pM = m_mul(transform_of(pX, pG, "Transform"), pM);
	char *lF = x_attr(pG, "Figures");
	if (lF)
		geo_abbr(lF, pM, pP);
	xmlFree(lF);
	for (xmlNodePtr fig = pG->children; fig; fig = fig->next) {
		double *lP = NULL, lSt[2] = { 0, 0 }, lCx, lCy, lSz[2];
		if (!NODE_IS(fig, "PathFigure"))
			continue;
		nums(fig, "StartPoint", lSt, 2, NULL);
		pt_add(pP, pM, lCx = lSt[0], lCy = lSt[1], 1);
		for (xmlNodePtr s = fig->children; s; s = s->next) {
			int lArcSeg = NODE_IS(s, "ArcSegment"), lK = s->type == XML_ELEMENT_NODE ?
				nums(s, lArcSeg ? "Point" : "Points", NULL, 0, &lP) : 0;
			int lStep = NODE_IS(s, "PolyBezierSegment") ? 6 : NODE_IS(s, "PolyQuadraticBezierSegment") ? 4 : 2;
			for (int i = 0; i + lStep <= lK; i += lStep) {
				double *lQ = lP + i, *lE = lQ + lStep - 2;
				if (lStep == 6)
					cubic(pP, pM, lCx, lCy, lQ[0], lQ[1], lQ[2], lQ[3], lE[0], lE[1]);
				else if (lStep == 4)
					quad(pP, pM, lCx, lCy, lQ[0], lQ[1], lE[0], lE[1]);
				else if (lArcSeg && nums(s, "Size", lSz, 2, NULL) == 2)
					arc(pP, pM, lCx, lCy, lSz[0], lSz[1], x_num(s, "RotationAngle", 0), flag(s, "IsLargeArc", "true"),
						flag(s, "SweepDirection", "Clockwise"), lE[0], lE[1]);
				else
					pt_add(pP, pM, lE[0], lE[1], 0);
				lCx = lE[0], lCy = lE[1];
			}
			free(lP);
			lP = NULL;
		}
		if (flag(fig, "IsClosed", "true"))
			pt_add(pP, pM, lSt[0], lSt[1], 0);
	}
}

/* The outline points of a Path in page units. */
static void path_pts(XDoc *pX, xmlNodePtr pN, Pts *pP)
{
	doubleMatrixC lM = node_ctm(pN);
	xmlNodePtr lR;
	char *lV = attr_or_res(pX, pN, "Data", &lR);
	if (lR)
		geo_element(pX, lR, lM, pP);
	else if (lV)
		geo_abbr(lV, lM, pP);
	else if ((lR = x_child(prop_elem(pN, "Data"), NULL, 0)))
		geo_element(pX, lR, lM, pP);
	xmlFree(lV);
}

static void box_add(doubleRectC *pB, int *pAny, doubleRectC pR)
{
	if (!*pAny)
		*pB = pR;
	pB->mLeft = fmin(pB->mLeft, pR.mLeft), pB->mTop = fmin(pB->mTop, pR.mTop);
	pB->mRight = fmax(pB->mRight, pR.mRight), pB->mBottom = fmax(pB->mBottom, pR.mBottom);
	*pAny = 1;
}

/* The box of an object in page units; of any other element, the union of its objects. */
static int obj_box(XDoc *pX, xmlNodePtr pN, doubleRectC *pB)
{
	int lAny = 0;
	memset(pB, 0, sizeof *pB);
	if (NODE_IS(pN, "Glyphs"))
		return glyphs_box(pX, pN, 0, -1, pB);
	if (NODE_IS(pN, "Path")) {
		Pts lP = { 0 };
		path_pts(pX, pN, &lP);
		for (int i = 0; i < lP.n; i++) {
			doubleRectC lR = { lP.v[i].y, lP.v[i].x, lP.v[i].y, lP.v[i].x };
			box_add(pB, &lAny, lR);
		}
		free(lP.v);
		return lAny;
	}
	NodeList lL = { 0 };
	objs_collect(pN, &lL);
	for (uint32_t i = 0; i < lL.n; i++) {
		doubleRectC lR;
		if (obj_box(pX, lL.v[i], &lR))
			box_add(pB, &lAny, lR);
	}
	free(lL.v);
	return lAny;
}

/* ---- colours and brushes ---- */

typedef struct { double a, c[3]; int sc; } Col;

static int col_parse(const char *pS, Col *pC)
{
	double lV[4];
	int lKind = color_parse(pS, lV);
	pC->a = lV[0], pC->sc = lKind == 2;
	memcpy(pC->c, lV + 1, sizeof pC->c);
	return lKind != 0;
}

static void col_print(const Col *pC, char *pBuf, size_t pLen)
{
	if (pC->sc)
		snprintf(pBuf, pLen, "sc#%g,%g,%g", pC->c[0], pC->c[1], pC->c[2]);
	else
		snprintf(pBuf, pLen, "#%02X%02X%02X", (int)lround(pC->c[0] * 255), (int)lround(pC->c[1] * 255),
			(int)lround(pC->c[2] * 255));
}

/* An object's Fill or Stroke: kind 0 none, 1 a solid colour, 2 another brush; alpha = colour alpha
 * times brush Opacity; el = the SolidColorBrush element to edit (NULL: edit the attribute). */
typedef struct { int kind; Col c; double alpha; xmlNodePtr el; } Brush;

static void brush_of(XDoc *pX, xmlNodePtr pN, const char *pProp, Brush *pB)
{
	xmlNodePtr lR;
	char *lV = attr_or_res(pX, pN, pProp, &lR);
	memset(pB, 0, sizeof *pB);
	pB->alpha = 1;
	if (!lV && (lR = x_child(prop_elem(pN, pProp), NULL, 0)))
		pB->el = lR;
	if (lR) {
		char *lCol = NODE_IS(lR, "SolidColorBrush") ? x_attr(lR, "Color") : NULL;
		pB->kind = lCol && col_parse(lCol, &pB->c) ? 1 : 2;
		pB->alpha = x_num(lR, "Opacity", 1) * (pB->kind == 1 ? pB->c.a : 1);
		xmlFree(lCol);
	} else if (lV) {
		pB->kind = col_parse(lV, &pB->c) ? 1 : 2;
		pB->alpha = pB->kind == 1 ? pB->c.a : 1;
	}
	xmlFree(lV);
}

static int has_mask(XDoc *pX, xmlNodePtr pN)
{
	char *lV = x_attr(pN, "OpacityMask");
	int lR = lV || prop_elem(pN, "OpacityMask");
	xmlFree(lV);
	return lR;
}

static const char *mBrushProps[] = { "Fill", "Stroke" };
#define NPROPS(n) (NODE_IS(n, "Path") ? 2 : 1)

static int transparent(XDoc *pX, xmlNodePtr pN)
{
	if (x_num(pN, "Opacity", 1) < 1 || has_mask(pX, pN))
		return 1;
	for (int i = 0; i < NPROPS(pN); i++) {
		Brush lB;
		brush_of(pX, pN, mBrushProps[i], &lB);
		if (lB.alpha < 1)
			return 1;
	}
	return 0;
}

/* Blends an object's solid fill/stroke with its opacity over white; 1 if it changed. */
static int flatten(XDoc *pX, xmlNodePtr pN)
{
	double lOp = x_num(pN, "Opacity", 1);
	Brush lB[2];
	int lChanged = 0;
	if (has_mask(pX, pN))
		return 0;
	for (int i = 0; i < NPROPS(pN); i++) {
		brush_of(pX, pN, mBrushProps[i], &lB[i]);
		if (lB[i].kind == 2 && (lOp < 1 || lB[i].alpha < 1))
			return 0;
	}
	for (int i = 0; i < NPROPS(pN); i++) {
		double lA = lOp * lB[i].alpha;
		char lBuf[64];
		if (lB[i].kind != 1 || lA >= 1)
			continue;
		for (int k = 0; k < 3; k++)
			lB[i].c.c[k] = lB[i].c.c[k] * lA + (1 - lA);
		col_print(&lB[i].c, lBuf, sizeof lBuf);
		if (lB[i].el) {
			xmlSetProp(lB[i].el, (const xmlChar *)"Color", (const xmlChar *)lBuf);
			xmlUnsetProp(lB[i].el, (const xmlChar *)"Opacity");
		} else
			xmlSetProp(pN, (const xmlChar *)mBrushProps[i], (const xmlChar *)lBuf);
		lChanged = 1;
	}
	if (lOp < 1)
		lChanged = 1, xmlUnsetProp(pN, (const xmlChar *)"Opacity");
	return lChanged;
}

/* ---- objects ---- */

EXPORT uint32_t NOPage_findObjectAt(NOHandler *pH, uint32_t pPx, uint32_t pPy, uint32_t pW, uint32_t pHt)
{
	xmlNodePtr lRoot, lFound = NULL;
	XDoc *lX = page_x(pH, &lRoot);
	if (!lX)
		return 0;
	if (!pW || !pHt) {
		pH->mError = E_ARG;
		return 0;
	}
	double lPageX = (pPx + 0.5) * x_num(lRoot, "Width", 816) / pW, lPageY = (pPy + 0.5) * x_num(lRoot, "Height", 1056) / pHt;
	NodeList lL = { 0 };
	objs_collect(lRoot, &lL);
	for (uint32_t i = 0; i < lL.n; i++) {
		doubleRectC lB;
		if (obj_box(lX, lL.v[i], &lB) && lPageX >= lB.mLeft && lPageX <= lB.mRight && lPageY >= lB.mTop && lPageY <= lB.mBottom)
			lFound = lL.v[i];
	}
	free(lL.v);
	return lFound ? node_id(lX, lFound) : 0;
}

EXPORT void NOPage_getObject(NOHandler *pH, uint32_t pID, NOXHandler *pOut)
{
	XDoc *lX;
	xmlNodePtr lN = page_obj(pH, pID, &lX);
	if (pOut)
		*pOut = lN ? xh_make(lX, lN) : xh_err(pH->mError);
}

EXPORT doubleRectC NOPage_getBoundingBox(NOHandler *pH, uint32_t pID)
{
	XDoc *lX;
	doubleRectC lB = { 0 };
	xmlNodePtr lN = page_obj(pH, pID, &lX);
	if (lN)
		obj_box(lX, lN, &lB);
	return lB;
}

EXPORT void NOPage_moveObject(NOHandler *pH, uint32_t pID, double pDx, double pDy)
{
	XDoc *lX;
	xmlNodePtr lN = page_obj(pH, pID, &lX);
	if (!lN)
		return;
	/* the delta is in page units: bring it into the parent's space, then translate after the
	 * object's own transform */
	doubleMatrixC lP = node_ctm(lN->parent), lT = m_ident();
	double lDet = lP.xx * lP.yy - lP.xy * lP.yx;
	lT.x0 = lDet ? (lP.yy * pDx - lP.xy * pDy) / lDet : pDx;
	lT.y0 = lDet ? (-lP.yx * pDx + lP.xx * pDy) / lDet : pDy;
	doubleMatrixC lM = m_mul(transform_of(lX, lN, "RenderTransform"), lT);
	char lBuf[200];
	snprintf(lBuf, sizeof lBuf, "%.10g,%.10g,%.10g,%.10g,%.10g,%.10g", lM.xx, lM.yx, lM.xy, lM.yy, lM.x0, lM.y0);
	xmlNodePtr lMt = x_child(prop_elem(lN, "RenderTransform"), NULL, 0);
	if (NODE_IS(lMt, "MatrixTransform"))
		xmlSetProp(lMt, (const xmlChar *)"Matrix", (const xmlChar *)lBuf);
	else
		xmlSetProp(lN, (const xmlChar *)"RenderTransform", (const xmlChar *)lBuf);
	x_dirty(lX);
}

static void sel_drop(NSel *pS, uint32_t pI)
{
	memmove(pS->ids + pI, pS->ids + pI + 1, (pS->n - pI - 1) * sizeof *pS->ids);
	pS->n--;
}

static int sel_find(const NSel *pS, uint32_t pID)
{
	for (uint32_t i = 0; i < pS->n; i++)
		if (pS->ids[i] == pID)
			return (int)i;
	return -1;
}

EXPORT void NOPage_removeObject(NOHandler *pH, uint32_t pID)
{
	XDoc *lX;
	xmlNodePtr lN = page_obj(pH, pID, &lX);
	if (!lN)
		return;
	if (!lN->parent || lN->parent->type != XML_ELEMENT_NODE) {
		pH->mError = E_ARG;   /* the FixedPage itself */
		return;
	}
	int lI = sel_find(&lX->sel, pID);
	if (lI >= 0)
		sel_drop(&lX->sel, lI);
	xmlUnlinkNode(lN);
	xmlFreeNode(lN);
	x_dirty(lX);
}

EXPORT uint32_t NOPage_isTransparentObject(NOHandler *pH, uint32_t pID)
{
	XDoc *lX;
	xmlNodePtr lN = page_obj(pH, pID, &lX);
	return lN && transparent(lX, lN);
}

EXPORT uint32_t NOPage_isRectangularObject(NOHandler *pH, uint32_t pID)
{
	XDoc *lX;
	xmlNodePtr lN = page_obj(pH, pID, &lX);
	if (!NODE_IS(lN, "Path"))
		return 0;
	Pts lP = { 0 };
	path_pts(lX, lN, &lP);
	int lK = 0, lOk = lP.n > 0 && lP.v[0].k == 1;
	for (int i = 0; lOk && i < lP.n; i++) {   /* one figure of straight lines, repeats dropped */
		if ((i && lP.v[i].k == 1) || lP.v[i].k == 2)
			lOk = 0;
		else if (!lK || fabs(lP.v[i].x - lP.v[lK - 1].x) > 1e-9 || fabs(lP.v[i].y - lP.v[lK - 1].y) > 1e-9)
			lP.v[lK++] = lP.v[i];
	}
	if (lK == 5 && fabs(lP.v[4].x - lP.v[0].x) < 1e-9 && fabs(lP.v[4].y - lP.v[0].y) < 1e-9)
		lK = 4;
	lOk = lOk && lK == 4;
	for (int i = 0; lOk && i < 4; i++) {   /* edges alternate between horizontal and vertical */
		Pt lA = lP.v[i], lB = lP.v[(i + 1) % 4];
		int lVx = fabs(lA.x - lB.x) < 1e-9, lVy = fabs(lA.y - lB.y) < 1e-9;
		lOk = lVx != lVy && lVx == ((fabs(lP.v[0].x - lP.v[1].x) < 1e-9) ^ (i % 2));
	}
	free(lP.v);
	return lOk;
}

/* ---- selections ---- */

static void sel_set(NSel *pS, uint32_t pID, int pMode)   /* pMode 1 add, 0 remove, 2 toggle */
{
	int lI = sel_find(pS, pID);
	if (lI >= 0 && pMode != 1)
		sel_drop(pS, lI);
	else if (lI < 0 && pMode) {
		pS->ids = realloc(pS->ids, (pS->n + 1) * sizeof *pS->ids);
		pS->ids[pS->n++] = pID;
	}
}

static void page_sel(NOHandler *pH, uint32_t pID, int pMode)
{
	XDoc *lX;
	if (page_obj(pH, pID, &lX)) {
		lX->sel.doc = lX;
		sel_set(&lX->sel, pID, pMode);
	}
}

EXPORT void NOPage_selectObject(NOHandler *pH, uint32_t pID, uint32_t pOn) { page_sel(pH, pID, pOn != 0); }
EXPORT void NOPage_swapSelection(NOHandler *pH, uint32_t pID) { page_sel(pH, pID, 2); }

EXPORT void NOPage_clearSelection(NOHandler *pH)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (lX)
		lX->sel.n = 0;
}

/* Adds (or toggles) the objects inside pR, or meeting it with pIntersect; pR == NULL: all. */
static void marquee(NOHandler *pH, XDoc *pX, xmlNodePtr pRoot, const doubleRectC *pR, int pSwap, int pIntersect)
{
	NodeList lL = { 0 };
	objs_collect(pRoot, &lL);
	double lX0 = 0, lX1 = 0, lY0 = 0, lY1 = 0;
	if (pR) {
		lX0 = fmin(pR->mLeft, pR->mRight), lX1 = fmax(pR->mLeft, pR->mRight);
		lY0 = fmin(pR->mTop, pR->mBottom), lY1 = fmax(pR->mTop, pR->mBottom);
	}
	pX->sel.doc = pX;
	for (uint32_t i = 0; i < lL.n; i++) {
		doubleRectC lB;
		int lHit = !pR;
		if (pR && obj_box(pX, lL.v[i], &lB))
			lHit = pIntersect ? lB.mLeft <= lX1 && lB.mRight >= lX0 && lB.mTop <= lY1 && lB.mBottom >= lY0
				: lB.mLeft >= lX0 && lB.mRight <= lX1 && lB.mTop >= lY0 && lB.mBottom <= lY1;
		if (lHit)
			sel_set(&pX->sel, node_id(pX, lL.v[i]), pSwap ? 2 : 1);
	}
	free(lL.v);
}

EXPORT void NOPage_selectXPSMarquee(NOHandler *pH, doubleRectC pR, uint32_t pSwap, uint32_t pIntersect)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (lX)
		marquee(pH, lX, lRoot, &pR, pSwap, pIntersect);
}

EXPORT void NOPage_selectMarquee(NOHandler *pH, UInt32RectC pR, uint32_t pW, uint32_t pHt, uint32_t pSwap, uint32_t pIntersect)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (!lX)
		return;
	if (!pW || !pHt) {
		pH->mError = E_ARG;
		return;
	}
	double lSx = x_num(lRoot, "Width", 816) / pW, lSy = x_num(lRoot, "Height", 1056) / pHt;
	doubleRectC lD = { pR.mTop * lSy, pR.mLeft * lSx, pR.mBottom * lSy, pR.mRight * lSx };
	marquee(pH, lX, lRoot, &lD, pSwap, pIntersect);
}

EXPORT void NOPage_selectAll(NOHandler *pH)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (lX)
		marquee(pH, lX, lRoot, NULL, 0, 0);
}

EXPORT NOSelectionHandler NOPage_getCopyOfSelection(NOHandler *pH)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	NOSelectionHandler lS = { 0 };
	return lX ? sel_new(lX, lX->sel.ids, lX->sel.n) : lS;
}

static int has_ancestor(xmlNodePtr pN, xmlNodePtr pA)
{
	for (; pN; pN = pN->parent)
		if (pN == pA)
			return 1;
	return 0;
}

EXPORT NOSelectionHandler NOPage_getObjectsInParagraph(NOHandler *pH, uint32_t pID)
{
	XDoc *lX;
	NOSelectionHandler lS = { 0 };
	xmlNodePtr lN = page_obj(pH, pID, &lX), lPara = NULL;
	if (!lN)
		return lS;
	char *lName = x_attr(lN, "Name");
	uint32_t lSf = 0;
	XDoc *lFx = lName && rels_find(lX->pkg, lX->part, REL_SF, &lSf, 1) ? pkg_xml(lX->pkg, lSf) : NULL;
	NodeList lRefs = { 0 }, lObjs = { 0 };
	if (lFx && xmlDocGetRootElement(lFx->doc))
		attr_collect((xmlNodePtr)lFx->doc, "NameReference", lName, &lRefs);
	for (uint32_t i = 0; i < lRefs.n && !lPara; i++)
		for (lPara = lRefs.v[i]->parent; lPara && !NODE_IS(lPara, "ParagraphStructure"); lPara = lPara->parent)
			;
	NSel lOut = { 0 };
	if (lPara) {
		lRefs.n = 0;
		attr_collect((xmlNodePtr)lFx->doc, "NameReference", NULL, &lRefs);
		for (uint32_t i = 0; i < lRefs.n; i++) {
			char *lRef = x_attr(lRefs.v[i], "NameReference");
			lObjs.n = 0;
			if (has_ancestor(lRefs.v[i], lPara))
				attr_collect((xmlNodePtr)lX->doc, "Name", lRef, &lObjs);
			for (uint32_t k = 0; k < lObjs.n; k++)
				sel_set(&lOut, node_id(lX, lObjs.v[k]), 1);
			xmlFree(lRef);
		}
	}
	if (!lOut.n)
		sel_set(&lOut, pID, 1);
	lS = sel_new(lX, lOut.ids, lOut.n);
	free(lOut.ids);
	free(lRefs.v);
	free(lObjs.v);
	xmlFree(lName);
	return lS;
}

/* ---- NOSelection ---- */

static NSel *sel_of(NOSelectionHandler *pH)
{
	if (!pH)
		return NULL;
	pH->mError = 0;
	if (!live_is(pH->mPtr, K_SELECTION)) {
		pH->mError = E_ARG;
		return NULL;
	}
	return pH->mPtr;
}

static NSel *sel_at(NOSelectionHandler *pH, uint32_t pI)
{
	NSel *lS = sel_of(pH);
	if (lS && pI >= lS->n) {
		pH->mError = E_ARG;
		return NULL;
	}
	return lS;
}

EXPORT void NOSelection_delete(NOSelectionHandler *pH)
{
	NSel *lS = sel_of(pH);
	if (!lS)
		return;
	live_del(lS);
	free(lS->ids);
	free(lS);
	pH->mPtr = NULL;
}

EXPORT uint32_t NOSelection_getNumberOfSelectedObjects(NOSelectionHandler *pH)
{
	NSel *lS = sel_of(pH);
	return lS ? lS->n : 0;
}

EXPORT uint32_t NOSelection_getSelectedObjectID(NOSelectionHandler *pH, uint32_t pI)
{
	NSel *lS = sel_at(pH, pI);
	return lS ? lS->ids[pI] : 0;
}

EXPORT void NOSelection_getSelectedObject(NOSelectionHandler *pH, uint32_t pI, NOXHandler *pOut)
{
	NSel *lS = sel_at(pH, pI);
	xmlNodePtr lN = lS && live_is(lS->doc, K_XDOC) ? node_by_id(lS->doc, lS->ids[pI]) : NULL;
	if (lS && !lN)
		pH->mError = E_ARG;
	if (pOut)
		*pOut = lN ? xh_make(lS->doc, lN) : xh_err(pH ? pH->mError : E_ARG);
}

EXPORT uint32_t NOSelection_hasObject(NOSelectionHandler *pH, uint32_t pID)
{
	NSel *lS = sel_of(pH);
	return lS && sel_find(lS, pID) >= 0;
}

EXPORT void NOSelection_removeObjectFromSelection(NOSelectionHandler *pH, uint32_t pI)
{
	NSel *lS = sel_at(pH, pI);
	if (lS)
		sel_drop(lS, pI);
}

/* ---- undo / redo ---- */

/* Copies node ids (_private) from one tree to its copy. */
static void ids_copy(xmlNodePtr pD, xmlNodePtr pS)
{
	for (; pD && pS; pD = pD->next, pS = pS->next) {
		pD->_private = pS->_private;
		if (pD->type == XML_ELEMENT_NODE)
			ids_copy(pD->children, pS->children);
	}
}

static xmlDocPtr doc_copy(xmlDocPtr pS)
{
	xmlDocPtr lD = xmlCopyDoc(pS, 1);
	if (lD) {
		lD->_private = pS->_private;
		ids_copy(lD->children, pS->children);
	}
	return lD;
}

/* Checkpoints: undo[0, pos) are undo states (latest last), undo[pos, nundo) redo states (next first). */
EXPORT void NOPage_checkpoint(NOHandler *pH)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (!lX)
		return;
	while (lX->nundo > lX->pos)
		xmlFreeDoc(lX->undo[--lX->nundo]);
	lX->undo = realloc(lX->undo, (lX->nundo + 1) * sizeof *lX->undo);
	lX->undo[lX->nundo++] = doc_copy(lX->doc);
	lX->pos = lX->nundo;
}

/* Swaps the page's DOM with a stored state. */
static uint32_t step(NOHandler *pH, int pBack)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (!lX || (pBack ? lX->pos == 0 : lX->pos == lX->nundo))
		return 0;
	int lI = pBack ? --lX->pos : lX->pos++;
	xmlDocPtr lD = lX->undo[lI];
	lX->undo[lI] = lX->doc;
	lX->doc = lD;
	x_dirty(lX);
	return 1;
}

EXPORT uint32_t NOPage_undo(NOHandler *pH) { return step(pH, 1); }
EXPORT uint32_t NOPage_redo(NOHandler *pH) { return step(pH, 0); }

/* ---- composition ---- */

EXPORT void NOPage_copyResourcesFrom(NOHandler *pH, NOHandler *pPage)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	Package *lSrc = lX ? pkg_of(pPage) : NULL;
	if (!lSrc || !part_of(pPage)) {
		if (lX)
			pH->mError = pPage && pPage->mError ? pPage->mError : E_ARG;
		return;
	}
	static const uint32_t lTypes[] = { PT_Font, PT_Image };
	uint32_t lIds[1024];
	for (int t = 0; t < 2; t++) {   /* parts of another package are copied, the same one's linked */
		uint32_t lK = pkg_page_resources(lSrc, pPage->mID, lTypes[t], lIds, 1024);
		for (uint32_t i = 0; i < lK; i++)
			pkg_copy_part(lX->pkg, lSrc, lIds[i], lX->part);
	}
	lX->pkg->dirty = 1;
}

/* A deep copy of pN appended to pParent (which may be in another document), namespaces taken from
 * the new place. */
static xmlNodePtr clone(xmlNodePtr pN, xmlNodePtr pParent)
{
	xmlNodePtr lCopy = NULL;
	if (xmlDOMWrapCloneNode(NULL, pN->doc, pN, &lCopy, pParent->doc, pParent, 1, 0) || !lCopy)
		return NULL;
	xmlAddChild(pParent, lCopy);
	xmlDOMWrapReconcileNamespaces(NULL, lCopy, 0);
	return lCopy;
}

/* Rewrites the font/image references of copied markup for the page it now lives on, bringing
 * each part over once (pMap: source id → id here). */
static void refs_rebase(XDoc *pX, xmlNodePtr pN, Package *pSrc, const char *pSName, uint32_t *pMap)
{
	static const char *lAttrs[] = { "FontUri", "ImageSource" };
	for (xmlNodePtr c = pN; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE)
			continue;
		for (int i = 0; i < 2; i++) {
			char *lV = x_attr(c, lAttrs[i]);
			if (lV && lV[0] != '{') {
				char *lFrag = strchr(lV, '#'), *lAbs, *lRef;
				if (lFrag)
					*lFrag = 0;
				uint32_t lSid = (lAbs = uri_resolve(pSName, lV)) ? pkg_find(pSrc, lAbs) : 0;
				uint32_t lNid = 0;
				if (lSid && lSid < 65536)
					lNid = pMap[lSid] ? pMap[lSid] : (pMap[lSid] = pkg_copy_part(pX->pkg, pSrc, lSid, pX->part));
				Part *lNp = lNid ? pkg_part(pX->pkg, lNid) : NULL;
				if (lNp && (lRef = uri_absolute(lNp->name))) {
					size_t lLen = strlen(lRef) + (lFrag ? strlen(lFrag + 1) + 2 : 1);
					char *lNv = malloc(lLen);
					snprintf(lNv, lLen, lFrag ? "%s#%s" : "%s", lRef, lFrag ? lFrag + 1 : "");
					xmlSetProp(c, (const xmlChar *)lAttrs[i], (const xmlChar *)lNv);
					free(lNv);
					free(lRef);
				}
				free(lAbs);
			}
			xmlFree(lV);
		}
		refs_rebase(pX, c->children, pSrc, pSName, pMap);
	}
}

/* A ResourceDictionary Source (a part of the source package) becomes the dictionary's own children,
 * so the copied markup names no part that may be missing here. */
static void inline_sources(xmlNodePtr pN, Package *pSrc, const char *pSName)
{
	for (xmlNodePtr c = pN->children; c; c = c->next) {
		char *lSrc = NODE_IS(c, "ResourceDictionary") ? x_attr(c, "Source") : NULL;
		char *lAbs = lSrc ? uri_resolve(pSName, lSrc) : NULL;
		XDoc *lRx = lAbs ? pkg_xml(pSrc, pkg_find(pSrc, lAbs)) : NULL;
		for (xmlNodePtr r = lRx ? x_child(xmlDocGetRootElement(lRx->doc), NULL, 0) : NULL; r; r = r->next)
			if (r->type == XML_ELEMENT_NODE)
				clone(r, c);
		if (lRx)
			xmlUnsetProp(c, BAD_CAST "Source");
		xmlFree(lSrc);
		free(lAbs);
		if (c->type == XML_ELEMENT_NODE)
			inline_sources(c, pSrc, pSName);
	}
}

EXPORT NOXHandler NOPage_copyPageOnTop(NOHandler *pH, NOHandler pPage)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (!lX)
		return xh_err(pH->mError);
	XDoc *lOx = xdoc_of(&pPage);
	xmlNodePtr lORoot = lOx ? xmlDocGetRootElement(lOx->doc) : NULL;
	Part *lOp = lOx ? pkg_part(lOx->pkg, lOx->part) : NULL;
	if (!lORoot || !lOp) {
		pH->mError = pPage.mError ? pPage.mError : E_ARG;
		return xh_err(pH->mError);
	}
	xmlNodePtr lCv = xmlNewDocNode(lX->doc, lRoot->ns, (const xmlChar *)"Canvas", NULL);
	xmlAddChild(lRoot, lCv);   /* last, so a page copied onto itself stops at it */
	for (xmlNodePtr c = lORoot->children; c && c != lCv; c = c->next) {
		xmlNodePtr lCopy = c->type == XML_ELEMENT_NODE ? clone(c, lCv) : NULL;
		if (lCopy && NODE_IS(c, "FixedPage.Resources"))
			xmlNodeSetName(lCopy, (const xmlChar *)"Canvas.Resources");
	}
	inline_sources(lCv, lOx->pkg, lOp->name);
	uint32_t *lMap = calloc(65536, sizeof *lMap);
	refs_rebase(lX, lCv->children, lOx->pkg, lOp->name, lMap);
	free(lMap);
	x_dirty(lX);
	return xh_make(lX, lCv);
}

/* Replaces every {StaticResource key} attribute under pN by a property element holding a copy of
 * the resource; returns how many references could not be resolved. */
static int inline_refs(XDoc *pX, xmlNodePtr pN)
{
	int lMissing = 0;
	xmlAttrPtr lA = pN->properties;
	while (lA) {
		xmlAttrPtr lNext = lA->next;
		xmlChar *lV = xmlNodeGetContent((xmlNodePtr)lA);
		xmlNodePtr lR = lV && lV[0] == '{' ? res_find(pX, pN, (const char *)lV) : NULL;
		if (lR) {
			char lName[96];
			snprintf(lName, sizeof lName, "%s.%s", (const char *)pN->name, (const char *)lA->name);
			xmlNodePtr lPe = xmlNewDocNode(pX->doc, pN->ns, (const xmlChar *)lName, NULL), lAt;
			xmlAddChild(pN, lPe);
			xmlNodePtr lCopy = clone(lR, lPe);
			for (xmlAttrPtr ka = lCopy->properties; ka; ka = ka->next)
				if (!strcmp((const char *)ka->name, "Key")) {
					xmlRemoveProp(ka);
					break;
				}
			for (xmlNsPtr *d = &lCopy->nsDef; *d; d = &(*d)->next)
				if (!strcmp((const char *)(*d)->href, NS_KEY)) {
					xmlNsPtr lGone = *d;
					*d = lGone->next;
					lGone->next = NULL;
					xmlFreeNs(lGone);
					break;
				}
			xmlUnlinkNode(lPe);
			lAt = pN->children;   /* after the other property elements */
			while (lAt && (lAt->type != XML_ELEMENT_NODE || strchr((const char *)lAt->name, '.')))
				lAt = lAt->next;
			if (lAt)
				xmlAddPrevSibling(lAt, lPe);
			else
				xmlAddChild(pN, lPe);
			xmlRemoveProp(lA);
		} else if (lV && lV[0] == '{')
			lMissing++;
		xmlFree(lV);
		lA = lNext;
	}
	for (xmlNodePtr c = pN->children; c; c = c->next) {
		const char *lDot = c->type == XML_ELEMENT_NODE ? strrchr((const char *)c->name, '.') : NULL;
		if (c->type == XML_ELEMENT_NODE && !(lDot && !strcmp(lDot, ".Resources")))
			lMissing += inline_refs(pX, c);
	}
	return lMissing;
}

static void drop_resources(xmlNodePtr pN)
{
	for (xmlNodePtr c = pN->children, next; c; c = next) {
		next = c->next;
		const char *lDot = c->type == XML_ELEMENT_NODE ? strrchr((const char *)c->name, '.') : NULL;
		if (lDot && !strcmp(lDot, ".Resources")) {
			xmlUnlinkNode(c);
			xmlFreeNode(c);
		} else if (c->type == XML_ELEMENT_NODE)
			drop_resources(c);
	}
}

EXPORT void NOPage_normalizeContentStream(NOHandler *pH)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	if (!lX)
		return;
	if (!inline_refs(lX, lRoot))
		drop_resources(lRoot);
	x_dirty(lX);
}

EXPORT uint32_t NOPage_flattenTransparency(NOHandler *pH)
{
	xmlNodePtr lRoot;
	XDoc *lX = page_x(pH, &lRoot);
	uint32_t lCount = 0;
	if (!lX)
		return 0;
	NodeList lL = { 0 };
	objs_collect(lRoot, &lL);
	for (uint32_t i = 0; i < lL.n; i++)
		lCount += flatten(lX, lL.v[i]);
	free(lL.v);
	if (lCount)
		x_dirty(lX);
	return lCount;
}
