/* Stand-in for the native XPS engine: matrices, RenderTransforms, font bytes (with XPS font
 * de-obfuscation) and the boxes of Glyphs runs from FreeType advance widths. */
#include "engine.h"
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdio.h>
#include <ft2build.h>
#include FT_FREETYPE_H

doubleMatrixC m_ident(void)
{
	return (doubleMatrixC){ 1, 0, 0, 1, 0, 0 };
}

doubleMatrixC m_mul(doubleMatrixC pA, doubleMatrixC pB)
{
	return (doubleMatrixC){ pA.xx * pB.xx + pA.yx * pB.xy, pA.xx * pB.yx + pA.yx * pB.yy,
		pA.xy * pB.xx + pA.yy * pB.xy, pA.xy * pB.yx + pA.yy * pB.yy,
		pA.x0 * pB.xx + pA.y0 * pB.xy + pB.x0, pA.x0 * pB.yx + pA.y0 * pB.yy + pB.y0 };
}

doubleMatrixC m_parse(const char *pS)
{
	doubleMatrixC lM = m_ident();
	if (pS && pS[0] != '{')
		sscanf(pS, " %lf , %lf , %lf , %lf , %lf , %lf", &lM.xx, &lM.yx, &lM.xy, &lM.yy, &lM.x0, &lM.y0);
	return lM;
}

void m_apply(doubleMatrixC pMatrix, double *pX, double *pY)
{
	double lX = *pX;
	*pX = pMatrix.xx * lX + pMatrix.xy * *pY + pMatrix.x0;
	*pY = pMatrix.yx * lX + pMatrix.yy * *pY + pMatrix.y0;
}

/* The element's own RenderTransform: the attribute, or a MatrixTransform in Owner.RenderTransform. */
static doubleMatrixC own_transform(xmlNodePtr pN)
{
	char *lV = x_attr(pN, "RenderTransform");
	xmlNodePtr lRes = lV && lV[0] == '{' ? res_find(xdoc_of_node(pN), pN, lV) : NULL;
	if (lRes) {
		xmlFree(lV);
		lV = x_attr(lRes, "Matrix");
	} else if (!lV) {
		char lProp[128];
		snprintf(lProp, sizeof lProp, "%s.RenderTransform", (const char *)pN->name);
		lV = x_attr(x_child(x_child(pN, lProp, 0), "MatrixTransform", 0), "Matrix");
	}
	doubleMatrixC lM = m_parse(lV);
	xmlFree(lV);
	return lM;
}

doubleMatrixC node_ctm(xmlNodePtr pN)
{
	doubleMatrixC lM = m_ident();
	for (; pN && pN->type == XML_ELEMENT_NODE; pN = pN->parent)
		if (!strchr((const char *)pN->name, '.'))
			lM = m_mul(lM, own_transform(pN));
	return lM;
}

doubleRectC box_transform(doubleRectC pRect, doubleMatrixC pMatrix)
{
	double lX[4] = { pRect.mLeft, pRect.mRight, pRect.mLeft, pRect.mRight }, lY[4] = { pRect.mTop, pRect.mTop, pRect.mBottom, pRect.mBottom };
	doubleRectC lOut = { 1e300, 1e300, -1e300, -1e300 };
	for (int i = 0; i < 4; i++) {
		m_apply(pMatrix, &lX[i], &lY[i]);
		if (lX[i] < lOut.mLeft) lOut.mLeft = lX[i];
		if (lX[i] > lOut.mRight) lOut.mRight = lX[i];
		if (lY[i] < lOut.mTop) lOut.mTop = lY[i];
		if (lY[i] > lOut.mBottom) lOut.mBottom = lY[i];
	}
	return lOut;
}

/* An obfuscated font's key is the GUID of its part name; the first 32 bytes are XORed with it. */
unsigned char *font_bytes(Package *pP, uint32_t pID, size_t *pLen)
{
	Part *lPart = pkg_part(pP, pID);
	unsigned char *lData = lPart ? pkg_bytes(pP, pID, pLen) : NULL;
	if (!lData || !strstr(lPart->ctype, "obfuscated") || *pLen < 32)
		return lData;
	const char *lBase = strrchr(lPart->name, '/') + 1;
	unsigned char lKey[16];
	int lDigits = 0;
	for (const char *lS = lBase; *lS && *lS != '.' && lDigits < 32; lS++) {
		int lHex = *lS >= '0' && *lS <= '9' ? *lS - '0' : (*lS | 32) >= 'a' && (*lS | 32) <= 'f' ? (*lS | 32) - 'a' + 10 : -1;
		if (lHex < 0)
			continue;
		lKey[lDigits / 2] = lDigits % 2 ? (lKey[lDigits / 2] | lHex) : lHex << 4;
		lDigits++;
	}
	if (lDigits == 32)
		for (int i = 0; i < 32; i++)
			lData[i] ^= lKey[15 - i % 16];
	return lData;
}

static FT_Library mFT;

FT_Library ft_library(void)
{
	if (!mFT)
		FT_Init_FreeType(&mFT);
	return mFT;
}

/* The FreeType face of a Glyphs run's font (FontUri against the page), or NULL. */
FT_Face glyphs_face(XDoc *pX, xmlNodePtr pG, unsigned char **pData)
{
	char *lUri = x_attr(pG, "FontUri");
	Part *lPage = pkg_part(pX->pkg, pX->part);
	char *lAbs = lUri && lPage ? uri_resolve(lPage->name, lUri) : NULL;
	size_t lLen;
	FT_Face lFace = NULL;
	*pData = font_bytes(pX->pkg, pkg_find(pX->pkg, lAbs), &lLen);
	xmlFree(lUri);
	free(lAbs);
	if (*pData && FT_New_Memory_Face(ft_library(), *pData, (FT_Long)lLen, 0, &lFace)) {
		free(*pData);
		*pData = NULL;
		lFace = NULL;
	}
	return lFace;
}

/* Next code point of UTF-8 text (advances *pS); invalid bytes come out as themselves. */
uint32_t utf8_next(const unsigned char **pS)
{
	const unsigned char *lP = *pS;
	uint32_t lC = *lP++;
	int lMore = lC >= 0xF0 ? 3 : lC >= 0xE0 ? 2 : lC >= 0xC0 ? 1 : 0;
	if (lMore)
		lC &= 0x3F >> lMore;
	for (; lMore && (*lP & 0xC0) == 0x80; lMore--)
		lC = lC << 6 | (*lP++ & 0x3F);
	*pS = lP;
	return lC;
}

int glyphs_box(XDoc *pX, xmlNodePtr pG, int pFrom, int pTo, doubleRectC *pBox)
{
	double lEm = x_num(pG, "FontRenderingEmSize", 0), lX = x_num(pG, "OriginX", 0), lY = x_num(pG, "OriginY", 0);
	char *lText = x_attr(pG, "UnicodeString"), *lIdx = x_attr(pG, "Indices");
	unsigned char *lData;
	FT_Face lFace = glyphs_face(pX, pG, &lData);
	double lUpem = lFace ? lFace->units_per_EM : 1, lAsc = lFace ? lFace->ascender / lUpem : 0.8, lDesc = lFace ? lFace->descender / lUpem : -0.2;
	const unsigned char *lS = (const unsigned char *)(lText ? lText : "");
	if (!strncmp((const char *)lS, "{}", 2))
		lS += 2;
	const char *lI = lIdx;
	double lStart = lX, lEnd = lX, lDir = (int)x_num(pG, "BidiLevel", 0) % 2 ? -1 : 1;   /* odd: right to left */
	for (int i = 0; *lS && (pTo < 0 || i < pTo); i++) {
		uint32_t lChar = utf8_next(&lS);
		double lAdv = -1;
		/* Indices: "glyph,advance,…;" entries, one a character here; an advance is in 1/100 em. */
		if (lI && *lI) {
			const char *lComma = strchr(lI, ','), *lSemi = strchr(lI, ';');
			if (lComma && (!lSemi || lComma < lSemi) && lComma[1] != ',' && lComma[1] != ';' && lComma[1])
				lAdv = strtod(lComma + 1, NULL) * lEm / 100;
			lI = lSemi ? lSemi + 1 : lI + strlen(lI);
		}
		if (lAdv < 0)
			lAdv = lFace && !FT_Load_Glyph(lFace, FT_Get_Char_Index(lFace, lChar), FT_LOAD_NO_SCALE)
				? lFace->glyph->metrics.horiAdvance / lUpem * lEm : 0.6 * lEm;
		if (i == pFrom)
			lStart = lX;
		lX += lDir * lAdv;
		lEnd = lX;
	}
	if (lFace)
		FT_Done_Face(lFace);
	free(lData);
	xmlFree(lText);
	xmlFree(lIdx);
	*pBox = box_transform((doubleRectC){ lY - lAsc * lEm, lStart < lEnd ? lStart : lEnd, lY - lDesc * lEm, lStart < lEnd ? lEnd : lStart }, node_ctm(pG));
	return 1;
}
