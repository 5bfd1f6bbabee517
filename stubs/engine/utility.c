/* Stand-in for the native XPS engine (libDravoTia.so): NOUtility_getCSVFileColumnNames,
 * getColorFromXPSString, runScript and convertToXPSViaPrinter (there is no printer here: what the
 * stand-in can read itself, an XPS package or an image, is "printed" to the destination). */
#include "engine.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <libxml/parser.h>

static unsigned char *file_of(const char *pName, size_t *pLen)
{
	char *lName = cstr(pName);
	unsigned char *lData = lName ? read_file(lName, pLen) : NULL;
	free(lName);
	return lData;
}

/* The first record: fields split on commas, "..." quoted with "" for a quote inside. */
EXPORT void NOUtility_getCSVFileColumnNames(const char *pFile, NOVoidHandler *pNames)
{
	if (!pNames)
		return;
	pNames->mError = 0;
	size_t lLen = 0, i = 0, lFieldLen = 0;
	unsigned char *lB = live_is(pNames->mPtr, K_STRVEC) ? file_of(pFile, &lLen) : NULL;
	if (!lB) {
		pNames->mError = live_is(pNames->mPtr, K_STRVEC) ? E_IO : E_ARG;
		return;
	}
	if (lLen >= 3 && !memcmp(lB, "\xEF\xBB\xBF", 3))
		i = 3;
	char *lField = malloc(lLen + 1);
	int lQuoted = 0, lAny = i < lLen && lB[i] != '\n' && lB[i] != '\r';
	for (; lAny; i++) {
		int lChar = i < lLen ? lB[i] : -1;
		if (lQuoted && lChar == '"' && i + 1 < lLen && lB[i + 1] == '"')
			lField[lFieldLen++] = lB[i++];
		else if (lChar == '"')
			lQuoted = !lQuoted;
		else if (lQuoted && lChar >= 0)
			lField[lFieldLen++] = lChar;
		else if (lChar == ',' || lChar == '\n' || lChar == '\r' || lChar < 0) {
			lField[lFieldLen] = 0;
			strvec_push(pNames->mPtr, lField);
			lFieldLen = 0;
			if (lChar != ',')
				break;
		} else
			lField[lFieldLen++] = lChar;
	}
	free(lField);
	free(lB);
}

/* #RRGGBB, #AARRGGBB (sRGB bytes) and sc#r,g,b or sc#a,r,g,b (scRGB numbers), nothing after them but
 * spaces, into pV = a, r, g, b; alpha defaults to 1. Returns 1 (sRGB) or 2 (scRGB); anything else
 * gives 0 and all 0. */
int color_parse(const char *pText, double pV[4])
{
	const char *lP = pText + strspn(pText, " \t");
	char *lEnd = (char *)lP;
	double lValues[4];
	int lN = 0, lKind = *lP == '#' ? 1 : strncasecmp(lP, "sc#", 3) ? 0 : 2;
	if (lKind == 1) {
		size_t lLen = strspn(lP + 1, "0123456789abcdefABCDEF");
		unsigned long lPacked = strtoul(lP + 1, &lEnd, 16);
		lN = lLen == 6 || lLen == 8 ? lLen / 2 : 0;
		for (int i = lN - 1; i >= 0; i--, lPacked >>= 8)
			lValues[i] = (lPacked & 255) / 255.0;
	} else if (lKind == 2)
		for (lP += 3; lN < 4; lN++, lP = lEnd + strspn(lEnd, " \t,")) {
			char *lNext;
			lValues[lN] = strtod(lP, &lNext);
			if (lNext == lP)
				break;
			lEnd = lNext;
		}
	pV[0] = 1;
	if ((lN == 3 || lN == 4) && !lEnd[strspn(lEnd, " \t")]) {
		memcpy(pV + 4 - lN, lValues, lN * sizeof(double));
		return lKind;
	}
	memset(pV, 0, 4 * sizeof(double));
	return 0;
}

EXPORT void NOUtility_getColorFromXPSString(const char *pText, double *pR, double *pG, double *pB, double *pA)
{
	char *lT = cstr(pText);
	double lV[4] = { 0 };
	if (lT)
		color_parse(lT, lV);
	free(lT);
	*pA = lV[0], *pR = lV[1], *pG = lV[2], *pB = lV[3];
}

/* The script is XML; the stand-in knows no commands, so a well-formed script does nothing. */
EXPORT uint32_t NOUtility_runScript(const char *pScript, NOVoidHandler *pIn, NOVoidHandler *pOut, NOProgressReporterHandler pReporter, NOVoidHandler *pOutput)
{
	NOVoidHandler *lHs[] = { pIn, pOut, pOutput };
	for (int i = 0; i < 3; i++)
		if (lHs[i])
			lHs[i]->mError = 0;
	char *lT = cstr(pScript);
	xmlDocPtr lDoc = lT ? xmlReadMemory(lT, strlen(lT), "script.xml", NULL, XML_PARSE_NONET | XML_PARSE_NOERROR | XML_PARSE_NOWARNING) : NULL;
	free(lT);
	if (!lDoc)
		return E_FORMAT;
	xmlFreeDoc(lDoc);
	if (pReporter.mFunction)
		((progress_fn)pReporter.mFunction)(pReporter.mHandler, 100);
	return 0;
}

/* An XPS package is copied as it is, a PNG/JPEG/TIFF image made into one; 0 on success. */
EXPORT uint32_t NOUtility_convertToXPSViaPrinter(const char *pSource, const char *pDestination, const char *pPrinterOutputFile, const char *pDriverName, uint32_t pTimeOut)
{
	char *lTo = cstr(pDestination);
	size_t lLen = 0;
	unsigned char *lB = file_of(pSource, &lLen);
	uint32_t lRC = !lB || !lTo || !*lTo ? E_IO : E_FORMAT;
	NOHandler lPkg = lRC == E_FORMAT ? NOPackage_readPackageFromBuffer("", (const char *)lB, (uint32_t)lLen) : (NOHandler){ .mError = E_IO };
	int lXps = !lPkg.mError && pkg_seq(lPkg.mPackage);
	NOPackage_destroyPackage(&lPkg);
	if (lRC == E_FORMAT && lXps) {
		lRC = write_file(lTo, lB, lLen) ? 0 : E_IO;
	} else if (lRC == E_FORMAT && lLen >= 4 && (!memcmp(lB, "\x89PNG", 4) || !memcmp(lB, "\xFF\xD8\xFF", 3) || !memcmp(lB, "II*\0", 4) || !memcmp(lB, "MM\0*", 4))) {
		NOHandler lH = NOPackage_createFromImage(pSource);
		if (!lH.mError)
			NOPackage_writePackageToFile(&lH, lTo);
		lRC = lH.mError;
		NOPackage_destroyPackage(&lH);
	}
	free(lB);
	free(lTo);
	return lRC;
}
