/* Stand-in for the native XPS engine (libDravoTia.so): NOContentStreamNavigator_*, a cursor over
 * the live DOM of any XML part. The cursor is a node id: an element's, or an attribute's after
 * toAttributeValue (attributes get their ids here, from the same per-part counter). */
#define _GNU_SOURCE
#include "engine.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <libxml/parser.h>

typedef NOContentStreamNavigatorHandler Nav;
#define ID(n) ((uint32_t)(uintptr_t)(n)->_private)
#define IS_ELEM(n) ((n)->type == XML_ELEMENT_NODE)
#define IS_ATTR(n) ((n)->type == XML_ATTRIBUTE_NODE)

static xmlNodePtr attr_by_id(xmlNodePtr pN, uint32_t pID)
{
	for (; pN; pN = pN->next) {
		if (!IS_ELEM(pN))
			continue;
		for (xmlAttrPtr lA = pN->properties; lA; lA = lA->next)
			if (ID(lA) == pID)
				return (xmlNodePtr)lA;
		xmlNodePtr lHit = attr_by_id(pN->children, pID);
		if (lHit)
			return lHit;
	}
	return NULL;
}

/* The node under the cursor (NULL and mError E_ARG when the handler or cursor is not valid). */
static xmlNodePtr nav_at(Nav *pH, XDoc **pX)
{
	if (!pH)
		return NULL;
	pH->mError = 0;
	XDoc *lX = live_is(pH->mPackage, K_PACKAGE) ? pkg_xml(pH->mPackage, pH->mID) : NULL;
	xmlNodePtr lN = node_by_id(lX, pH->mCursor);
	if (lX && pH->mCursor && !lN)
		lN = attr_by_id(lX->doc->children, pH->mCursor);
	if (!lN || !(IS_ELEM(lN) || IS_ATTR(lN))) {
		pH->mError = E_ARG;
		return NULL;
	}
	if (pX)
		*pX = lX;
	return lN;
}

static uint32_t nav_move(Nav *pH, XDoc *pX, xmlNodePtr pN)
{
	if (!pN)
		return 0;
	if (IS_ATTR(pN) && !pN->_private)
		pN->_private = (void *)++pX->next;
	pH->mCursor = IS_ATTR(pN) ? ID(pN) : node_id(pX, pN);
	return 1;
}

static xmlNodePtr elem_from(xmlNodePtr pN)
{
	while (pN && !IS_ELEM(pN))
		pN = pN->next;
	return pN;
}

static xmlNodePtr kid(xmlNodePtr pN, uint32_t pIndex)
{
	for (pN = elem_from(pN->children); pN && pIndex; pIndex--)
		pN = elem_from(pN->next);
	return pN;
}

/* "prefix:name" of an element or attribute (malloc'd). */
static char *qname(xmlNodePtr pN)
{
	const char *lPre = pN->ns && pN->ns->prefix ? (const char *)pN->ns->prefix : NULL;
	char *lS = malloc(strlen((const char *)pN->name) + (lPre ? strlen(lPre) + 2 : 1));
	sprintf(lS, "%s%s%s", lPre ? lPre : "", lPre ? ":" : "", pN->name);
	return lS;
}

static const char *local(const char *pS)
{
	const char *lC = strchr(pS, ':');
	return lC ? lC + 1 : pS;
}

/* The namespace in scope for a qualified name's prefix (the default one without a prefix);
 * 0 when the name has a prefix that is not declared. */
static int ns_for(xmlNodePtr pN, const char *pQName, xmlNsPtr *pNs)
{
	char *lPre = local(pQName) != pQName ? strndup(pQName, local(pQName) - pQName - 1) : NULL;
	*pNs = xmlSearchNs(pN->doc, pN, (const xmlChar *)lPre);
	free(lPre);
	return *pNs || local(pQName) == pQName;
}

static xmlAttrPtr attr_find(xmlNodePtr pN, const char *pKey)
{
	for (xmlAttrPtr lA = pKey ? pN->properties : NULL; lA; lA = lA->next) {
		char *lQ = qname((xmlNodePtr)lA);
		int lEq = !strcmp(lQ, pKey);
		free(lQ);
		if (lEq)
			return lA;
	}
	return NULL;
}

/* The cursor's element, for calls that need one: else mError E_ARG and return ret. */
#define ELEM_OR(h, x, n, ret) \
	XDoc *x = NULL; xmlNodePtr n = nav_at(h, &x); \
	if (!n || !IS_ELEM(n)) { if (h) h->mError = E_ARG; return ret; }

EXPORT Nav NOContentStreamNavigator_new(NOHandler *pPart)
{
	XDoc *lX = xdoc_of(pPart);
	if (!lX)
		return (Nav){ .mError = pPart && pPart->mError ? pPart->mError : E_FORMAT };
	return (Nav){ lX->pkg, lX->part, node_id(lX, xmlDocGetRootElement(lX->doc)), 0 };
}

EXPORT uint32_t NOContentStreamNavigator_getNumberOfChilds(Nav *pH)
{
	ELEM_OR(pH, lX, lN, 0);
	return x_count(lN, NULL);
}

EXPORT uint32_t NOContentStreamNavigator_toChild(Nav *pH, uint32_t pIndex)
{
	ELEM_OR(pH, lX, lN, 0);
	return nav_move(pH, lX, kid(lN, pIndex));
}

EXPORT uint32_t NOContentStreamNavigator_toChildWithName(Nav *pH, NOVoidHandler *pName, uint32_t pCaseSensitive, uint32_t pIgnorePrefix)
{
	ELEM_OR(pH, lX, lN, 0);
	const char *lWant = str_get(*pName);
	if (!lWant)
		return pH->mError = E_ARG, 0;
	if (pIgnorePrefix)
		lWant = local(lWant);
	for (xmlNodePtr lC = elem_from(lN->children); lC; lC = elem_from(lC->next)) {
		char *lQ = qname(lC);
		const char *lHave = pIgnorePrefix ? local(lQ) : lQ;
		int lEq = pCaseSensitive ? !strcmp(lHave, lWant) : !strcasecmp(lHave, lWant);
		free(lQ);
		if (lEq)
			return nav_move(pH, lX, lC);
	}
	return 0;
}

/* The next element; from an attribute, the next attribute. */
EXPORT uint32_t NOContentStreamNavigator_toSibling(Nav *pH)
{
	XDoc *lX;
	xmlNodePtr lN = nav_at(pH, &lX);
	return lN ? nav_move(pH, lX, IS_ATTR(lN) ? lN->next : elem_from(lN->next)) : 0;
}

EXPORT uint32_t NOContentStreamNavigator_toParent(Nav *pH)
{
	XDoc *lX;
	xmlNodePtr lN = nav_at(pH, &lX);
	return lN && lN->parent && IS_ELEM(lN->parent) ? nav_move(pH, lX, lN->parent) : 0;
}

EXPORT uint32_t NOContentStreamNavigator_toID(Nav *pH, uint32_t pID)
{
	XDoc *lX;
	if (!nav_at(pH, &lX))
		return 0;
	xmlNodePtr lN = node_by_id(lX, pID);
	if (!lN || !IS_ELEM(lN))
		return pH->mError = E_ARG, 0;
	return nav_move(pH, lX, lN);
}

EXPORT void NOContentStreamNavigator_getName(Nav *pH, NOVoidHandler *pOut)
{
	xmlNodePtr lN = nav_at(pH, NULL);
	char *lQ = lN ? qname(lN) : NULL;
	str_put(*pOut, lQ ? lQ : "");
	free(lQ);
}

EXPORT uint32_t NOContentStreamNavigator_hasAttributeValue(Nav *pH, NOVoidHandler *pKey)
{
	ELEM_OR(pH, lX, lN, 0);
	return attr_find(lN, str_get(*pKey)) != NULL;
}

EXPORT void NOContentStreamNavigator_getAttributeValue(Nav *pH, NOVoidHandler *pKey, NOVoidHandler *pOut)
{
	ELEM_OR(pH, lX, lN, );
	xmlAttrPtr lA = attr_find(lN, str_get(*pKey));
	xmlChar *lV = lA ? xmlNodeGetContent((xmlNodePtr)lA) : NULL;
	str_put(*pOut, lV ? (const char *)lV : "");
	xmlFree(lV);
}

/* set: only an attribute that is there (0 otherwise); add: only one that is not. */
static uint32_t attr_put(Nav *pH, NOVoidHandler *pKey, NOVoidHandler *pValue, int pAdd)
{
	ELEM_OR(pH, lX, lN, 0);
	const char *lK = str_get(*pKey), *lV = str_get(*pValue);
	xmlNsPtr lNs = NULL;
	if (!lK || !lV || !*lK || (pAdd && !ns_for(lN, lK, &lNs)))
		return pH->mError = E_ARG, 0;
	xmlAttrPtr lA = attr_find(lN, lK);
	if (!lA == !pAdd)
		return 0;
	if (lA)
		xmlSetNsProp(lN, lA->ns, lA->name, (const xmlChar *)lV);
	else
		xmlNewNsProp(lN, local(lK) != lK ? lNs : NULL, (const xmlChar *)local(lK), (const xmlChar *)lV);
	x_dirty(lX);
	return 1;
}

EXPORT uint32_t NOContentStreamNavigator_setAttributeValue(Nav *pH, NOVoidHandler *pKey, NOVoidHandler *pValue)
{
	return attr_put(pH, pKey, pValue, 0);
}

EXPORT uint32_t NOContentStreamNavigator_addAttribute(Nav *pH, NOVoidHandler *pKey, NOVoidHandler *pValue)
{
	return attr_put(pH, pKey, pValue, 1);
}

EXPORT uint32_t NOContentStreamNavigator_toAttributeValue(Nav *pH, NOVoidHandler *pKey)
{
	ELEM_OR(pH, lX, lN, 0);
	return nav_move(pH, lX, (xmlNodePtr)attr_find(lN, str_get(*pKey)));
}

/* Character data: an attribute's value, or an element's own text and CDATA children. */
static char *chardata(xmlNodePtr pN)
{
	if (IS_ATTR(pN))
		return (char *)xmlNodeGetContent(pN);
	xmlChar *lS = xmlStrdup((const xmlChar *)"");
	for (xmlNodePtr lC = pN->children; lC; lC = lC->next)
		if (lC->type == XML_TEXT_NODE || lC->type == XML_CDATA_SECTION_NODE)
			lS = xmlStrcat(lS, lC->content);
	return (char *)lS;
}

EXPORT uint32_t NOContentStreamNavigator_hasCharacterData(Nav *pH)
{
	xmlNodePtr lN = nav_at(pH, NULL);
	char *lS = lN ? chardata(lN) : NULL;
	uint32_t lHas = lS && lS[strspn(lS, " \t\r\n")];
	xmlFree(lS);
	return lHas;
}

EXPORT void NOContentStreamNavigator_getCharacterData(Nav *pH, NOVoidHandler *pOut)
{
	xmlNodePtr lN = nav_at(pH, NULL);
	char *lS = lN ? chardata(lN) : NULL;
	str_put(*pOut, lS ? lS : "");
	xmlFree(lS);
}

/* Node ids are per part: nodes brought in get new ones, elements at once as on parsing. */
static void ids_give(XDoc *pX, xmlNodePtr pN)
{
	for (; pN; pN = pN->next) {
		pN->_private = NULL;
		if (IS_ELEM(pN)) {
			for (xmlAttrPtr lA = pN->properties; lA; lA = lA->next)
				lA->_private = NULL;
			node_id(pX, pN);
			ids_give(pX, pN->children);
		}
	}
}

/* A new element before the pIndex-th element child (appended past the last), in the namespace
 * its prefix (or the default one) has there; pTo moves the cursor onto it. */
EXPORT uint32_t NOContentStreamNavigator_insertChild(Nav *pH, NOVoidHandler *pName, uint32_t pIndex, uint32_t pTo)
{
	ELEM_OR(pH, lX, lN, 0);
	const char *lQ = str_get(*pName);
	xmlNsPtr lNs;
	if (!lQ || !*lQ || !ns_for(lN, lQ, &lNs))
		return pH->mError = E_ARG, 0;
	xmlNodePtr lC = xmlNewDocNode(lN->doc, lNs, (const xmlChar *)local(lQ), NULL), lAt = kid(lN, pIndex);
	if (lAt)
		xmlAddPrevSibling(lAt, lC);
	else
		xmlAddChild(lN, lC);
	ids_give(lX, lC);
	x_dirty(lX);
	if (pTo)
		nav_move(pH, lX, lC);
	return 1;
}

/* Markup parsed in the cursor element's context (its namespaces), appended as children. */
EXPORT uint32_t NOContentStreamNavigator_insertAsChild(Nav *pH, NOVoidHandler *pMarkup)
{
	ELEM_OR(pH, lX, lN, 0);
	const char *lS = str_get(*pMarkup);
	xmlNodePtr lList = NULL;
	if (!lS || xmlParseInNodeContext(lN, lS, strlen(lS), XML_PARSE_NONET | XML_PARSE_NOERROR | XML_PARSE_NOWARNING, &lList) != XML_ERR_OK) {
		xmlFreeNodeList(lList);
		return pH->mError = E_FORMAT, 0;
	}
	if (!lList)
		return 0;
	ids_give(lX, lList);
	for (xmlNodePtr lC = lList, lNext; lC; lC = lNext) {
		lNext = lC->next;
		xmlUnlinkNode(lC);
		xmlAddChild(lN, lC);
	}
	x_dirty(lX);
	return 1;
}

/* A copy of the other navigator's element (of any part or package) appended as a child. */
EXPORT uint32_t NOContentStreamNavigator_insertAsChildWithNavigator(Nav *pH, Nav *pFrom)
{
	xmlNodePtr lSrc = nav_at(pFrom, NULL), lC = NULL;
	ELEM_OR(pH, lX, lN, 0);
	if (!lSrc || !IS_ELEM(lSrc) || xmlDOMWrapCloneNode(NULL, lSrc->doc, lSrc, &lC, lN->doc, lN, 1, 0) || !lC)
		return pH->mError = E_ARG, 0;
	lC->next = lC->prev = NULL;
	ids_give(lX, lC);
	xmlAddChild(lN, lC);
	xmlDOMWrapReconcileNamespaces(NULL, lC, 0);
	x_dirty(lX);
	return 1;
}

/* Where the node lies in the part's bytes as the core serialises them (pkg_bytes, the bytes of
 * NOXMLPartBased_getContentStream), found through markers that shift nothing before the point
 * they mark: an element gets a marker attribute (its start is the last '<' before it) and a
 * marker comment after it (its end is the last non-blank byte before that, less the marker
 * attribute); an attribute's value is wrapped in two markers. */
#define MARK "n4vMk7q"
EXPORT void NOContentStreamNavigator_getNodeInfo(Nav *pH, uint32_t *pPos, uint32_t *pLen)
{
	static const char lAttrMark[] = " " MARK "=\"" MARK "\"", lEndMark[] = "<!--" MARK "C";
	XDoc *lX;
	xmlNodePtr lN = nav_at(pH, &lX), lExtra = NULL, lKeep = NULL, lKeepLast = NULL;
	xmlAttrPtr lMark = NULL;
	*pPos = *pLen = 0;
	if (!lN)
		return;
	int lAttr = IS_ATTR(lN);
	if (lAttr) {
		xmlChar *lV = xmlNodeGetContent(lN), *lW = xmlStrdup((const xmlChar *)MARK "A");
		lW = xmlStrcat(xmlStrcat(lW, lV), (const xmlChar *)MARK "B");
		lKeep = lN->children, lKeepLast = lN->last;
		lN->children = lN->last = lExtra = xmlNewDocText(lN->doc, lW);
		lExtra->parent = lN;
		xmlFree(lV);
		xmlFree(lW);
	} else {
		lMark = xmlNewProp(lN, (const xmlChar *)MARK, (const xmlChar *)MARK);
		lExtra = xmlNewDocComment(lN->doc, (const xmlChar *)MARK "C");
		xmlAddNextSibling(lN, lExtra);
	}
	size_t lSize = 0;
	char *lB = (char *)pkg_bytes(lX->pkg, lX->part, &lSize);
	if (lAttr)
		lN->children = lKeep, lN->last = lKeepLast;
	else {
		xmlRemoveProp(lMark);
		xmlUnlinkNode(lExtra);
	}
	xmlFreeNode(lExtra);
	char *lS = lB ? memmem(lB, lSize, lAttr ? MARK "A" : lAttrMark, lAttr ? 8 : sizeof lAttrMark - 1) : NULL;
	char *lE = lB ? memmem(lB, lSize, lAttr ? MARK "B" : lEndMark, lAttr ? 8 : sizeof lEndMark - 1) : NULL;
	if (!lS || !lE || lE < lS)
		pH->mError = E_FORMAT;
	else if (lAttr)
		*pPos = lS - lB, *pLen = lE - lS - 8;
	else {
		while (lE > lS && strchr(" \t\r\n", lE[-1]))
			lE--;
		while (lS > lB && *lS != '<')
			lS--;
		*pPos = lS - lB, *pLen = lE - lS - (sizeof lAttrMark - 1);
	}
	free(lB);
}
