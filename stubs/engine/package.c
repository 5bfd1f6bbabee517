/* Stand-in for the native XPS engine: packages (OPC ZIP files over libzip), their parts,
 * relationships and content types, documents and pages, core properties and thumbnails. */
#include "engine.h"
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdio.h>
#include <sys/stat.h>
#include <zip.h>
#include <libxml/parser.h>

#define CT_RELS "application/vnd.openxmlformats-package.relationships+xml"
#define CT_CORE "application/vnd.openxmlformats-package.core-properties+xml"
#define CT_FDS "application/vnd.ms-package.xps-fixeddocumentsequence+xml"
#define CT_FD "application/vnd.ms-package.xps-fixeddocument+xml"
#define CT_FP "application/vnd.ms-package.xps-fixedpage+xml"
#define NS_CP "http://schemas.openxmlformats.org/package/2006/metadata/core-properties"
#define NS_XSI "http://www.w3.org/2001/XMLSchema-instance"
#define MAXIDS 65536

/* ---- part names ---- */
char *uri_resolve(const char *pBase, const char *pRef)
{
	char *lOut = malloc(strlen(pBase) + strlen(pRef) + 2), *lW = lOut;
	if (pRef[0] == '/')
		*lW = 0;
	else {
		const char *lSlash = strrchr(pBase, '/');
		size_t lLen = lSlash ? (size_t)(lSlash - pBase) : 0;
		memcpy(lOut, pBase, lLen);
		lW = lOut + lLen;
		*lW = 0;
	}
	/* Append the segments of pRef, folding "." and "..", up to a fragment. */
	for (const char *s = pRef; *s && *s != '#';) {
		while (*s == '/')
			s++;
		size_t lSeg = strcspn(s, "/#");
		if (lSeg == 2 && !strncmp(s, "..", 2)) {
			char *lUp = strrchr(lOut, '/');
			lW = lUp ? lUp : lOut;
			*lW = 0;
		} else if (lSeg && !(lSeg == 1 && *s == '.')) {
			*lW++ = '/';
			memcpy(lW, s, lSeg);
			lW += lSeg;
			*lW = 0;
		}
		s += lSeg;
	}
	return lOut;
}

char *uri_absolute(const char *pTo)
{
	return strdup(pTo);
}

static char *rels_name(Package *pP, uint32_t pSource)
{
	Part *lSrc = pkg_part(pP, pSource);
	if (!pSource || !lSrc)
		return strdup("/_rels/.rels");
	const char *lSlash = strrchr(lSrc->name, '/');
	size_t lDirLen = lSlash - lSrc->name;
	char *lOut = malloc(strlen(lSrc->name) + 16);
	sprintf(lOut, "%.*s/_rels/%s.rels", (int)lDirLen, lSrc->name, lSlash + 1);
	return lOut;
}

const char *type_for_ext(const char *pName, uint32_t *pType)
{
	static const struct { const char *ext, *ctype; uint32_t type; } lTable[] = {
		{ "fdseq", CT_FDS, PT_FixedDocumentSequence }, { "fdoc", CT_FD, PT_FixedDocument },
		{ "fpage", CT_FP, PT_FixedPage }, { "rels", CT_RELS, PT_Relationship },
		{ "ttf", "application/vnd.ms-opentype", PT_Font }, { "otf", "application/vnd.ms-opentype", PT_Font },
		{ "odttf", "application/vnd.ms-package.obfuscated-opentype", PT_Font },
		{ "png", "image/png", PT_Image }, { "jpg", "image/jpeg", PT_Image }, { "jpeg", "image/jpeg", PT_Image },
		{ "tif", "image/tiff", PT_Image }, { "tiff", "image/tiff", PT_Image }, { "wdp", "image/vnd.ms-photo", PT_Image },
		{ "dict", "application/vnd.ms-package.xps-resourcedictionary+xml", PT_ResourceDictionary },
		{ "frag", "application/vnd.ms-package.xps-storyfragments+xml", PT_StoryFragments },
		{ "struct", "application/vnd.ms-package.xps-documentstructure+xml", PT_DocumentStructure },
		{ "icc", "application/vnd.ms-color.iccprofile", PT_ColorProfile },
		{ "xml", "application/xml", PT_Unknown } };
	const char *lDot = strrchr(pName, '.');
	for (size_t i = 0; lDot && i < sizeof lTable / sizeof *lTable; i++)
		if (!strcasecmp(lDot + 1, lTable[i].ext)) {
			*pType = lTable[i].type;
			return lTable[i].ctype;
		}
	*pType = PT_UnknownResource;
	return "application/octet-stream";
}

static uint32_t type_for_ctype(const char *pCType)
{
	static const struct { const char *key; uint32_t type; } lTable[] = {
		{ "fixeddocumentsequence", PT_FixedDocumentSequence }, { "fixeddocument+", PT_FixedDocument },
		{ "fixedpage", PT_FixedPage }, { "core-properties", PT_CoreProperties },
		{ "extended-properties", PT_ExtendedProperties }, { "relationships", PT_Relationship },
		{ "opentype", PT_Font }, { "font", PT_Font }, { "image/", PT_Image }, { "printticket", PT_PrintTicket },
		{ "resourcedictionary", PT_ResourceDictionary }, { "storyfragments", PT_StoryFragments },
		{ "documentstructure", PT_DocumentStructure }, { "iccprofile", PT_ColorProfile } };
	for (size_t i = 0; pCType && i < sizeof lTable / sizeof *lTable; i++)
		if (strstr(pCType, lTable[i].key))
			return lTable[i].type;
	return PT_UnknownResource;
}

/* ---- packages and parts ---- */
Package *pkg_new(void)
{
	Package *lP = calloc(1, sizeof *lP);
	live_add(lP, K_PACKAGE);
	return lP;
}

Part *pkg_part(Package *pP, uint32_t pID)
{
	return pP && pID >= 1 && pID <= pP->n ? pP->parts[pID - 1] : NULL;
}

uint32_t pkg_find(Package *pP, const char *pName)
{
	for (uint32_t i = 0; pP && pName && i < pP->n; i++)
		if (pP->parts[i] && !strcasecmp(pP->parts[i]->name, pName))
			return i + 1;
	return 0;
}

uint32_t pkg_add(Package *pP, const char *pName, const char *pCType, uint32_t pType, unsigned char *pData, size_t pSize)
{
	Part *lPart = calloc(1, sizeof *lPart);
	lPart->name = strdup(pName);
	lPart->ctype = strdup(pCType);
	lPart->type = pType;
	lPart->data = pData;
	lPart->size = pSize;
	pP->parts = realloc(pP->parts, (pP->n + 1) * sizeof(Part *));
	pP->parts[pP->n++] = lPart;
	pP->dirty = 1;
	return pP->n;
}

static uint32_t pkg_add_xml(Package *pP, const char *pName, const char *pCType, uint32_t pType, const char *pXml)
{
	return pkg_add(pP, pName, pCType, pType, (unsigned char *)strdup(pXml), strlen(pXml));
}

char *pkg_unique_name(Package *pP, const char *pDir, const char *pExt)
{
	char *lName = malloc(strlen(pDir) + strlen(pExt) + 32);
	for (unsigned i = 1;; i++) {
		sprintf(lName, "%s/%u.%s", pDir, i, pExt);
		if (!pkg_find(pP, lName))
			return lName;
	}
}

static void ids_assign(XDoc *pX, xmlNodePtr pN)
{
	for (; pN; pN = pN->next)
		if (pN->type == XML_ELEMENT_NODE) {
			node_id(pX, pN);
			ids_assign(pX, pN->children);
		}
}

static xmlDocPtr xml_parse(const unsigned char *pData, size_t pSize)
{
	return xmlReadMemory((const char *)pData, (int)pSize, NULL, NULL, XML_PARSE_NONET | XML_PARSE_NOWARNING | XML_PARSE_NOERROR);
}

static void xdoc_set(XDoc *pX, xmlDocPtr pDoc)
{
	pX->doc = pDoc;
	pDoc->_private = pX;
	ids_assign(pX, pDoc->children);
}

XDoc *pkg_xml(Package *pP, uint32_t pID)
{
	Part *lPart = pkg_part(pP, pID);
	if (!lPart)
		return NULL;
	if (!lPart->x) {
		if (lPart->type == PT_Font || lPart->type == PT_Image || lPart->type == PT_Thumbnail || !lPart->size)
			return NULL;
		xmlDocPtr lDoc = xml_parse(lPart->data, lPart->size);
		if (!lDoc || !xmlDocGetRootElement(lDoc)) {
			xmlFreeDoc(lDoc);
			return NULL;
		}
		lPart->x = calloc(1, sizeof(XDoc));
		lPart->x->pkg = pP;
		lPart->x->part = pID;
		live_add(lPart->x, K_XDOC);
		xdoc_set(lPart->x, lDoc);
		free(lPart->data);
		lPart->data = NULL;
		lPart->size = 0;
	}
	return lPart->x;
}

unsigned char *pkg_bytes(Package *pP, uint32_t pID, size_t *pLen)
{
	Part *lPart = pkg_part(pP, pID);
	*pLen = 0;
	if (!lPart)
		return NULL;
	if (lPart->x) {
		xmlChar *lBuf;
		int lLen;
		xmlDocDumpMemoryEnc(lPart->x->doc, &lBuf, &lLen, "UTF-8");
		unsigned char *lOut = malloc(lLen + 1);
		memcpy(lOut, lBuf, lLen);
		xmlFree(lBuf);
		*pLen = lLen;
		return lOut;
	}
	unsigned char *lOut = malloc(lPart->size + 1);
	memcpy(lOut, lPart->data, lPart->size);
	*pLen = lPart->size;
	return lOut;
}

void pkg_set_bytes(Package *pP, uint32_t pID, unsigned char *pData, size_t pLen)
{
	Part *lPart = pkg_part(pP, pID);
	if (!lPart)
		return;
	free(lPart->data);
	lPart->data = pData;
	lPart->size = pLen;
	pP->dirty = 1;
}

static void xdoc_free(XDoc *pX)
{
	if (!pX)
		return;
	live_del(pX);
	xmlFreeDoc(pX->doc);
	for (int i = 0; i < pX->nundo; i++)
		xmlFreeDoc(pX->undo[i]);
	free(pX->undo);
	free(pX->sel.ids);
	tsel_free(pX->tsel);
	/* The record itself stays allocated, so no later object takes its address and a stale
	 * handler keeps being refused. */
	memset(pX, 0, sizeof *pX);
}

static void pkg_free(Package *pP)
{
	live_del(pP);
	for (uint32_t i = 0; i < pP->n; i++)
		if (pP->parts[i]) {
			xdoc_free(pP->parts[i]->x);
			free(pP->parts[i]->name);
			free(pP->parts[i]->ctype);
			free(pP->parts[i]->data);
			free(pP->parts[i]);
		}
	free(pP->parts);
	free(pP->filename);
	memset(pP, 0, sizeof *pP);   /* kept allocated, as an XDoc is */
}

/* ---- relationships ---- */
uint32_t rels_find(Package *pP, uint32_t pSource, const char *pType, uint32_t *pOut, uint32_t pMax)
{
	char *lName = rels_name(pP, pSource);
	XDoc *lX = pkg_xml(pP, pkg_find(pP, lName));
	free(lName);
	Part *lSrc = pkg_part(pP, pSource);
	uint32_t lN = 0;
	for (xmlNodePtr r = lX ? xmlDocGetRootElement(lX->doc)->children : NULL; r && lN < pMax; r = r->next) {
		if (r->type != XML_ELEMENT_NODE)
			continue;
		char *lType = x_attr(r, "Type"), *lTarget = x_attr(r, "Target"), *lMode = x_attr(r, "TargetMode");
		if (lType && lTarget && !lMode && !strcmp(lType, pType)) {
			char *lAbs = uri_resolve(pSource && lSrc ? lSrc->name : "/", lTarget);
			uint32_t lID = pkg_find(pP, lAbs);
			if (lID)
				pOut[lN++] = lID;
			free(lAbs);
		}
		xmlFree(lType);
		xmlFree(lTarget);
		xmlFree(lMode);
	}
	return lN;
}

void rels_add(Package *pP, uint32_t pSource, const char *pType, uint32_t pTarget)
{
	uint32_t lTargets[64];
	uint32_t lN = rels_find(pP, pSource, pType, lTargets, 64);
	for (uint32_t i = 0; i < lN; i++)
		if (lTargets[i] == pTarget)
			return;
	char *lName = rels_name(pP, pSource);
	uint32_t lID = pkg_find(pP, lName);
	if (!lID)
		lID = pkg_add_xml(pP, lName, CT_RELS, pSource ? PT_Relationship : PT_PackageRelationship,
			"<Relationships xmlns=\"" NS_RELS "\"/>");
	free(lName);
	XDoc *lX = pkg_xml(pP, lID);
	if (!lX)
		return;
	xmlNodePtr lRoot = xmlDocGetRootElement(lX->doc);
	char lRid[32];
	for (unsigned i = x_count(lRoot, NULL);; i++) {
		sprintf(lRid, "R%u", i);
		int lUsed = 0;
		for (xmlNodePtr r = lRoot->children; r; r = r->next) {
			char *lV = r->type == XML_ELEMENT_NODE ? x_attr(r, "Id") : NULL;
			lUsed |= lV && !strcmp(lV, lRid);
			xmlFree(lV);
		}
		if (!lUsed)
			break;
	}
	xmlNodePtr lRel = xmlNewChild(lRoot, lRoot->ns, BAD_CAST "Relationship", NULL);
	xmlNewProp(lRel, BAD_CAST "Id", BAD_CAST lRid);
	xmlNewProp(lRel, BAD_CAST "Type", BAD_CAST pType);
	xmlNewProp(lRel, BAD_CAST "Target", BAD_CAST pkg_part(pP, pTarget)->name);
	node_id(lX, lRel);
	pP->dirty = 1;
}

/* ---- documents and pages ---- */
uint32_t pkg_seq(Package *pP)
{
	uint32_t lID = 0;
	return rels_find(pP, 0, REL_FDS, &lID, 1) ? lID : 0;
}

/* The parts that the children named pElem of part pID point to with pAttr. */
static uint32_t refs(Package *pP, uint32_t pID, const char *pElem, const char *pAttr, uint32_t *pOut, uint32_t pMax)
{
	XDoc *lX = pkg_xml(pP, pID);
	uint32_t lN = 0;
	for (xmlNodePtr c = lX ? xmlDocGetRootElement(lX->doc)->children : NULL; c && lN < pMax; c = c->next) {
		char *lSrc = c->type == XML_ELEMENT_NODE && !strcmp((const char *)c->name, pElem) ? x_attr(c, pAttr) : NULL;
		if (lSrc) {
			char *lAbs = uri_resolve(pkg_part(pP, pID)->name, lSrc);
			uint32_t lRef = pkg_find(pP, lAbs);
			if (lRef)
				pOut[lN++] = lRef;
			free(lAbs);
			xmlFree(lSrc);
		}
	}
	return lN;
}

uint32_t pkg_docs(Package *pP, uint32_t *pOut, uint32_t pMax)
{
	return refs(pP, pkg_seq(pP), "DocumentReference", "Source", pOut, pMax);
}

uint32_t pkg_pages(Package *pP, uint32_t pDoc, uint32_t *pOut, uint32_t pMax)
{
	return refs(pP, pDoc, "PageContent", "Source", pOut, pMax);
}

static uint32_t index_of(const uint32_t *pIds, uint32_t pN, uint32_t pID)
{
	for (uint32_t i = 0; i < pN; i++)
		if (pIds[i] == pID)
			return i;
	return UINT32_MAX;
}

uint32_t pkg_doc_of_page(Package *pP, uint32_t pPage)
{
	static uint32_t lDocs[MAXIDS], lPages[MAXIDS];
	uint32_t lND = pkg_docs(pP, lDocs, MAXIDS);
	for (uint32_t d = 0; d < lND; d++)
		if (index_of(lPages, pkg_pages(pP, lDocs[d], lPages, MAXIDS), pPage) != UINT32_MAX)
			return lDocs[d];
	return 0;
}

/* The fonts (FontUri) or images (ImageSource) that a page's markup names, added once each to the
 * pCount ids in pOut (up to pMax); returns the new count. */
static uint32_t markup_refs(Package *pP, uint32_t pPage, xmlNodePtr pN, const char *pAttr, uint32_t *pOut, uint32_t pCount, uint32_t pMax)
{
	for (; pN && pCount < pMax; pN = pN->next) {
		if (pN->type != XML_ELEMENT_NODE)
			continue;
		char *lV = x_attr(pN, pAttr);
		if (lV && lV[0] != '{') {
			char *lAbs = uri_resolve(pkg_part(pP, pPage)->name, lV);
			uint32_t lID = pkg_find(pP, lAbs);
			if (lID && index_of(pOut, pCount, lID) == UINT32_MAX)
				pOut[pCount++] = lID;
			free(lAbs);
		}
		xmlFree(lV);
		pCount = markup_refs(pP, pPage, pN->children, pAttr, pOut, pCount, pMax);
	}
	return pCount;
}

uint32_t pkg_page_resources(Package *pP, uint32_t pPage, uint32_t pType, uint32_t *pOut, uint32_t pMax)
{
	uint32_t lRes[1024], lN = 0;
	uint32_t lNR = rels_find(pP, pPage, REL_RES, lRes, 1024);
	for (uint32_t i = 0; i < lNR && lN < pMax; i++)
		if (pkg_part(pP, lRes[i])->type == pType && index_of(pOut, lN, lRes[i]) == UINT32_MAX)
			pOut[lN++] = lRes[i];
	XDoc *lX = pkg_xml(pP, pPage);
	if (lX)
		lN = markup_refs(pP, pPage, lX->doc->children, pType == PT_Font ? "FontUri" : "ImageSource", pOut, lN, pMax);
	return lN;
}

/* Resources of the pages of a document (pDoc) or of one page. */
static uint32_t resources(Package *pP, uint32_t pDoc, uint32_t pPage, uint32_t pType, uint32_t *pOut)
{
	static uint32_t lPages[MAXIDS], lOne[MAXIDS];
	uint32_t lNP = pDoc ? pkg_pages(pP, pDoc, lPages, MAXIDS) : 1, lN = 0;
	if (!pDoc)
		lPages[0] = pPage;
	for (uint32_t i = 0; i < lNP; i++) {
		uint32_t lK = pkg_page_resources(pP, lPages[i], pType, lOne, MAXIDS);
		for (uint32_t j = 0; j < lK; j++)
			if (index_of(pOut, lN, lOne[j]) == UINT32_MAX)
				pOut[lN++] = lOne[j];
	}
	return lN;
}

uint32_t pkg_copy_part(Package *pDst, Package *pSrc, uint32_t pID, uint32_t pPage)
{
	Part *lPart = pkg_part(pSrc, pID);
	if (!lPart)
		return 0;
	uint32_t lNew = pID;
	if (pDst != pSrc) {
		/* The key of an obfuscated font is its part name's GUID, so a renamed one is stored plain. */
		int lPlain = strstr(lPart->ctype, "obfuscated") != NULL;
		const char *lDot = strrchr(lPart->name, '.');
		char *lName = pkg_unique_name(pDst, lPart->type == PT_Font ? "/Resources/Fonts" : "/Resources/Images", lPlain ? "ttf" : lDot ? lDot + 1 : "bin");
		size_t lLen;
		unsigned char *lData = (lPlain ? font_bytes : pkg_bytes)(pSrc, pID, &lLen);
		lNew = pkg_add(pDst, lName, lPlain ? "application/vnd.ms-opentype" : lPart->ctype, lPart->type, lData, lLen);
		free(lName);
	}
	if (pPage)
		rels_add(pDst, pPage, REL_RES, lNew);
	return lNew;
}

/* Rewrites FontUri/ImageSource references from one part name to another, below pN. */
static void rename_refs(xmlNodePtr pN, const char *pBase, const char *pFrom, const char *pTo)
{
	for (; pN; pN = pN->next) {
		if (pN->type != XML_ELEMENT_NODE)
			continue;
		for (int a = 0; a < 2; a++) {
			const char *lAttr = a ? "ImageSource" : "FontUri";
			char *lV = x_attr(pN, lAttr);
			if (lV && lV[0] != '{') {
				char *lAbs = uri_resolve(pBase, lV);
				if (!strcasecmp(lAbs, pFrom))
					xmlSetProp(pN, BAD_CAST lAttr, BAD_CAST pTo);
				free(lAbs);
			}
			xmlFree(lV);
		}
		rename_refs(pN->children, pBase, pFrom, pTo);
	}
}

/* A new page part in document pDoc at position pPos (appended when past the end), from markup. */
static uint32_t add_page(Package *pP, uint32_t pDoc, unsigned char *pData, size_t pLen, uint32_t pPos)
{
	char lDir[64];
	uint32_t lDocs[1024], lND = pkg_docs(pP, lDocs, 1024);
	sprintf(lDir, "/Documents/%u/Pages", index_of(lDocs, lND, pDoc) + 1);
	char *lName = pkg_unique_name(pP, lDir, "fpage");
	uint32_t lNew = pkg_add(pP, lName, CT_FP, PT_FixedPage, pData, pLen);
	free(lName);
	XDoc *lX = pkg_xml(pP, pDoc);
	xmlNodePtr lRoot = xmlDocGetRootElement(lX->doc), lAt = x_child(lRoot, "PageContent", (int)pPos);
	xmlNodePtr lPC = xmlNewDocNode(lX->doc, lRoot->ns, BAD_CAST "PageContent", NULL);
	xmlNewProp(lPC, BAD_CAST "Source", BAD_CAST pkg_part(pP, lNew)->name);
	if (lAt)
		xmlAddPrevSibling(lAt, lPC);
	else
		xmlAddChild(lRoot, lPC);
	node_id(lX, lPC);
	return lNew;
}

/* Copies a page (markup and the fonts and images it uses) into document pDoc at position pPos. */
static uint32_t copy_page(Package *pDst, uint32_t pDoc, Package *pSrc, uint32_t pPage, uint32_t pPos)
{
	size_t lLen;
	unsigned char *lData = pkg_bytes(pSrc, pPage, &lLen);
	uint32_t lNew = add_page(pDst, pDoc, lData, lLen, pPos), lRes[1024];
	for (uint32_t t = 0; t < 2; t++) {
		uint32_t lN = pkg_page_resources(pSrc, pPage, t ? PT_Image : PT_Font, lRes, 1024);
		for (uint32_t i = 0; i < lN && pkg_xml(pDst, lNew); i++) {
			uint32_t lCopy = pkg_copy_part(pDst, pSrc, lRes[i], lNew);
			rename_refs(pkg_xml(pDst, lNew)->doc->children, pkg_part(pSrc, pPage)->name,
				pkg_part(pSrc, lRes[i])->name, pkg_part(pDst, lCopy)->name);
		}
	}
	return lNew;
}

/* ---- reading and writing ---- */
Package *pkg_read(const unsigned char *pBuf, size_t pLen, uint32_t *pErr)
{
	zip_error_t lErr;
	zip_error_init(&lErr);
	zip_source_t *lSrc = zip_source_buffer_create(pBuf, pLen, 0, &lErr);
	zip_t *lZip = lSrc ? zip_open_from_source(lSrc, ZIP_RDONLY, &lErr) : NULL;
	if (!lZip) {
		zip_source_free(lSrc);
		*pErr = E_FORMAT;
		return NULL;
	}
	Package *lP = pkg_new();
	zip_int64_t lCount = zip_get_num_entries(lZip, 0);
	for (zip_int64_t i = 0; i < lCount; i++) {
		zip_stat_t lSt;
		const char *lName = zip_get_name(lZip, i, 0);
		if (!lName || lName[strlen(lName) - 1] == '/' || zip_stat_index(lZip, i, 0, &lSt))
			continue;
		unsigned char *lData = malloc(lSt.size + 1);
		zip_file_t *lF = zip_fopen_index(lZip, i, 0);
		zip_int64_t lGot = lF ? zip_fread(lF, lData, lSt.size) : -1;
		zip_fclose(lF);
		char *lPartName = malloc(strlen(lName) + 2);
		sprintf(lPartName, "/%s", lName);
		pkg_add(lP, lPartName, "", PT_Unknown, lData, lGot < 0 ? 0 : (size_t)lGot);
		free(lPartName);
	}
	zip_close(lZip);
	XDoc *lCT = pkg_xml(lP, pkg_find(lP, "/[Content_Types].xml"));
	if (!lCT) {
		pkg_free(lP);
		*pErr = E_FORMAT;
		return NULL;
	}
	pkg_part(lP, lCT->part)->type = PT_ContentTypes;
	for (uint32_t i = 0; i < lP->n; i++) {
		Part *lPart = lP->parts[i];
		const char *lDot = strrchr(lPart->name, '.');
		char *lCType = NULL;
		for (xmlNodePtr c = xmlDocGetRootElement(lCT->doc)->children; c; c = c->next) {
			if (c->type != XML_ELEMENT_NODE)
				continue;
			int lOverride = !strcmp((const char *)c->name, "Override");
			char *lKey = x_attr(c, lOverride ? "PartName" : "Extension");
			if (lKey && (lOverride ? !strcasecmp(lKey, lPart->name) : lDot && !lCType && !strcasecmp(lKey, lDot + 1))) {
				xmlFree(lCType);
				lCType = x_attr(c, "ContentType");
			}
			xmlFree(lKey);
		}
		if (lCType) {
			free(lPart->ctype);
			lPart->ctype = strdup(lCType);
			if (lPart->type == PT_Unknown)
				lPart->type = type_for_ctype(lCType);
			xmlFree(lCType);
		}
		if (lPart->type == PT_Relationship && !strcmp(lPart->name, "/_rels/.rels"))
			lPart->type = PT_PackageRelationship;
	}
	/* Relationships, the sequence and the documents must be XML: the package rests on them. */
	for (uint32_t i = 0; i < lP->n; i++)
		if (lP->parts[i]->type >= PT_Relationship ? lP->parts[i]->type <= PT_PackageRelationship
				: lP->parts[i]->type == PT_FixedDocumentSequence || lP->parts[i]->type == PT_FixedDocument)
			if (!pkg_xml(lP, i + 1)) {
				pkg_free(lP);
				*pErr = E_FORMAT;
				return NULL;
			}
	/* Thumbnails of the package and of its parts. */
	for (uint32_t i = 0; i <= lP->n; i++) {
		uint32_t lThumb[8], lN = !i || lP->parts[i - 1]->type != PT_Relationship ? rels_find(lP, i, REL_THUMB, lThumb, 8) : 0;
		for (uint32_t k = 0; k < lN; k++)
			pkg_part(lP, lThumb[k])->type = PT_Thumbnail;
	}
	lP->dirty = 0;
	*pErr = 0;
	return lP;
}

int pkg_write(Package *pP, unsigned char **pBuf, size_t *pLen)
{
	zip_error_t lErr;
	zip_error_init(&lErr);
	zip_source_t *lSrc = zip_source_buffer_create(NULL, 0, 0, &lErr);
	zip_source_keep(lSrc);
	zip_t *lZip = zip_open_from_source(lSrc, ZIP_TRUNCATE, &lErr);
	/* [Content_Types].xml is written anew: a Default for relationships, an Override for each part but the .rels ones. */
	xmlDocPtr lCT = xmlNewDoc(BAD_CAST "1.0");
	xmlNodePtr lTypes = xmlNewNode(NULL, BAD_CAST "Types");
	xmlDocSetRootElement(lCT, lTypes);
	xmlSetNs(lTypes, xmlNewNs(lTypes, BAD_CAST NS_CT, NULL));
	xmlNodePtr lDef = xmlNewChild(lTypes, lTypes->ns, BAD_CAST "Default", NULL);
	xmlNewProp(lDef, BAD_CAST "Extension", BAD_CAST "rels");
	xmlNewProp(lDef, BAD_CAST "ContentType", BAD_CAST CT_RELS);
	for (uint32_t i = 0; i < pP->n; i++) {
		Part *lPart = pP->parts[i];
		if (!lPart || lPart->type == PT_ContentTypes)
			continue;
		size_t lLen;
		unsigned char *lData = pkg_bytes(pP, i + 1, &lLen);
		zip_file_add(lZip, lPart->name + 1, zip_source_buffer(lZip, lData, lLen, 1), ZIP_FL_ENC_UTF_8 | ZIP_FL_OVERWRITE);
		const char *lDot = strrchr(lPart->name, '.');
		if (lDot && !strcasecmp(lDot, ".rels"))
			continue;
		xmlNodePtr lOv = xmlNewChild(lTypes, lTypes->ns, BAD_CAST "Override", NULL);
		xmlNewProp(lOv, BAD_CAST "PartName", BAD_CAST lPart->name);
		xmlNewProp(lOv, BAD_CAST "ContentType", BAD_CAST lPart->ctype);
	}
	xmlChar *lCTBuf;
	int lCTLen;
	xmlDocDumpMemoryEnc(lCT, &lCTBuf, &lCTLen, "UTF-8");
	xmlFreeDoc(lCT);
	unsigned char *lCTData = malloc(lCTLen);
	memcpy(lCTData, lCTBuf, lCTLen);
	xmlFree(lCTBuf);
	zip_file_add(lZip, "[Content_Types].xml", zip_source_buffer(lZip, lCTData, lCTLen, 1), ZIP_FL_ENC_UTF_8);
	int lFail = zip_close(lZip) != 0;
	if (lFail)
		zip_discard(lZip);
	zip_stat_t lSt;
	lFail = lFail || zip_source_stat(lSrc, &lSt) || zip_source_open(lSrc);
	if (!lFail) {
		*pLen = lSt.size;
		*pBuf = malloc(lSt.size + 1);
		lFail = zip_source_read(lSrc, *pBuf, lSt.size) != (zip_int64_t)lSt.size;
		zip_source_close(lSrc);
	}
	zip_source_free(lSrc);
	return lFail;
}

int write_file(const char *pName, const unsigned char *pData, size_t pLen)
{
	FILE *lF = pName ? fopen(pName, "wb") : NULL;
	int lOk = lF && fwrite(pData, 1, pLen, lF) == pLen;
	if (lF)
		lOk &= fclose(lF) == 0;
	return lOk;
}

unsigned char *read_file(const char *pName, size_t *pLen)
{
	struct stat lSt;
	FILE *lF = fopen(pName, "rb");
	if (lF && (fstat(fileno(lF), &lSt) || !S_ISREG(lSt.st_mode))) {
		fclose(lF);
		lF = NULL;
	}
	if (!lF)
		return NULL;
	unsigned char *lData = malloc(lSt.st_size + 1);
	*pLen = fread(lData, 1, lSt.st_size, lF);
	lData[*pLen] = 0;
	fclose(lF);
	return lData;
}

/* ---- handlers ---- */
Package *pkg_of(NOHandler *pH)
{
	pH->mError = 0;
	if (live_is(pH->mPackage, K_PACKAGE))
		return pH->mPackage;
	pH->mError = E_ARG;
	return NULL;
}

Part *part_of(NOHandler *pH)
{
	Part *lPart = pkg_part(pkg_of(pH), pH->mID);
	if (!lPart)
		pH->mError = E_ARG;
	return lPart;
}

XDoc *xdoc_of(NOHandler *pH)
{
	XDoc *lX = part_of(pH) ? pkg_xml(pH->mPackage, pH->mID) : NULL;
	if (!lX && !pH->mError)
		pH->mError = E_FORMAT;
	return lX;
}

static NOHandler handle(Package *pP, uint32_t pID)
{
	Part *lPart = pkg_part(pP, pID);
	return (NOHandler){ pP, pID, lPart ? lPart->type : PT_Unknown, lPart || !pID ? 0 : E_ARG };
}

static NOHandler handle_err(uint32_t pErr)
{
	return (NOHandler){ NULL, 0, PT_Unknown, pErr };
}

EXPORT NOHandler NOHandler_empty(void) { return handle_err(0); }

EXPORT void NOHandler_getPartName(NOHandler *pH, NOVoidHandler *pName)
{
	Part *lPart = pH->mID ? part_of(pH) : NULL;
	if ((lPart || (pH->mID == 0 && pkg_of(pH))) && !str_put(*pName, lPart ? lPart->name : "/"))
		pH->mError = E_ARG;
}

EXPORT uint32_t NOHandler_isInMemory(NOHandler *pH) { return pkg_of(pH) != NULL; }

/* ---- NOPackage ---- */
static Package *pkg_create(uint32_t pEmptyDoc, const char *pName)
{
	Package *lP = pkg_new();
	pkg_add_xml(lP, "/[Content_Types].xml", "application/xml", PT_ContentTypes, "<Types xmlns=\"" NS_CT "\"/>");
	uint32_t lSeq = pkg_add_xml(lP, "/FixedDocumentSequence.fdseq", CT_FDS, PT_FixedDocumentSequence,
		pEmptyDoc ? "<FixedDocumentSequence xmlns=\"" NS_XPS "\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>"
			: "<FixedDocumentSequence xmlns=\"" NS_XPS "\"/>");
	rels_add(lP, 0, REL_FDS, lSeq);
	if (pEmptyDoc)
		pkg_add_xml(lP, "/Documents/1/FixedDocument.fdoc", CT_FD, PT_FixedDocument, "<FixedDocument xmlns=\"" NS_XPS "\"/>");
	lP->filename = cstr(pName);
	return lP;
}

EXPORT NOHandler NOPackage_create(uint32_t pEmptyDoc, const char *pName)
{
	return handle(pkg_create(pEmptyDoc, pName), 0);
}

/* A new, empty document in the package's sequence; returns its part id. */
static uint32_t new_document(Package *pP)
{
	uint32_t lSeq = pkg_seq(pP), lDocs[1024], lN = pkg_docs(pP, lDocs, 1024);
	char lName[64];
	do
		sprintf(lName, "/Documents/%u/FixedDocument.fdoc", ++lN);
	while (pkg_find(pP, lName));
	uint32_t lDoc = pkg_add_xml(pP, lName, CT_FD, PT_FixedDocument, "<FixedDocument xmlns=\"" NS_XPS "\"/>");
	XDoc *lX = pkg_xml(pP, lSeq);
	xmlNodePtr lRoot = xmlDocGetRootElement(lX->doc);
	xmlNodePtr lRef = xmlNewChild(lRoot, lRoot->ns, BAD_CAST "DocumentReference", NULL);
	xmlNewProp(lRef, BAD_CAST "Source", BAD_CAST lName);
	node_id(lX, lRef);
	return lDoc;
}

EXPORT void NOPackage_destroyPackage(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	if (lP)
		pkg_free(lP);
	pH->mPackage = NULL;
}

static NOHandler read_buffer(const unsigned char *pBuf, size_t pLen, const char *pName)
{
	uint32_t lErr;
	Package *lP = pkg_read(pBuf, pLen, &lErr);
	if (!lP)
		return handle_err(lErr);
	lP->filename = cstr(pName);
	return handle(lP, 0);
}

EXPORT NOHandler NOPackage_readPackageFromFile(const char *pName)
{
	size_t lLen;
	unsigned char *lData = read_file(pName, &lLen);
	if (!lData)
		return handle_err(E_IO);
	NOHandler lH = read_buffer(lData, lLen, pName);
	free(lData);
	return lH;
}

EXPORT NOHandler NOPackage_readPackageFromBuffer(const char *pName, const char *pBuf, uint32_t pSize)
{
	return pBuf ? read_buffer((const unsigned char *)pBuf, pSize, pName) : handle_err(E_ARG);
}

static void write_to(NOHandler *pH, const char *pName)
{
	Package *lP = pkg_of(pH);
	unsigned char *lBuf;
	size_t lLen;
	if (!lP)
		return;
	if (!pName || !*pName)
		pH->mError = E_NOTHING;
	else if (pkg_write(lP, &lBuf, &lLen))
		pH->mError = E_FORMAT;
	else {
		if (!write_file(pName, lBuf, lLen))
			pH->mError = E_IO;
		else
			lP->dirty = 0;
		free(lBuf);
	}
}

EXPORT void NOPackage_writePackageToFile(NOHandler *pH, const char *pName) { write_to(pH, pName); }

EXPORT void NOPackage_save(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	if (lP)
		write_to(pH, lP->filename);
}

/* Copies pLen bytes into pBuf when pSize allows it (1), else 0; *pNeeded is set always. */
uint32_t to_buffer(const unsigned char *pData, size_t pLen, char *pBuf, uint32_t pSize, uint32_t *pNeeded)
{
	*pNeeded = (uint32_t)pLen;
	if (!pBuf || pSize < pLen)
		return 0;
	memcpy(pBuf, pData, pLen);
	return 1;
}

EXPORT uint32_t NOPackage_writePackageToBuffer(NOHandler *pH, const char *pBuf, uint32_t pSize, uint32_t *pFileSize)
{
	Package *lP = pkg_of(pH);
	unsigned char *lData;
	size_t lLen;
	if (!lP)
		return 0;
	if (pkg_write(lP, &lData, &lLen)) {
		pH->mError = E_FORMAT;
		return 0;
	}
	uint32_t lOk = to_buffer(lData, lLen, (char *)pBuf, pSize, pFileSize);
	if (lOk)
		lP->dirty = 0;
	free(lData);
	return lOk;
}

EXPORT uint32_t NOPackage_hasFilename(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	return lP && lP->filename && *lP->filename;
}

EXPORT void NOPackage_getFilename(NOHandler *pH, NOVoidHandler *pName)
{
	Package *lP = pkg_of(pH);
	if (lP && !str_put(*pName, lP->filename ? lP->filename : ""))
		pH->mError = E_ARG;
}

EXPORT void NOPackage_setFilename(NOHandler *pH, const char *pName)
{
	Package *lP = pkg_of(pH);
	if (lP) {
		free(lP->filename);
		lP->filename = cstr(pName);
	}
}

EXPORT uint32_t NOPackage_getDirty(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	return lP ? (uint32_t)lP->dirty : 0;
}

EXPORT void NOPackage_setDirty(NOHandler *pH, uint32_t pDirty)
{
	Package *lP = pkg_of(pH);
	if (lP)
		lP->dirty = pDirty != 0;
}

EXPORT uint32_t NOPackage_getTypeForID(NOHandler *pH, uint32_t pID)
{
	Part *lPart = pkg_part(pkg_of(pH), pID);
	return lPart ? lPart->type : PT_Unknown;
}

static uint32_t core_id(Package *pP)
{
	uint32_t lID = 0;
	return rels_find(pP, 0, REL_CORE, &lID, 1) ? lID : 0;
}

EXPORT uint32_t NOPackage_hasCoreProperties(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	return lP && core_id(lP);
}

EXPORT NOHandler NOPackage_getCoreProperties(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	if (!lP)
		return handle_err(E_ARG);
	uint32_t lID = core_id(lP);
	if (!lID) {
		lID = pkg_add_xml(lP, "/docProps/core.xml", CT_CORE, PT_CoreProperties,
			"<cp:coreProperties xmlns:cp=\"" NS_CP "\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:dcterms=\"http://purl.org/dc/terms/\"/>");
		rels_add(lP, 0, REL_CORE, lID);
	}
	return handle(lP, lID);
}

static NOHandler doc_at(NOHandler *pH, uint32_t pIndex)
{
	Package *lP = pkg_of(pH);
	uint32_t lDocs[1024];
	if (lP && pIndex < pkg_docs(lP, lDocs, 1024))
		return handle(lP, lDocs[pIndex]);
	pH->mError = E_ARG;
	return handle_err(E_ARG);
}

EXPORT uint32_t NOPackage_getNumberOfDocuments(NOHandler *pH)
{
	uint32_t lDocs[1024];
	Package *lP = pkg_of(pH);
	return lP ? pkg_docs(lP, lDocs, 1024) : 0;
}

EXPORT NOHandler NOPackage_getDocument(NOHandler *pH, uint32_t pIndex) { return doc_at(pH, pIndex); }

EXPORT uint32_t NOPackage_getDocumentNumberOf(NOHandler *pH, NOHandler pDoc)
{
	uint32_t lDocs[1024];
	Package *lP = pkg_of(pH);
	uint32_t lAt = lP && pDoc.mPackage == lP ? index_of(lDocs, pkg_docs(lP, lDocs, 1024), pDoc.mID) : UINT32_MAX;
	if (lP && lAt == UINT32_MAX)
		pH->mError = E_ARG;
	return lAt == UINT32_MAX ? 0 : lAt;
}

EXPORT void NOPackage_addDocument(NOHandler *pH, NOHandler pDoc, NOProgressReporterHandler pReporter)
{
	Package *lP = pkg_of(pH), *lSrc = pkg_of(&pDoc);
	static uint32_t lPages[MAXIDS];
	if (!lP || !lSrc || !pkg_part(lSrc, pDoc.mID)) {
		pH->mError = E_ARG;
		return;
	}
	if (!pkg_seq(lP)) {
		uint32_t lSeq = pkg_add_xml(lP, "/FixedDocumentSequence.fdseq", CT_FDS, PT_FixedDocumentSequence, "<FixedDocumentSequence xmlns=\"" NS_XPS "\"/>");
		rels_add(lP, 0, REL_FDS, lSeq);
	}
	uint32_t lDoc = new_document(lP), lN = pkg_pages(lSrc, pDoc.mID, lPages, MAXIDS);
	uint32_t *lCopy = malloc((lN + 1) * sizeof(uint32_t));
	memcpy(lCopy, lPages, lN * sizeof(uint32_t));
	for (uint32_t i = 0; i < lN; i++) {
		copy_page(lP, lDoc, lSrc, lCopy[i], UINT32_MAX);
		if (pReporter.mFunction)
			((progress_fn)pReporter.mFunction)(pReporter.mHandler, (i + 1) * 100 / lN);
	}
	free(lCopy);
}

static uint32_t thumb_of(Package *pP, uint32_t pSource)
{
	uint32_t lID = 0;
	return pP && rels_find(pP, pSource, REL_THUMB, &lID, 1) ? lID : 0;
}

EXPORT uint32_t NOPackage_hasThumbnail(NOHandler *pH) { return thumb_of(pkg_of(pH), 0) != 0; }

EXPORT NOHandler NOPackage_getThumbnail(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	uint32_t lID = thumb_of(lP, 0);
	if (lP && !lID)
		pH->mError = E_NOTHING;
	return lID ? handle(lP, lID) : handle_err(E_NOTHING);
}

/* The package's own handler (mID 0) answers for the package. */
EXPORT uint32_t NOPartWithResources_hasThumbnail(NOHandler *pH) { return (pH->mID ? (void *)part_of(pH) : pkg_of(pH)) && thumb_of(pH->mPackage, pH->mID); }

EXPORT NOHandler NOPartWithResources_getThumbnail(NOHandler *pH)
{
	uint32_t lID = (pH->mID ? (void *)part_of(pH) : pkg_of(pH)) ? thumb_of(pH->mPackage, pH->mID) : 0;
	if (!pH->mError && !lID)
		pH->mError = E_NOTHING;
	return lID ? handle(pH->mPackage, lID) : handle_err(E_NOTHING);
}

EXPORT uint32_t NOThumbnail_getImageSize(NOHandler *pH)
{
	Part *lPart = part_of(pH);
	size_t lLen = 0;
	free(lPart ? pkg_bytes(pH->mPackage, pH->mID, &lLen) : NULL);
	return (uint32_t)lLen;
}

EXPORT uint32_t NOThumbnail_getImageData(NOHandler *pH, const char *pBuf, uint32_t pSize)
{
	size_t lLen;
	uint32_t lNeeded;
	unsigned char *lData = part_of(pH) ? pkg_bytes(pH->mPackage, pH->mID, &lLen) : NULL;
	uint32_t lOk = lData && to_buffer(lData, lLen, (char *)pBuf, pSize, &lNeeded);
	if (lData && !lOk)
		pH->mError = E_ARG;
	free(lData);
	return lOk ? lNeeded : 0;
}

/* Parts of a kind (PT_Unknown: all) in the whole package. */
static uint32_t parts_of_type(NOHandler *pH, NOVectorHandler pV, uint32_t pType)
{
	Package *lP = pkg_of(pH);
	if (lP && pV.mPackage != lP) {
		pH->mError = E_ARG;
		return 0;
	}
	uint32_t *lIds = malloc(((lP ? lP->n : 0) + 1) * sizeof(uint32_t)), lN = 0;
	for (uint32_t i = 0; lP && i < lP->n; i++)
		if (lP->parts[i] && (pType == PT_Unknown || lP->parts[i]->type == pType))
			lIds[lN++] = i + 1;
	lN = lP ? vec_fill(pV, lIds, lN) : 0;
	free(lIds);
	return lN;
}

EXPORT uint32_t NOPackage_getFonts(NOHandler *pH, NOVectorHandler pV) { return parts_of_type(pH, pV, PT_Font); }
EXPORT uint32_t NOPackage_getImages(NOHandler *pH, NOVectorHandler pV) { return parts_of_type(pH, pV, PT_Image); }
EXPORT uint32_t NOPackage_getParts(NOHandler *pH, NOVectorHandler pV) { return parts_of_type(pH, pV, PT_Unknown); }

EXPORT uint32_t NOPackage_getNumberOfPages(NOHandler *pH)
{
	static uint32_t lDocs[MAXIDS], lPages[MAXIDS];
	Package *lP = pkg_of(pH);
	uint32_t lN = 0, lND = lP ? pkg_docs(lP, lDocs, MAXIDS) : 0;
	for (uint32_t i = 0; i < lND; i++)
		lN += pkg_pages(lP, lDocs[i], lPages, MAXIDS);
	return lN;
}

/* ---- NODocument ---- */
static uint32_t doc_pages(NOHandler *pH, uint32_t *pOut)
{
	return part_of(pH) ? pkg_pages(pH->mPackage, pH->mID, pOut, MAXIDS) : 0;
}

EXPORT uint32_t NODocument_getNumberOfPages(NOHandler *pH)
{
	static uint32_t lPages[MAXIDS];
	return doc_pages(pH, lPages);
}

EXPORT NOHandler NODocument_getPage(NOHandler *pH, uint32_t pIndex)
{
	static uint32_t lPages[MAXIDS];
	uint32_t lN = doc_pages(pH, lPages);
	if (pIndex < lN)
		return handle(pH->mPackage, lPages[pIndex]);
	if (!pH->mError)
		pH->mError = E_ARG;
	return handle_err(E_ARG);
}

EXPORT uint32_t NODocument_getPageNumberOf(NOHandler *pH, NOHandler pPage)
{
	static uint32_t lPages[MAXIDS];
	uint32_t lN = doc_pages(pH, lPages), lAt = pPage.mPackage == pH->mPackage ? index_of(lPages, lN, pPage.mID) : UINT32_MAX;
	if (lAt == UINT32_MAX && !pH->mError)
		pH->mError = E_ARG;
	return lAt == UINT32_MAX ? 0 : lAt;
}

EXPORT NOHandler NODocument_insertPage(NOHandler *pH, NOHandler pPage, uint32_t pPos)
{
	Part *lDoc = part_of(pH);
	Package *lSrc = pkg_of(&pPage);
	if (!lDoc || !lSrc || !pkg_part(lSrc, pPage.mID) || pkg_part(lSrc, pPage.mID)->type != PT_FixedPage) {
		pH->mError = E_ARG;
		return handle_err(E_ARG);
	}
	return handle(pH->mPackage, copy_page(pH->mPackage, pH->mID, lSrc, pPage.mID, pPos));
}

#define EMPTY_PAGE "<FixedPage xmlns=\"" NS_XPS "\" Width=\"816\" Height=\"1056\" xml:lang=\"und\"/>"

EXPORT NOHandler NODocument_createPage(NOHandler *pH)
{
	if (!pkg_xml(part_of(pH) ? pH->mPackage : NULL, pH->mID))
		return handle_err(E_ARG);
	return handle(pH->mPackage, add_page(pH->mPackage, pH->mID, (unsigned char *)strdup(EMPTY_PAGE), strlen(EMPTY_PAGE), UINT32_MAX));
}

EXPORT uint32_t NODocument_getDocumentNumber(NOHandler *pH)
{
	uint32_t lDocs[1024];
	uint32_t lAt = part_of(pH) ? index_of(lDocs, pkg_docs(pH->mPackage, lDocs, 1024), pH->mID) : UINT32_MAX;
	if (lAt == UINT32_MAX && !pH->mError)
		pH->mError = E_ARG;
	return lAt == UINT32_MAX ? 0 : lAt;
}

EXPORT NOHandler NODocument_getPackage(NOHandler *pH)
{
	Package *lP = pkg_of(pH);
	return lP ? handle(lP, 0) : handle_err(E_ARG);
}

static uint32_t part_resources(NOHandler *pH, NOVectorHandler pV, uint32_t pType, int pIsDoc)
{
	static uint32_t lIds[MAXIDS];
	if (!part_of(pH))
		return 0;
	if (pV.mPackage != pH->mPackage) {
		pH->mError = E_ARG;
		return 0;
	}
	return vec_fill(pV, lIds, resources(pH->mPackage, pIsDoc ? pH->mID : 0, pH->mID, pType, lIds));
}

EXPORT uint32_t NODocument_getFonts(NOHandler *pH, NOVectorHandler pV) { return part_resources(pH, pV, PT_Font, 1); }
EXPORT uint32_t NODocument_getImages(NOHandler *pH, NOVectorHandler pV) { return part_resources(pH, pV, PT_Image, 1); }

/* ---- NOPage ---- */
EXPORT NOHandler NOPage_new(NOHandler *pH, uint16_t pPageID)
{
	Package *lP = pkg_of(pH);
	Part *lPart = pkg_part(lP, pPageID);
	if (!lPart || lPart->type != PT_FixedPage) {
		pH->mError = E_ARG;
		return handle_err(E_ARG);
	}
	return handle(lP, pPageID);
}

EXPORT uint32_t NOPage_getFonts(NOHandler *pH, NOVectorHandler pV) { return part_resources(pH, pV, PT_Font, 0); }
EXPORT uint32_t NOPage_getImages(NOHandler *pH, NOVectorHandler pV) { return part_resources(pH, pV, PT_Image, 0); }

static NOHandler page_ref(NOHandler *pH, const char *pURI, uint32_t pType)
{
	Part *lPage = part_of(pH);
	if (!lPage)
		return handle_err(E_ARG);
	char *lAbs = uri_resolve(lPage->name, pURI ? pURI : "");
	uint32_t lID = pkg_find(pH->mPackage, lAbs);
	free(lAbs);
	if (!lID || pkg_part(pH->mPackage, lID)->type != pType) {
		pH->mError = E_ARG;
		return handle_err(E_ARG);
	}
	return handle(pH->mPackage, lID);
}

EXPORT NOHandler NOPage_getFont(NOHandler *pH, const char *pURI) { return page_ref(pH, pURI, PT_Font); }
EXPORT NOHandler NOPage_getImage(NOHandler *pH, const char *pURI) { return page_ref(pH, pURI, PT_Image); }

EXPORT NOHandler NOPage_getDocument(NOHandler *pH)
{
	uint32_t lDoc = part_of(pH) ? pkg_doc_of_page(pH->mPackage, pH->mID) : 0;
	if (!lDoc && !pH->mError)
		pH->mError = E_NOTHING;
	return lDoc ? handle(pH->mPackage, lDoc) : handle_err(E_NOTHING);
}

EXPORT uint32_t NOPage_getPageNumber(NOHandler *pH)
{
	NOHandler lDoc = NOPage_getDocument(pH);
	return pH->mError ? 0 : NODocument_getPageNumberOf(&lDoc, *pH);
}

EXPORT void NOPage_getPageSize(NOHandler *pH, double *pWidth, double *pHeight)
{
	XDoc *lX = xdoc_of(pH);
	xmlNodePtr lRoot = lX ? xmlDocGetRootElement(lX->doc) : NULL;
	*pWidth = x_num(lRoot, "Width", 0);
	*pHeight = x_num(lRoot, "Height", 0);
}

EXPORT NOXHandler NOPage_getFixedPage(NOHandler *pH)
{
	XDoc *lX = xdoc_of(pH);
	return lX ? xh_make(lX, xmlDocGetRootElement(lX->doc)) : xh_err(pH->mError);
}

/* Makes the page's FixedPage element when the part has none; returns it. */
EXPORT NOXHandler NOPage_createFixedPage(NOHandler *pH)
{
	Part *lPart = part_of(pH);
	if (lPart && !pkg_xml(pH->mPackage, pH->mID))
		pkg_set_bytes(pH->mPackage, pH->mID, (unsigned char *)strdup(EMPTY_PAGE), strlen(EMPTY_PAGE));
	return NOPage_getFixedPage(pH);
}

/* ---- NOCoreProperties ---- */
static const char *mCoreNames[] = { "cp:category", "cp:contentStatus", "cp:contentType", "dcterms:created",
	"dc:creator", "dc:description", "dc:identifier", "cp:keywords", "dc:language", "cp:lastModifiedBy",
	"cp:lastPrinted", "dcterms:modified", "cp:revision", "dc:subject", "dc:title", "cp:version" };
static const char *mCoreNs[] = { NS_CP, "http://purl.org/dc/elements/1.1/", "http://purl.org/dc/terms/" };

static xmlNodePtr core_node(NOHandler *pH, uint32_t pType, int pCreate)
{
	XDoc *lX = xdoc_of(pH);
	if (!lX)
		return NULL;
	if (pType >= sizeof mCoreNames / sizeof *mCoreNames) {
		pH->mError = E_ARG;
		return NULL;
	}
	const char *lName = strchr(mCoreNames[pType], ':') + 1;
	const char *lNs = mCoreNs[mCoreNames[pType][1] == 'p' ? 0 : mCoreNames[pType][2] == ':' ? 1 : 2];
	xmlNodePtr lRoot = xmlDocGetRootElement(lX->doc);
	for (xmlNodePtr c = lRoot->children; c; c = c->next)
		if (c->type == XML_ELEMENT_NODE && !strcmp((const char *)c->name, lName) && c->ns && !strcmp((const char *)c->ns->href, lNs))
			return c;
	if (!pCreate)
		return NULL;
	xmlNsPtr lNsp = xmlSearchNsByHref(lX->doc, lRoot, BAD_CAST lNs);
	if (!lNsp) {
		char lPrefix[16];
		snprintf(lPrefix, sizeof lPrefix, "%.*s", (int)(strchr(mCoreNames[pType], ':') - mCoreNames[pType]), mCoreNames[pType]);
		lNsp = xmlNewNs(lRoot, BAD_CAST lNs, BAD_CAST lPrefix);
	}
	xmlNodePtr lN = xmlNewChild(lRoot, lNsp, BAD_CAST lName, NULL);
	if (lNs == mCoreNs[2]) {   /* OPC: dcterms:created and dcterms:modified are typed W3CDTF */
		xmlNsPtr lXsi = xmlSearchNsByHref(lX->doc, lRoot, BAD_CAST NS_XSI);
		char lType[32];
		snprintf(lType, sizeof lType, "%s%sW3CDTF", lNsp->prefix ? (const char *)lNsp->prefix : "", lNsp->prefix ? ":" : "");
		xmlNewNsProp(lN, lXsi ? lXsi : xmlNewNs(lRoot, BAD_CAST NS_XSI, BAD_CAST "xsi"), BAD_CAST "type", BAD_CAST lType);
	}
	node_id(lX, lN);
	return lN;
}

EXPORT void NOCoreProperties_getProperty(NOHandler *pH, uint32_t pType, NOVoidHandler *pOut)
{
	xmlNodePtr lN = core_node(pH, pType, 0);
	xmlChar *lText = lN ? xmlNodeGetContent(lN) : NULL;
	if (!pH->mError && !str_put(*pOut, lText ? (const char *)lText : ""))
		pH->mError = E_ARG;
	xmlFree(lText);
}

EXPORT void NOCoreProperties_setProperty(NOHandler *pH, uint32_t pType, const char *pValue)
{
	xmlNodePtr lN = core_node(pH, pType, 1);
	if (!lN)
		return;
	xmlChar *lEsc = xmlEncodeSpecialChars(lN->doc, BAD_CAST (pValue ? pValue : ""));
	xmlNodeSetContent(lN, lEsc);
	xmlFree(lEsc);
	x_dirty(lN->doc->_private);
}

/* ---- NOXMLPartBased ---- */
EXPORT uint32_t NOXMLPartBased_getContentStreamLength(NOHandler *pH)
{
	size_t lLen = 0;
	free(xdoc_of(pH) ? pkg_bytes(pH->mPackage, pH->mID, &lLen) : NULL);
	return (uint32_t)lLen;
}

EXPORT void NOXMLPartBased_getContentStream(NOHandler *pH, const char *pBuf, uint32_t pSize)
{
	size_t lLen;
	unsigned char *lData = xdoc_of(pH) ? pkg_bytes(pH->mPackage, pH->mID, &lLen) : NULL;
	if (lData && pBuf)
		memcpy((char *)pBuf, lData, lLen < pSize ? lLen : pSize);
	free(lData);
}

EXPORT void NOXMLPartBased_replaceContentStream(NOHandler *pH, const char *pBuf, uint32_t pLen)
{
	XDoc *lX = xdoc_of(pH);
	xmlDocPtr lDoc = lX && pBuf ? xml_parse((const unsigned char *)pBuf, pLen) : NULL;
	if (!lX)
		return;
	if (!lDoc || !xmlDocGetRootElement(lDoc)) {
		xmlFreeDoc(lDoc);
		pH->mError = E_FORMAT;
		return;
	}
	xmlFreeDoc(lX->doc);
	xdoc_set(lX, lDoc);
	x_dirty(lX);
}
