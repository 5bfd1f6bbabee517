/* Part of the stand-in for the native XPS engine (libDravoTia.so): font and image parts
 * (FreeType, fontconfig, image headers, libtiff), adding them to pages, packages made from an
 * image, and the font utilities. */
#include "engine.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ft2build.h>
#include FT_FREETYPE_H
#include FT_TRUETYPE_TABLES_H
#include <fontconfig/fontconfig.h>
#include <tiffio.h>

/* The package of a part handler whose part is of the given type. */
static Package *typed(NOHandler *pH, uint32_t pType)
{
	Package *lP = pkg_of(pH);
	Part *lPt = lP ? part_of(pH) : NULL;
	if (!lPt)
		return NULL;
	if (lPt->type != pType) {
		pH->mError = E_ARG;
		return NULL;
	}
	return lP;
}

static NOHandler handler(Package *pP, uint32_t pID, uint32_t pType)
{
	NOHandler lR = { pP, pID, pType, 0 };
	return lR;
}

/* ---- fonts ---- */

/* A FreeType face over bytes that must outlive it. */
static FT_Face face_of(const unsigned char *pB, size_t pN)
{
	FT_Face lF;
	return pB && !FT_New_Memory_Face(ft_library(), pB, (FT_Long)pN, 0, &lF) ? lF : NULL;
}

typedef struct { FT_Face face; unsigned char *data; } Font;

static int font_open(NOHandler *pH, Font *pF)
{
	size_t lN;
	Package *lP = typed(pH, PT_Font);
	pF->data = lP ? font_bytes(lP, pH->mID, &lN) : NULL;
	pF->face = pF->data ? face_of(pF->data, lN) : NULL;
	if (lP && !pF->face) {
		free(pF->data);
		pH->mError = E_FORMAT;
	}
	return pF->face != NULL;
}

static void font_close(Font *pF)
{
	FT_Done_Face(pF->face);
	free(pF->data);
}

static void put(NOHandler *pH, NOVoidHandler *pOut, const char *pS)
{
	if (!pOut || !str_put(*pOut, pS ? pS : ""))
		pH->mError = E_ARG;
}

static void part_file_name(NOHandler *pH, NOVoidHandler *pOut, uint32_t pType)
{
	if (!typed(pH, pType))
		return;
	const char *lName = part_of(pH)->name, *lS = strrchr(lName, '/');
	put(pH, pOut, lS ? lS + 1 : lName);
}

/* A handler for part pID of the package, which must be of that type. */
static NOHandler typed_new(NOHandler *pH, uint16_t pID, uint32_t pType)
{
	Package *lP = pkg_of(pH);
	Part *lPt = lP ? pkg_part(lP, pID) : NULL;
	if (lP && (!lPt || lPt->type != pType))
		pH->mError = E_ARG;
	NOHandler lR = handler(pH->mError ? NULL : lP, pH->mError ? 0 : pID, pType);
	lR.mError = pH->mError;
	return lR;
}

EXPORT NOHandler NOFont_new(NOHandler *pH, uint16_t pID) { return typed_new(pH, pID, PT_Font); }

EXPORT void NOFont_getFileName(NOHandler *pH, NOVoidHandler *pOut) { part_file_name(pH, pOut, PT_Font); }

EXPORT void NOFont_getFontFamilyName(NOHandler *pH, NOVoidHandler *pOut)
{
	Font lF;
	if (!font_open(pH, &lF))
		return;
	put(pH, pOut, lF.face->family_name);
	font_close(&lF);
}

EXPORT void NOFont_getFontStyleName(NOHandler *pH, NOVoidHandler *pOut)
{
	Font lF;
	if (!font_open(pH, &lF))
		return;
	put(pH, pOut, lF.face->style_name);
	font_close(&lF);
}

EXPORT uint32_t NOFont_hasGlyphsFor(NOHandler *pH, const char *pText)
{
	Font lF;
	if (!font_open(pH, &lF))
		return 0;
	char *lT = cstr(pText);
	const unsigned char *s = (const unsigned char *)lT;
	uint32_t lAll = 1;
	while (lAll && *s)
		lAll = FT_Get_Char_Index(lF.face, utf8_next(&s)) != 0;
	free(lT);
	font_close(&lF);
	return lAll;
}

EXPORT uint32_t NOFont_isRestricted(NOHandler *pH)
{
	Font lF;
	if (!font_open(pH, &lF))
		return 0;
	uint32_t lR = (FT_Get_FSType_Flags(lF.face) & FT_FSTYPE_RESTRICTED_LICENSE_EMBEDDING) != 0;
	font_close(&lF);
	return lR;
}

/* Writes a font (plain) or image part's bytes to a file. */
static void write_part(NOHandler *pH, uint32_t pType, const char *pFile)
{
	size_t lN;
	Package *lP = typed(pH, pType);
	unsigned char *lB = lP ? (pType == PT_Font ? font_bytes : pkg_bytes)(lP, pH->mID, &lN) : NULL;
	char *lPath = cstr(pFile);
	if (lP && !write_file(lPath, lB, lB ? lN : 0))
		pH->mError = E_IO;
	free(lPath);
	free(lB);
}

EXPORT void NOFont_writeToFile(NOHandler *pH, const char *pFile) { write_part(pH, PT_Font, pFile); }

/* Stores a plain font in the part; font_bytes (an XOR for .odttf) turns it back into the
 * part's stored form. */
EXPORT uint32_t NOFont_replaceWithFile(NOHandler *pH, const char *pFile)
{
	size_t lN;
	Package *lP = typed(pH, PT_Font);
	char *lPath = cstr(pFile);
	unsigned char *lB = lP ? read_file(lPath, &lN) : NULL;
	free(lPath);
	if (!lP)
		return 0;
	if (!lB) {
		pH->mError = E_IO;
		return 0;
	}
	FT_Face lF = face_of(lB, lN);
	if (!lF) {
		free(lB);
		pH->mError = E_FORMAT;
		return 0;
	}
	FT_Done_Face(lF);
	pkg_set_bytes(lP, pH->mID, lB, lN);
	pkg_set_bytes(lP, pH->mID, font_bytes(lP, pH->mID, &lN), lN);
	return 1;
}

/* ---- images ---- */

/* NCommon.Image.Format, with each format's part extension and content type. */
enum { IF_unknown, IF_png, IF_tiff, IF_jpeg, IF_hdphoto };
static const struct { const char *ext, *ctype; } mFormats[] = {
	{ "bin", "application/octet-stream" }, { "png", "image/png" }, { "tif", "image/tiff" },
	{ "jpg", "image/jpeg" }, { "wdp", "image/vnd.ms-photo" } };
/* NCommon.Image.ColorType */
enum { IC_GRAY, IC_GRAYA, IC_PALETTE, IC_RGB, IC_ARGB, IC_CMYK };

typedef struct { uint32_t fmt, w, h, ctype, depth; double xres, yres; } ImgInfo;

static uint32_t be16(const unsigned char *pB) { return pB[0] << 8 | pB[1]; }
static uint32_t be32(const unsigned char *pB) { return (uint32_t)pB[0] << 24 | pB[1] << 16 | pB[2] << 8 | pB[3]; }

/* NCommon.Image.BitDepth of a sample size: B1, B2, B4, B8, B16. */
static uint32_t depth_code(uint32_t pBits)
{
	uint32_t lC = 0;
	while (lC < 4 && (1u << lC) < pBits)
		lC++;
	return lC;
}

static void png_info(const unsigned char *pB, size_t pN, ImgInfo *pInfo)
{
	static const uint8_t lCt[7] = { IC_GRAY, IC_GRAY, IC_RGB, IC_PALETTE, IC_GRAYA, IC_RGB, IC_ARGB };
	if (pN < 33)
		return;
	pInfo->w = be32(pB + 16), pInfo->h = be32(pB + 20);
	pInfo->depth = depth_code(pB[24]), pInfo->ctype = lCt[pB[25] < 7 ? pB[25] : 2];
	for (size_t o = 8; o + 12 <= pN; o += 12 + be32(pB + o)) {
		const unsigned char *lC = pB + o;
		if (!memcmp(lC + 4, "IDAT", 4))
			break;
		if (!memcmp(lC + 4, "pHYs", 4) && be32(lC) >= 9 && o + 17 <= pN && lC[16] == 1)
			pInfo->xres = be32(lC + 8) * 0.0254, pInfo->yres = be32(lC + 12) * 0.0254;
	}
}

static void jpeg_info(const unsigned char *pB, size_t pN, ImgInfo *pInfo)
{
	for (size_t o = 2; o + 4 <= pN && pB[o] == 0xFF;) {
		uint32_t lM = pB[o + 1], lLen = be16(pB + o + 2);
		const unsigned char *lS = pB + o + 4;
		if (lM == 0xFF) {
			o++;
			continue;
		}
		if (lM == 0x01 || (lM >= 0xD0 && lM <= 0xD8)) {
			o += 2;
			continue;
		}
		if (lM == 0xDA || o + 2 + lLen > pN)
			break;
		if (lM == 0xE0 && lLen >= 16 && !memcmp(lS, "JFIF", 5) && lS[7]) {
			double lK = lS[7] == 2 ? 2.54 : 1;
			pInfo->xres = be16(lS + 8) * lK, pInfo->yres = be16(lS + 10) * lK;
		}
		if (lM >= 0xC0 && lM <= 0xCF && lM != 0xC4 && lM != 0xC8 && lM != 0xCC && lLen >= 8) {
			pInfo->depth = depth_code(lS[0]), pInfo->h = be16(lS + 1), pInfo->w = be16(lS + 3);
			pInfo->ctype = lS[5] == 1 ? IC_GRAY : lS[5] == 4 ? IC_CMYK : IC_RGB;
		}
		o += 2 + lLen;
	}
}

/* libtiff over a buffer in memory. */
typedef struct { const unsigned char *b; toff_t n, pos; } Mem;
static tmsize_t mem_read(thandle_t pH, void *pD, tmsize_t pC)
{
	Mem *lM = pH;
	if (lM->pos >= lM->n)
		return 0;
	if ((toff_t)pC > lM->n - lM->pos)
		pC = lM->n - lM->pos;
	memcpy(pD, lM->b + lM->pos, pC);
	lM->pos += pC;
	return pC;
}
static tmsize_t mem_write(thandle_t pH, void *pD, tmsize_t pC) { return 0; }
static toff_t mem_seek(thandle_t pH, toff_t pO, int pWhence)
{
	Mem *lM = pH;
	return lM->pos = pWhence == SEEK_SET ? pO : pWhence == SEEK_CUR ? lM->pos + pO : lM->n + pO;
}
static int mem_close(thandle_t pH) { return 0; }
static toff_t mem_size(thandle_t pH) { return ((Mem *)pH)->n; }
static int mem_map(thandle_t pH, void **pD, toff_t *pN) { return 0; }
static void mem_unmap(thandle_t pH, void *pD, toff_t pN) {}

static void tiff_info(const unsigned char *pB, size_t pN, ImgInfo *pInfo)
{
	Mem lM = { pB, pN, 0 };
	TIFF *lT = TIFFClientOpen("image", "rm", &lM, mem_read, mem_write, mem_seek, mem_close, mem_size, mem_map, mem_unmap);
	if (!lT)
		return;
	uint16_t lBits = 1, lSpp = 1, lPhoto = PHOTOMETRIC_RGB, lUnit = RESUNIT_INCH;
	float lXr = 0, lYr = 0;
	TIFFGetField(lT, TIFFTAG_IMAGEWIDTH, &pInfo->w);
	TIFFGetField(lT, TIFFTAG_IMAGELENGTH, &pInfo->h);
	TIFFGetFieldDefaulted(lT, TIFFTAG_BITSPERSAMPLE, &lBits);
	TIFFGetFieldDefaulted(lT, TIFFTAG_SAMPLESPERPIXEL, &lSpp);
	TIFFGetField(lT, TIFFTAG_PHOTOMETRIC, &lPhoto);
	TIFFGetFieldDefaulted(lT, TIFFTAG_RESOLUTIONUNIT, &lUnit);
	TIFFGetField(lT, TIFFTAG_XRESOLUTION, &lXr);
	TIFFGetField(lT, TIFFTAG_YRESOLUTION, &lYr);
	double lK = lUnit == RESUNIT_CENTIMETER ? 2.54 : lUnit == RESUNIT_INCH ? 1 : 0;
	pInfo->xres = lXr * lK, pInfo->yres = lYr * lK, pInfo->depth = depth_code(lBits);
	pInfo->ctype = lPhoto <= PHOTOMETRIC_MINISBLACK ? (lSpp > 1 ? IC_GRAYA : IC_GRAY)
		: lPhoto == PHOTOMETRIC_PALETTE ? IC_PALETTE : lPhoto == PHOTOMETRIC_SEPARATED ? IC_CMYK
		: lSpp > 3 ? IC_ARGB : IC_RGB;
	TIFFClose(lT);
}

/* Format by signature, else by content type; header fields where the format is readable. */
static uint32_t img_info(const unsigned char *pB, size_t pN, const char *pCType, ImgInfo *pInfo)
{
	memset(pInfo, 0, sizeof *pInfo);
	if (pN >= 8 && !memcmp(pB, "\x89PNG\r\n\x1a\n", 8))
		pInfo->fmt = IF_png, png_info(pB, pN, pInfo);
	else if (pN >= 3 && pB[0] == 0xFF && pB[1] == 0xD8)
		pInfo->fmt = IF_jpeg, jpeg_info(pB, pN, pInfo);
	else if (pN >= 4 && (!memcmp(pB, "II*\0", 4) || !memcmp(pB, "MM\0*", 4)))
		pInfo->fmt = IF_tiff, tiff_info(pB, pN, pInfo);
	else if (pN >= 3 && !memcmp(pB, "II\xBC", 3))
		pInfo->fmt = IF_hdphoto;
	for (uint32_t f = IF_png; !pInfo->fmt && pCType && f <= IF_hdphoto; f++)
		if (!strcasecmp(pCType, mFormats[f].ctype))
			pInfo->fmt = f;
	if (pInfo->xres <= 0)
		pInfo->xres = 96;
	if (pInfo->yres <= 0)
		pInfo->yres = 96;
	return pInfo->fmt;
}

/* The image part's bytes (malloc'd) and header; an unknown format is E_FORMAT. */
static unsigned char *image_of(NOHandler *pH, ImgInfo *pInfo, size_t *pN)
{
	Package *lP = typed(pH, PT_Image);
	unsigned char *lB = lP ? pkg_bytes(lP, pH->mID, pN) : NULL;
	if (lP && !img_info(lB, lB ? *pN : 0, part_of(pH)->ctype, pInfo)) {
		free(lB);
		lB = NULL;
		pH->mError = E_FORMAT;
	}
	return lB;
}

#define IMG_GET(name, rtype, field) EXPORT rtype NOImage_##name(NOHandler *pH) \
	{ ImgInfo lInfo; size_t lN; unsigned char *lB = image_of(pH, &lInfo, &lN); free(lB); return lB ? lInfo.field : 0; }
IMG_GET(getFormat, uint32_t, fmt)
IMG_GET(getWidthInPixels, uint32_t, w)
IMG_GET(getHeightInPixels, uint32_t, h)
IMG_GET(getColorType, uint32_t, ctype)
IMG_GET(getBitDepth, uint32_t, depth)
IMG_GET(getXResolution, double, xres)
IMG_GET(getYResolution, double, yres)

EXPORT NOHandler NOImage_new2(NOHandler *pH, uint16_t pID) { return typed_new(pH, pID, PT_Image); }

EXPORT uint32_t NOImage_getImageSize(NOHandler *pH)
{
	size_t lN = 0;
	Package *lP = typed(pH, PT_Image);
	free(lP ? pkg_bytes(lP, pH->mID, &lN) : NULL);
	return (uint32_t)lN;
}

EXPORT void NOImage_getFileName(NOHandler *pH, NOVoidHandler *pOut) { part_file_name(pH, pOut, PT_Image); }

/* Copies as much of the image as fits in the buffer; returns the bytes copied. */
EXPORT uint32_t NOImage_getImageData(NOHandler *pH, const char *pBuf, uint32_t pSize)
{
	size_t lN;
	Package *lP = typed(pH, PT_Image);
	unsigned char *lB = lP ? pkg_bytes(lP, pH->mID, &lN) : NULL;
	if (!lP)
		return 0;
	if (!pBuf) {
		free(lB);
		pH->mError = E_ARG;
		return 0;
	}
	if (lN > pSize)
		lN = pSize;
	memcpy((unsigned char *)pBuf, lB, lN);
	free(lB);
	return (uint32_t)lN;
}

EXPORT void NOImage_writeImageToFile(NOHandler *pH, const char *pFile) { write_part(pH, PT_Image, pFile); }

/* ---- adding fonts and images to a page ---- */

static Package *page_of(NOHandler *pH)
{
	return typed(pH, PT_FixedPage);
}

/* Adds bytes as /Resources/Fonts|Images/N.ext (as pkg_copy_part names them), a required
 * resource of the page; takes pData. */
static uint32_t add_resource(Package *pP, uint32_t pPage, const char *pExt, uint32_t pType, unsigned char *pData, size_t pN)
{
	char *lName = pkg_unique_name(pP, pType == PT_Font ? "/Resources/Fonts" : "/Resources/Images", pExt);
	uint32_t lT, lID = pkg_add(pP, lName, type_for_ext(lName, &lT), pType, pData, pN);
	rels_add(pP, pPage, REL_RES, lID);
	free(lName);
	return lID;
}

/* A font or image file added to the page (E_IO unreadable, E_FORMAT not a font/image). */
static NOHandler add_file(NOHandler *pH, const char *pPath, uint32_t pType)
{
	size_t lN;
	Package *lP = page_of(pH);
	unsigned char *lB = lP && pPath ? read_file(pPath, &lN) : NULL;
	if (!lP)
		return handler(NULL, 0, pType);
	if (!lB) {
		pH->mError = E_IO;
		return handler(NULL, 0, pType);
	}
	const char *lExt, *lDot = strrchr(pPath, '.');
	ImgInfo lInfo;
	FT_Face lF = pType == PT_Font ? face_of(lB, lN) : NULL;
	if (lF) {
		lExt = lDot && !strcasecmp(lDot, ".otf") ? "otf" : "ttf";
		FT_Done_Face(lF);
	} else if (pType == PT_Image && img_info(lB, lN, NULL, &lInfo))
		lExt = mFormats[lInfo.fmt].ext;
	else {
		free(lB);
		pH->mError = E_FORMAT;
		return handler(NULL, 0, pType);
	}
	return handler(lP, add_resource(lP, pH->mID, lExt, pType, lB, lN), pType);
}

/* A part of another package is copied in; one of this package only gains the relationship. */
static NOHandler add_part(NOHandler *pH, NOHandler pSrc, uint32_t pType)
{
	Package *lP = page_of(pH), *lSp = lP ? typed(&pSrc, pType) : NULL;
	if (!lP)
		return handler(NULL, 0, pType);
	if (!lSp) {
		pH->mError = pSrc.mError;
		return handler(NULL, 0, pType);
	}
	return handler(lP, pkg_copy_part(lP, lSp, pSrc.mID, pH->mID), pType);
}

EXPORT NOHandler NOPage_addFont(NOHandler *pH, NOHandler pFont) { return add_part(pH, pFont, PT_Font); }
EXPORT NOHandler NOPage_addImage(NOHandler *pH, NOHandler pImage) { return add_part(pH, pImage, PT_Image); }

EXPORT NOHandler NOPage_addFontFile(NOHandler *pH, const char *pFile)
{
	char *lPath = cstr(pFile);
	NOHandler lR = add_file(pH, lPath, PT_Font);
	free(lPath);
	return lR;
}

EXPORT NOHandler NOPage_addImageFile(NOHandler *pH, const char *pFile)
{
	char *lPath = cstr(pFile);
	NOHandler lR = add_file(pH, lPath, PT_Image);
	free(lPath);
	return lR;
}

/* ---- fontconfig ---- */

/* The file of the best match for a family and style (malloc'd), or NULL. */
static char *font_match(const char *pFamily, const char *pStyle)
{
	FcChar8 *lFile;
	char *lR = NULL;
	FcResult lRes;
	if (!FcInit())
		return NULL;
	FcPattern *lPat = FcPatternCreate();
	if (pFamily && *pFamily)
		FcPatternAddString(lPat, FC_FAMILY, (const FcChar8 *)pFamily);
	if (pStyle && *pStyle)
		FcPatternAddString(lPat, FC_STYLE, (const FcChar8 *)pStyle);
	FcConfigSubstitute(NULL, lPat, FcMatchPattern);
	FcDefaultSubstitute(lPat);
	FcPattern *lM = FcFontMatch(NULL, lPat, &lRes);
	if (lM && FcPatternGetString(lM, FC_FILE, 0, &lFile) == FcResultMatch)
		lR = strdup((const char *)lFile);
	if (lM)
		FcPatternDestroy(lM);
	FcPatternDestroy(lPat);
	return lR;
}

static char *font_match_bytes(const char *pFamily, const char *pStyle)
{
	char *lF = cstr(pFamily), *lS = cstr(pStyle), *lR = font_match(lF, lS);
	free(lF);
	free(lS);
	return lR;
}

EXPORT NOHandler NOPage_addFontWithFamilyAndStyle(NOHandler *pH, const char *pFamily, const char *pStyle)
{
	char *lPath = font_match_bytes(pFamily, pStyle);
	NOHandler lR = add_file(pH, lPath, PT_Font);
	if (!lPath && pH->mError == E_IO)
		pH->mError = E_ARG;
	free(lPath);
	return lR;
}

EXPORT void NOUtility_getSuitableFontForFamilyAndStyle(NOVoidHandler *pOut, const char *pFamily, const char *pStyle, NOProgressReporterHandler pRep)
{
	char *lPath = font_match_bytes(pFamily, pStyle);
	if (pOut)
		pOut->mError = str_put(*pOut, lPath ? lPath : "") ? 0 : E_ARG;
	if (pRep.mFunction)
		((progress_fn)pRep.mFunction)(pRep.mHandler, 100);
	free(lPath);
}

EXPORT uint32_t NOUtility_haveCachedFontList(void)
{
	FcFontSet *lS = FcInit() ? FcConfigGetFonts(NULL, FcSetSystem) : NULL;
	return lS && lS->nfont > 0;
}

/* ---- a package made from an image ---- */

EXPORT NOHandler NOPackage_createFromImage(const char *pFile)
{
	size_t lN;
	ImgInfo lInfo;
	char *lPath = cstr(pFile), *lOut = NULL;
	unsigned char *lB = lPath ? read_file(lPath, &lN) : NULL;
	NOHandler lH = handler(NULL, 0, PT_Unknown);
	if (!lB)
		lH.mError = E_IO;
	else if (!img_info(lB, lN, NULL, &lInfo) || !lInfo.w || !lInfo.h) {
		lH.mError = E_FORMAT;
		free(lB);
	} else {
		const char *lDot = strrchr(lPath, '.'), *lSlash = strrchr(lPath, '/');
		size_t lStem = lDot && lDot > (lSlash ? lSlash : lPath) ? (size_t)(lDot - lPath) : strlen(lPath);
		lOut = malloc(lStem + 5);
		memcpy(lOut, lPath, lStem);
		strcpy(lOut + lStem, ".xps");
		lH = NOPackage_create(1, lOut);
	}
	free(lPath);
	free(lOut);
	if (lH.mError || !lB)
		return lH;
	NOHandler lDoc = NOPackage_getDocument(&lH, 0), lPage = NODocument_createPage(&lDoc);
	Package *lP = pkg_of(&lH);
	XDoc *lX = lDoc.mError ? NULL : pkg_xml(lP, lPage.mID);
	if (!lX) {
		free(lB);
		lH.mError = E_NOTHING;
		return lH;
	}
	uint32_t lID = add_resource(lP, lPage.mID, mFormats[lInfo.fmt].ext, PT_Image, lB, lN);
	double lW = lInfo.w * 96.0 / lInfo.xres, lHt = lInfo.h * 96.0 / lInfo.yres;
	char lNum[2][32], lRect[80], lData[120];
	snprintf(lNum[0], 32, "%g", lW), snprintf(lNum[1], 32, "%g", lHt);
	snprintf(lRect, sizeof lRect, "0,0,%g,%g", lW, lHt);
	snprintf(lData, sizeof lData, "M 0,0 L %g,0 %g,%g 0,%g Z", lW, lW, lHt, lHt);
	xmlNodePtr lRoot = xmlDocGetRootElement(lX->doc);
	xmlSetProp(lRoot, BAD_CAST "Width", BAD_CAST lNum[0]);
	xmlSetProp(lRoot, BAD_CAST "Height", BAD_CAST lNum[1]);
	xmlNodePtr lPathEl = xmlNewChild(lRoot, lRoot->ns, BAD_CAST "Path", NULL);
	xmlSetProp(lPathEl, BAD_CAST "Data", BAD_CAST lData);
	xmlNodePtr lBrush = xmlNewChild(xmlNewChild(lPathEl, lRoot->ns, BAD_CAST "Path.Fill", NULL),
		lRoot->ns, BAD_CAST "ImageBrush", NULL);
	xmlSetProp(lBrush, BAD_CAST "ImageSource", BAD_CAST pkg_part(lP, lID)->name);
	xmlSetProp(lBrush, BAD_CAST "Viewbox", BAD_CAST lRect);
	xmlSetProp(lBrush, BAD_CAST "ViewboxUnits", BAD_CAST "Absolute");
	xmlSetProp(lBrush, BAD_CAST "Viewport", BAD_CAST lRect);
	xmlSetProp(lBrush, BAD_CAST "ViewportUnits", BAD_CAST "Absolute");
	x_dirty(lX);
	return lH;
}
