/* Part of the stand-in for the native XPS engine (libDravoTia.so): rendering and export.
 * Pages are drawn by libgxps into cairo from the package's current markup (serialised with
 * pkg_write into a temporary file): image buffers, TIFF (libtiff), SVG and PDF. */
#include "engine.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <glib/gstdio.h>
#include <libgxps/gxps.h>
#include <cairo.h>
#include <cairo-pdf.h>
#include <cairo-svg.h>
#include <tiffio.h>

/* The package as libgxps sees it, from a temporary copy of its current bytes. */
typedef struct { GXPSFile *mFile; char *mTemp; } Gx;

static void gx_close(Gx *pG)
{
	if (pG->mFile)
		g_object_unref(pG->mFile);
	if (pG->mTemp)
		g_unlink(pG->mTemp);
	g_free(pG->mTemp);
	memset(pG, 0, sizeof *pG);
}

static uint32_t gx_open(Gx *pG, Package *pP)
{
	unsigned char *lBytes = NULL;
	size_t lLen = 0;
	memset(pG, 0, sizeof *pG);
	if (pkg_write(pP, &lBytes, &lLen)) {
		free(lBytes);
		return E_FORMAT;
	}
	pG->mTemp = g_build_filename(g_get_tmp_dir(), "dravotia-XXXXXX", NULL);
	int lFd = g_mkstemp(pG->mTemp), lOk = lFd >= 0 && write(lFd, lBytes, lLen) == (ssize_t)lLen;
	if (lFd >= 0)
		close(lFd);
	free(lBytes);
	if (lOk) {
		GFile *lFile = g_file_new_for_path(pG->mTemp);
		pG->mFile = gxps_file_new(lFile, NULL);
		g_object_unref(lFile);
	}
	if (!pG->mFile) {
		gx_close(pG);
		return lOk ? E_FORMAT : E_IO;
	}
	return 0;
}

/* A page by its position: document index in the sequence, page index in the document. */
typedef struct { uint32_t mDoc, mPage; } Ref;

/* The pages a handler stands for (package: all, document: its pages, page: itself), in order.
 * Returns the count with *pOut malloc'd; 0 with pH->mError set when there are none. */
static uint32_t refs_of(NOHandler *pH, Ref **pOut)
{
	Package *lP = pkg_of(pH);
	*pOut = NULL;
	if (!lP)
		return 0;
	Part *lPart = pH->mID ? part_of(pH) : NULL;
	if (pH->mID && (!lPart || (lPart->type != PT_FixedDocument && lPart->type != PT_FixedPage))) {
		pH->mError = E_ARG;
		return 0;
	}
	uint32_t *lDocs = malloc((lP->n + 1) * sizeof *lDocs), *lPages = malloc((lP->n + 1) * sizeof *lPages);
	uint32_t lND = pkg_docs(lP, lDocs, lP->n), lN = 0;
	Ref *lRefs = malloc((lP->n + 1) * sizeof *lRefs);
	for (uint32_t d = 0; d < lND; d++) {
		uint32_t lNP = pkg_pages(lP, lDocs[d], lPages, lP->n);
		for (uint32_t i = 0; i < lNP; i++)
			if (!lPart || lDocs[d] == pH->mID || lPages[i] == pH->mID)
				lRefs[lN++] = (Ref){ d, i };
	}
	free(lDocs);
	free(lPages);
	if (!lN) {
		free(lRefs);
		pH->mError = lPart && lPart->type == PT_FixedPage ? E_ARG : E_NOTHING;
		return 0;
	}
	*pOut = lRefs;
	return lN;
}

static GXPSPage *gx_page(Gx *pG, Ref pRef, double *pW, double *pHt)
{
	GXPSDocument *lDoc = gxps_file_get_document(pG->mFile, pRef.mDoc, NULL);
	GXPSPage *lPage = lDoc ? gxps_document_get_page(lDoc, pRef.mPage, NULL) : NULL;
	if (lDoc)
		g_object_unref(lDoc);
	if (lPage)
		gxps_page_get_size(lPage, pW, pHt);
	return lPage;
}

/* Draws and releases the page; 1 on success. */
static int gx_draw(GXPSPage *pPage, cairo_t *pCr)
{
	GError *lErr = NULL; /* libgxps dereferences it on failure, so one is always given */
	int lOk = gxps_page_render(pPage, pCr, &lErr);
	if (lErr)
		g_error_free(lErr);
	g_object_unref(pPage);
	return lOk;
}

/* Renders one page into a pW × pHt ARGB32 buffer on white, the page rectangle pRect (page units;
 * NULL: the whole page) scaled to fill it. pBuf NULL: a buffer is malloc'd into *pOwn.
 * Returns the stride, 0 on error (pH->mError set). */
static uint32_t raster(NOHandler *pH, unsigned char *pBuf, uint32_t pW, uint32_t pHt, const doubleRectC *pRect, uint32_t pAA, unsigned char **pOwn)
{
	Ref *lRefs;
	Gx lG;
	uint32_t lErr, lStride = 0;
	double lPW, lPH;
	if (!refs_of(pH, &lRefs))
		return 0;
	if (!pW || !pHt || (!pBuf && !pOwn) || (pRect && (pRect->mRight <= pRect->mLeft || pRect->mBottom <= pRect->mTop)))
		lErr = E_ARG;
	else if (!(lErr = gx_open(&lG, pkg_of(pH)))) {
		GXPSPage *lPage = gx_page(&lG, lRefs[0], &lPW, &lPH);
		lStride = cairo_format_stride_for_width(CAIRO_FORMAT_ARGB32, pW);
		if (!pBuf)
			pBuf = *pOwn = calloc(pHt, lStride);
		cairo_surface_t *lS = cairo_image_surface_create_for_data(pBuf, CAIRO_FORMAT_ARGB32, pW, pHt, lStride);
		cairo_t *lCr = cairo_create(lS);
		cairo_set_source_rgb(lCr, 1, 1, 1);
		cairo_paint(lCr);
		if (pRect) {
			cairo_scale(lCr, pW / (pRect->mRight - pRect->mLeft), pHt / (pRect->mBottom - pRect->mTop));
			cairo_translate(lCr, -pRect->mLeft, -pRect->mTop);
		} else if (lPage)
			cairo_scale(lCr, pW / lPW, pHt / lPH);
		if (!pAA) {
			cairo_font_options_t *lFO = cairo_font_options_create();
			cairo_font_options_set_antialias(lFO, CAIRO_ANTIALIAS_NONE);
			cairo_set_font_options(lCr, lFO);
			cairo_font_options_destroy(lFO);
			cairo_set_antialias(lCr, CAIRO_ANTIALIAS_NONE);
		}
		if (!lPage || !gx_draw(lPage, lCr)) {
			lErr = E_FORMAT;
			lStride = 0;
		}
		cairo_destroy(lCr);
		cairo_surface_flush(lS);
		cairo_surface_destroy(lS);
		gx_close(&lG);
	}
	free(lRefs);
	pH->mError = lErr;
	return lStride;
}

EXPORT uint32_t NOPage_renderToImage(NOHandler *pH, const char *pBuf, uint32_t pW, uint32_t pHt, uint32_t pAA, uint32_t pOutline)
{
	return raster(pH, (unsigned char *)pBuf, pW, pHt, NULL, pAA, NULL);
}

EXPORT uint32_t NOPage_renderToImagePartial(NOHandler *pH, const char *pBuf, uint32_t pW, uint32_t pHt, doubleRectC pRect, uint32_t pAA, uint32_t pOutline)
{
	return raster(pH, (unsigned char *)pBuf, pW, pHt, &pRect, pAA, NULL);
}

/* The output file name of a call, or NULL with E_NOTHING when none is given. */
static char *out_name(NOHandler *pH, const char *pBytes)
{
	char *lName = cstr(pBytes);
	if (lName && *lName)
		return lName;
	free(lName);
	pH->mError = E_NOTHING;
	return NULL;
}

EXPORT uint32_t NOPage_renderToTiff(NOHandler *pH, const char *pFile, uint32_t pW, uint32_t pHt, uint32_t pRes, uint32_t pAA)
{
	unsigned char *lPx = NULL;
	char *lName = out_name(pH, pFile);
	uint32_t lStride = lName ? raster(pH, NULL, pW, pHt, NULL, pAA, &lPx) : 0;
	TIFF *lT = lStride ? TIFFOpen(lName, "w") : NULL;
	if (lStride && !lT) {
		pH->mError = E_IO;
		lStride = 0;
	}
	if (lT) {
		TIFFSetField(lT, TIFFTAG_IMAGEWIDTH, pW);
		TIFFSetField(lT, TIFFTAG_IMAGELENGTH, pHt);
		TIFFSetField(lT, TIFFTAG_SAMPLESPERPIXEL, 3);
		TIFFSetField(lT, TIFFTAG_BITSPERSAMPLE, 8);
		TIFFSetField(lT, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_RGB);
		TIFFSetField(lT, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
		TIFFSetField(lT, TIFFTAG_COMPRESSION, COMPRESSION_LZW);
		TIFFSetField(lT, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(lT, 0));
		TIFFSetField(lT, TIFFTAG_XRESOLUTION, (float)pRes);
		TIFFSetField(lT, TIFFTAG_YRESOLUTION, (float)pRes);
		TIFFSetField(lT, TIFFTAG_RESOLUTIONUNIT, RESUNIT_INCH);
		unsigned char *lRow = malloc(pW * 3);
		for (uint32_t y = 0; y < pHt && lStride; y++) {
			/* Opaque on white, so the premultiplied ARGB words are plain RGB. */
			const uint32_t *lSrc = (const uint32_t *)(lPx + (size_t)y * lStride);
			for (uint32_t x = 0; x < pW; x++) {
				lRow[3 * x] = lSrc[x] >> 16;
				lRow[3 * x + 1] = lSrc[x] >> 8;
				lRow[3 * x + 2] = lSrc[x];
			}
			if (TIFFWriteScanline(lT, lRow, y, 0) < 0) {
				pH->mError = E_IO;
				lStride = 0;
			}
		}
		free(lRow);
		TIFFClose(lT);
	}
	free(lPx);
	free(lName);
	return lStride;
}

/* Where cairo's vector output goes: an open file or a growing buffer. */
typedef struct { FILE *mFile; unsigned char *mBuf; size_t mLen, mCap; } Sink;

static cairo_status_t sink_write(void *pSink, const unsigned char *pData, unsigned int pLen)
{
	Sink *lS = pSink;
	if (lS->mFile)
		return fwrite(pData, 1, pLen, lS->mFile) == pLen ? CAIRO_STATUS_SUCCESS : CAIRO_STATUS_WRITE_ERROR;
	if (lS->mLen + pLen > lS->mCap) {
		lS->mCap = (lS->mLen + pLen) * 2;
		lS->mBuf = realloc(lS->mBuf, lS->mCap);
	}
	memcpy(lS->mBuf + lS->mLen, pData, pLen);
	lS->mLen += pLen;
	return CAIRO_STATUS_SUCCESS;
}

/* PDF metadata from options: option name → cairo field. */
static const struct { const char *mKey; cairo_pdf_metadata_t mField; } mMeta[] = {
	{ "Title", CAIRO_PDF_METADATA_TITLE }, { "Author", CAIRO_PDF_METADATA_AUTHOR },
	{ "Subject", CAIRO_PDF_METADATA_SUBJECT }, { "Keywords", CAIRO_PDF_METADATA_KEYWORDS },
	{ "Creator", CAIRO_PDF_METADATA_CREATOR },
};

/* Draws the handler's pages into an SVG (one page, in px) or a PDF (one PDF page each, at 72/96)
 * written to the file the bytes name, or into *pMem. Returns 1 on success. */
static uint32_t vector(NOHandler *pH, const char *pFile, Sink *pMem, int pSvg, NOProgressReporterHandler *pPR, NOVoidHandler *pOpts)
{
	Sink lFS = { 0 }, *lOut = pMem ? pMem : &lFS;
	Ref *lRefs = NULL;
	Gx lG = { 0 };
	uint32_t lN = 0, lErr = 0;
	char *lName = pMem ? NULL : out_name(pH, pFile);
	if (!pMem && !lName)
		return 0;
	if (!(lN = refs_of(pH, &lRefs))) {
		free(lName);
		return 0;
	}
	if (lName && !(lFS.mFile = fopen(lName, "wb")))
		lErr = E_IO;
	else
		lErr = gx_open(&lG, pkg_of(pH));
	double lScale = pSvg ? 1 : 72.0 / 96, lPW = 0, lPH = 0;
	cairo_surface_t *lS = NULL;
	for (uint32_t i = 0; i < lN && !lErr; i++) {
		GXPSPage *lPage = gx_page(&lG, lRefs[i], &lPW, &lPH);
		if (!lPage) {
			lErr = E_FORMAT;
			break;
		}
		if (!lS) {
			lS = pSvg ? cairo_svg_surface_create_for_stream(sink_write, lOut, lPW, lPH)
				: cairo_pdf_surface_create_for_stream(sink_write, lOut, lPW * lScale, lPH * lScale);
			if (pSvg)
				cairo_svg_surface_set_document_unit(lS, CAIRO_SVG_UNIT_PX);
			for (size_t m = 0; pOpts && !pSvg && m < sizeof mMeta / sizeof *mMeta; m++) {
				const char *lV = options_get(*pOpts, mMeta[m].mKey);
				if (lV)
					cairo_pdf_surface_set_metadata(lS, mMeta[m].mField, lV);
			}
		} else
			cairo_pdf_surface_set_size(lS, lPW * lScale, lPH * lScale);
		cairo_t *lCr = cairo_create(lS);
		cairo_scale(lCr, lScale, lScale);
		if (!gx_draw(lPage, lCr))
			lErr = E_FORMAT;
		cairo_show_page(lCr);
		cairo_destroy(lCr);
		if (pPR && pPR->mFunction)
			((progress_fn)pPR->mFunction)(pPR->mHandler, (i + 1) * 100 / lN);
	}
	if (lS) {
		cairo_surface_finish(lS);
		if (!lErr && cairo_surface_status(lS))
			lErr = E_IO;
		cairo_surface_destroy(lS);
	}
	if (lFS.mFile && fclose(lFS.mFile) && !lErr)
		lErr = E_IO;
	if (lErr && lFS.mFile)
		remove(lName);
	gx_close(&lG);
	free(lRefs);
	free(lName);
	pH->mError = lErr;
	return !lErr;
}

EXPORT uint32_t NOPage_exportToSVG(NOHandler *pH, const char *pFile)
{
	return vector(pH, pFile, NULL, 1, NULL, NULL);
}

EXPORT uint32_t NOPackage_exportToPDF(NOHandler *pH, const char *pFile, NOProgressReporterHandler pPR)
{
	return vector(pH, pFile, NULL, 0, &pPR, NULL);
}

EXPORT uint32_t NOPackage_exportToPDFWithOptions(NOHandler *pH, const char *pFile, NOProgressReporterHandler pPR, NOVoidHandler pOpts)
{
	return vector(pH, pFile, NULL, 0, &pPR, &pOpts);
}

EXPORT uint32_t NODocument_exportToPDF(NOHandler *pH, const char *pFile, NOProgressReporterHandler pPR)
{
	return vector(pH, pFile, NULL, 0, &pPR, NULL);
}

/* Like writePackageToBuffer: *pPDFSize is always set, the bytes copied only when they fit. */
EXPORT uint32_t NODocument_exportToPDFInMemory(NOHandler *pH, const char *pBuf, uint32_t pBufSize, uint32_t *pPDFSize, NOProgressReporterHandler pPR)
{
	Sink lMem = { 0 };
	uint32_t lOk = vector(pH, NULL, &lMem, 0, &pPR, NULL);
	if (pPDFSize)
		*pPDFSize = (uint32_t)lMem.mLen;
	lOk = lOk && pBuf && pBufSize >= lMem.mLen;
	if (lOk)
		memcpy((unsigned char *)pBuf, lMem.mBuf, lMem.mLen);
	free(lMem.mBuf);
	return lOk;
}
