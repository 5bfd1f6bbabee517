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
#include <libxml/xmlsave.h>

typedef NOContentStreamNavigatorHandler Nav;
#define ID(n) ((uint32_t)(uintptr_t)(n)->_private)
#define IS_ELEM(n) ((n)->type == XML_ELEMENT_NODE)
#define IS_ATTR(n) ((n)->type == XML_ATTRIBUTE_NODE)

static xmlNodePtr attr_by_id(xmlNodePtr n, uint32_t id)
{
	for (; n; n = n->next) {
		if (!IS_ELEM(n))
			continue;
		for (xmlAttrPtr a = n->properties; a; a = a->next)
			if (ID(a) == id)
				return (xmlNodePtr)a;
		xmlNodePtr r = attr_by_id(n->children, id);
		if (r)
			return r;
	}
	return NULL;
}

/* The node under the cursor (NULL and mError 1 when the handler or cursor is not valid). */
static xmlNodePtr nav_at(Nav *h, XDoc **px)
{
	if (!h)
		return NULL;
	h->mError = 0;
	XDoc *x = live_is(h->mPackage, K_PACKAGE) ? pkg_xml(h->mPackage, h->mID) : NULL;
	xmlNodePtr n = x && h->mCursor ? node_by_id(x, h->mCursor) : NULL;
	if (x && h->mCursor && !n)
		n = attr_by_id(xmlDocGetRootElement(x->doc), h->mCursor);
	if (!n || !(IS_ELEM(n) || IS_ATTR(n))) {
		h->mError = E_ARG;
		return NULL;
	}
	if (px)
		*px = x;
	return n;
}

static uint32_t nav_move(Nav *h, XDoc *x, xmlNodePtr n)
{
	if (!n)
		return 0;
	if (IS_ATTR(n)) {
		if (!n->_private)
			n->_private = (void *)++x->next;
		h->mCursor = ID(n);
	} else
		h->mCursor = node_id(x, n);
	return 1;
}

static xmlNodePtr elem_from(xmlNodePtr n)
{
	while (n && !IS_ELEM(n))
		n = n->next;
	return n;
}

static xmlNodePtr kid(xmlNodePtr n, uint32_t i)
{
	for (n = elem_from(n->children); n && i; i--)
		n = elem_from(n->next);
	return n;
}

/* "prefix:name" of an element or attribute (malloc'd). */
static char *qname(xmlNodePtr n)
{
	const char *pre = n->ns && n->ns->prefix ? (const char *)n->ns->prefix : NULL;
	char *s = malloc(strlen((const char *)n->name) + (pre ? strlen(pre) + 2 : 1));
	sprintf(s, "%s%s%s", pre ? pre : "", pre ? ":" : "", n->name);
	return s;
}

static const char *local(const char *s)
{
	const char *c = strchr(s, ':');
	return c ? c + 1 : s;
}

static xmlAttrPtr attr_find(xmlNodePtr n, const char *key)
{
	if (!n || !IS_ELEM(n) || !key)
		return NULL;
	for (xmlAttrPtr a = n->properties; a; a = a->next) {
		char *q = qname((xmlNodePtr)a);
		int eq = !strcmp(q, key);
		free(q);
		if (eq)
			return a;
	}
	return NULL;
}

/* An element for the cursor's (and a key's) calls; sets mError 1 if there is none. */
#define ELEM_OR(h, x, n, ret) \
	XDoc *x = NULL; xmlNodePtr n = nav_at(h, &x); \
	if (!n || !IS_ELEM(n)) { if (h) h->mError = E_ARG; return ret; }

EXPORT Nav NOContentStreamNavigator_new(NOHandler *p)
{
	Nav r = {0};
	XDoc *x = xdoc_of(p);
	xmlNodePtr root = x ? xmlDocGetRootElement(x->doc) : NULL;
	if (!root) {
		r.mError = p && p->mError ? p->mError : E_FORMAT;
		return r;
	}
	r.mPackage = x->pkg;
	r.mID = x->part;
	r.mCursor = node_id(x, root);
	return r;
}

EXPORT uint32_t NOContentStreamNavigator_getNumberOfChilds(Nav *h)
{
	ELEM_OR(h, x, n, 0);
	return x_count(n, NULL);
}

EXPORT uint32_t NOContentStreamNavigator_toChild(Nav *h, uint32_t i)
{
	ELEM_OR(h, x, n, 0);
	return nav_move(h, x, kid(n, i));
}

EXPORT uint32_t NOContentStreamNavigator_toChildWithName(Nav *h, NOVoidHandler *name, uint32_t cs, uint32_t noprefix)
{
	ELEM_OR(h, x, n, 0);
	const char *want = str_get(*name);
	if (!want)
		return h->mError = E_ARG, 0;
	if (noprefix)
		want = local(want);
	for (xmlNodePtr c = elem_from(n->children); c; c = elem_from(c->next)) {
		char *q = qname(c);
		const char *have = noprefix ? local(q) : q;
		int eq = cs ? !strcmp(have, want) : !strcasecmp(have, want);
		free(q);
		if (eq)
			return nav_move(h, x, c);
	}
	return 0;
}

EXPORT uint32_t NOContentStreamNavigator_toSibling(Nav *h)
{
	XDoc *x;
	xmlNodePtr n = nav_at(h, &x);
	return n ? nav_move(h, x, IS_ATTR(n) ? n->next : elem_from(n->next)) : 0;
}

EXPORT uint32_t NOContentStreamNavigator_toParent(Nav *h)
{
	XDoc *x;
	xmlNodePtr n = nav_at(h, &x);
	return n && n->parent && IS_ELEM(n->parent) ? nav_move(h, x, n->parent) : 0;
}

EXPORT uint32_t NOContentStreamNavigator_toID(Nav *h, uint32_t id)
{
	XDoc *x;
	if (!nav_at(h, &x))
		return 0;
	xmlNodePtr n = id ? node_by_id(x, id) : NULL;
	return n && IS_ELEM(n) ? nav_move(h, x, n) : (h->mError = E_ARG, 0);
}

EXPORT void NOContentStreamNavigator_getName(Nav *h, NOVoidHandler *out)
{
	xmlNodePtr n = nav_at(h, NULL);
	char *q = n ? qname(n) : NULL;
	str_put(*out, q ? q : "");
	free(q);
}

EXPORT uint32_t NOContentStreamNavigator_hasAttributeValue(Nav *h, NOVoidHandler *key)
{
	ELEM_OR(h, x, n, 0);
	return attr_find(n, str_get(*key)) != NULL;
}

EXPORT void NOContentStreamNavigator_getAttributeValue(Nav *h, NOVoidHandler *key, NOVoidHandler *out)
{
	ELEM_OR(h, x, n, );
	xmlAttrPtr a = attr_find(n, str_get(*key));
	xmlChar *v = a ? xmlNodeGetContent((xmlNodePtr)a) : NULL;
	str_put(*out, v ? (const char *)v : "");
	xmlFree(v);
}

/* set: only an attribute that is there (0 otherwise); add: only one that is not. */
static uint32_t attr_put(Nav *h, NOVoidHandler *key, NOVoidHandler *val, int add)
{
	ELEM_OR(h, x, n, 0);
	const char *k = str_get(*key), *v = str_get(*val);
	if (!k || !v || !*k)
		return h->mError = E_ARG, 0;
	xmlAttrPtr a = attr_find(n, k);
	if (!a == !add)
		return 0;
	if (a)
		xmlSetNsProp(n, a->ns, a->name, (const xmlChar *)v);
	else {
		xmlNsPtr ns = NULL;
		if (local(k) != k) {
			char *pre = strndup(k, local(k) - k - 1);
			ns = xmlSearchNs(n->doc, n, (const xmlChar *)pre);
			free(pre);
			if (!ns)
				return h->mError = E_ARG, 0;
		}
		xmlNewNsProp(n, ns, (const xmlChar *)local(k), (const xmlChar *)v);
	}
	x_dirty(x);
	return 1;
}

EXPORT uint32_t NOContentStreamNavigator_setAttributeValue(Nav *h, NOVoidHandler *k, NOVoidHandler *v)
{
	return attr_put(h, k, v, 0);
}

EXPORT uint32_t NOContentStreamNavigator_addAttribute(Nav *h, NOVoidHandler *k, NOVoidHandler *v)
{
	return attr_put(h, k, v, 1);
}

EXPORT uint32_t NOContentStreamNavigator_toAttributeValue(Nav *h, NOVoidHandler *key)
{
	ELEM_OR(h, x, n, 0);
	return nav_move(h, x, (xmlNodePtr)attr_find(n, str_get(*key)));
}

/* Character data: an attribute's value, or an element's own text and CDATA children. */
static char *chardata(xmlNodePtr n)
{
	if (IS_ATTR(n))
		return (char *)xmlNodeGetContent(n);
	xmlChar *s = xmlStrdup((const xmlChar *)"");
	for (xmlNodePtr c = n->children; c; c = c->next)
		if (c->type == XML_TEXT_NODE || c->type == XML_CDATA_SECTION_NODE)
			s = xmlStrcat(s, c->content);
	return (char *)s;
}

EXPORT uint32_t NOContentStreamNavigator_hasCharacterData(Nav *h)
{
	xmlNodePtr n = nav_at(h, NULL);
	char *s = n ? chardata(n) : NULL;
	uint32_t r = s && s[strspn(s, " \t\r\n")];
	xmlFree(s);
	return r;
}

EXPORT void NOContentStreamNavigator_getCharacterData(Nav *h, NOVoidHandler *out)
{
	xmlNodePtr n = nav_at(h, NULL);
	char *s = n ? chardata(n) : NULL;
	str_put(*out, s ? s : "");
	xmlFree(s);
}

/* Node ids are per part: a node brought in from elsewhere starts without any. */
static void clear_ids(xmlNodePtr n)
{
	for (; n; n = n->next) {
		n->_private = NULL;
		if (IS_ELEM(n)) {
			for (xmlAttrPtr a = n->properties; a; a = a->next)
				a->_private = NULL;
			clear_ids(n->children);
		}
	}
}

EXPORT uint32_t NOContentStreamNavigator_insertChild(Nav *h, NOVoidHandler *name, uint32_t pos, uint32_t to)
{
	ELEM_OR(h, x, n, 0);
	const char *q = str_get(*name);
	if (!q || !*q)
		return h->mError = E_ARG, 0;
	char *pre = local(q) != q ? strndup(q, local(q) - q - 1) : NULL;
	xmlNsPtr ns = xmlSearchNs(n->doc, n, (const xmlChar *)pre);
	free(pre);
	if (local(q) != q && !ns)
		return h->mError = E_ARG, 0;
	xmlNodePtr c = xmlNewDocNode(n->doc, ns, (const xmlChar *)local(q), NULL), at = kid(n, pos);
	if (at)
		xmlAddPrevSibling(at, c);
	else
		xmlAddChild(n, c);
	x_dirty(x);
	if (to)
		nav_move(h, x, c);
	return 1;
}

EXPORT uint32_t NOContentStreamNavigator_insertAsChild(Nav *h, NOVoidHandler *markup)
{
	ELEM_OR(h, x, n, 0);
	const char *s = str_get(*markup);
	xmlNodePtr list = NULL;
	if (!s || xmlParseInNodeContext(n, s, strlen(s), XML_PARSE_NONET | XML_PARSE_NOERROR | XML_PARSE_NOWARNING, &list) != XML_ERR_OK) {
		xmlFreeNodeList(list);
		return h->mError = E_FORMAT, 0;
	}
	if (!list)
		return 0;
	clear_ids(list);
	for (xmlNodePtr c = list, next; c; c = next) {
		next = c->next;
		xmlUnlinkNode(c);
		xmlAddChild(n, c);
	}
	x_dirty(x);
	return 1;
}

EXPORT uint32_t NOContentStreamNavigator_insertAsChildWithNavigator(Nav *h, Nav *from)
{
	xmlNodePtr src = nav_at(from, NULL), c = NULL;
	ELEM_OR(h, x, n, 0);
	if (!src || !IS_ELEM(src))
		return h->mError = E_ARG, 0;
	if (xmlDOMWrapCloneNode(NULL, src->doc, src, &c, n->doc, n, 1, 0) || !c)
		return h->mError = E_ARG, 0;
	c->next = c->prev = NULL;
	clear_ids(c);
	xmlAddChild(n, c);
	xmlDOMWrapReconcileNamespaces(NULL, c, 0);
	x_dirty(x);
	return 1;
}

/* Where the node lies in the part's serialised bytes: the part is serialised by the core with
 * markers that shift nothing before the point they mark. An element gets a marker attribute
 * (its '<' is the last one before it) and a marker comment after it (its end is the last
 * non-blank byte before that); an attribute's value is wrapped in two markers. */
#define MARK "n4vMk7q"
EXPORT void NOContentStreamNavigator_getNodeInfo(Nav *h, uint32_t *pos, uint32_t *len)
{
	XDoc *x;
	xmlNodePtr n = nav_at(h, &x), extra = NULL, keep = NULL, keepLast = NULL;
	xmlAttrPtr mark = NULL;
	if (pos)
		*pos = 0;
	if (len)
		*len = 0;
	if (!n)
		return;
	const char *attrMark = " " MARK "=\"" MARK "\"";
	if (IS_ATTR(n)) {
		xmlChar *v = xmlNodeGetContent(n), *w = xmlStrdup((const xmlChar *)MARK "A");
		w = xmlStrcat(xmlStrcat(w, v), (const xmlChar *)MARK "B");
		keep = n->children, keepLast = n->last;
		n->children = n->last = extra = xmlNewDocText(n->doc, w);
		extra->parent = n;
		xmlFree(v);
		xmlFree(w);
	} else {
		mark = xmlNewProp(n, (const xmlChar *)MARK, (const xmlChar *)MARK);
		extra = xmlNewDocComment(n->doc, (const xmlChar *)MARK "C");
		xmlAddNextSibling(n, extra);
	}
	int wasDirty = x->pkg->dirty;
	size_t size = 0;
	unsigned char *b = pkg_bytes(x->pkg, x->part, &size);
	x->pkg->dirty = wasDirty;
	if (IS_ATTR(n)) {
		n->children = keep, n->last = keepLast;
	} else {
		xmlRemoveProp(mark);
		xmlUnlinkNode(extra);
	}
	xmlFreeNode(extra);
	char *s = b ? memmem(b, size, IS_ATTR(n) ? MARK "A" : attrMark, IS_ATTR(n) ? 8 : strlen(attrMark)) : NULL;
	char *e = b ? memmem(b, size, IS_ATTR(n) ? MARK "B" : "<!--" MARK "C", IS_ATTR(n) ? 8 : 12) : NULL;
	if (!s || !e || e < s)
		h->mError = E_FORMAT;
	else if (IS_ATTR(n)) {
		if (pos)
			*pos = s - (char *)b;
		if (len)
			*len = e - s - 8;
	} else {
		while (e > s && strchr(" \t\r\n", e[-1]))
			e--;
		e -= strlen(attrMark);
		while (s > (char *)b && *s != '<')
			s--;
		if (pos)
			*pos = s - (char *)b;
		if (len)
			*len = e - s;
	}
	free(b);
}
