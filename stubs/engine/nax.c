/* Part of the stand-in for the native XPS engine: the typed object model (every NAX* entry point)
 * over the live libxml2 DOM of a part, plus the DocumentStructure and StoryFragments parts.
 * One generic helper per kind of operation; nax_table.h names every child list and attribute. */
#define _GNU_SOURCE
#include <locale.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "engine.h"

#define NS_KEY "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key"

/* Enum attribute values, in the order of the C# enums in src/managed.cs. */
static const char *const E_SWEEP[] = { "Clockwise", "Counterclockwise", 0 };
static const char *const E_EDGE[] = { "Aliased", 0 };
static const char *const E_STYLE[] = { "None", "ItalicSimulation", "BoldSimulation", "BoldItalicSimulation", 0 };
static const char *const E_TILE[] = { "None", "Tile", "FlipX", "FlipY", "FlipXY", 0 };
static const char *const E_UNITS[] = { "Absolute", 0 };
static const char *const E_CLRINT[] = { "ScRgbLinearInterpolation", "SRgbLinearInterpolation", 0 };
static const char *const E_SPREAD[] = { "Pad", "Reflect", "Repeat", 0 };
static const char *const E_CAP[] = { "Flat", "Round", "Square", "Triangle", 0 };
static const char *const E_JOIN[] = { "Miter", "Bevel", "Round", 0 };
static const char *const E_FILL[] = { "EvenOdd", "NonZero", 0 };
static const char *const E_FRAG[] = { "Content", "Header", "Footer", 0 };

/* ---- numbers, locale-independent ---- */

static locale_t c_locale(void)
{
	static locale_t l;
	if (!l)
		l = newlocale(LC_ALL_MASK, "C", (locale_t)0);
	return l;
}

static void fmt_num(char *b, size_t n, double v)
{
	locale_t old = uselocale(c_locale());
	for (int p = 15; p <= 17; p++) {   /* the shortest text that reads back as v */
		snprintf(b, n, "%.*g", p, v);
		if (strtod(b, NULL) == v)
			break;
	}
	uselocale(old);
}

static int parse_num(const char *s, double *v)
{
	char *e;
	locale_t old = uselocale(c_locale());
	*v = strtod(s, &e);
	uselocale(old);
	while (*e == ' ')
		e++;
	return e != s && !*e;
}

/* ---- children ---- */

static int is_el(xmlNodePtr c, const char *name)
{
	return c->type == XML_ELEMENT_NODE && (!name || !strcmp((const char *)c->name, name));
}

/* The i-th element child of that local name (NULL: any element); *count gets how many there are. */
static xmlNodePtr kid(xmlNodePtr n, const char *name, uint32_t i, uint32_t *count)
{
	xmlNodePtr found = NULL;
	uint32_t k = 0;
	for (xmlNodePtr c = n->children; c; c = c->next)
		if (is_el(c, name) && k++ == i)
			found = c;
	if (count)
		*count = k;
	return found;
}

/* Schema order of property elements (Canvas.Resources before Canvas.RenderTransform …), all
 * before content elements, so that appended properties keep the markup valid. */
static unsigned rank(const char *name)
{
	static const char *const order[] = { "Resources", "RenderTransform", "Transform", "Clip",
		"OpacityMask", "Fill", "Stroke", "Data", "GradientStops", "Visual", "Outline", "LinkTargets", 0 };
	const char *dot = strchr(name, '.');
	if (!dot)
		return 100;
	for (unsigned i = 0; order[i]; i++)
		if (!strcmp(dot + 1, order[i]))
			return i;
	return 50;
}

static NOXHandler fail(NOXHandler *h, uint32_t code)
{
	h->mError = code;
	return xh_err(code);
}

static NOXHandler ch_get(NOXHandler *h, const char *name, uint32_t i)
{
	XDoc *x;
	xmlNodePtr n = xnode(h, &x), c = n ? kid(n, name, i, NULL) : NULL;
	return c ? xh_make(x, c) : fail(h, n ? E_ARG : h->mError);
}

static uint32_t ch_num(NOXHandler *h, const char *name)
{
	XDoc *x;
	uint32_t k = 0;
	xmlNodePtr n = xnode(h, &x);
	if (n)
		kid(n, name, 0, &k);
	return k;
}

static NOXHandler ch_create(NOXHandler *h, const char *name, uint32_t i)
{
	XDoc *x;
	xmlNodePtr n = xnode(h, &x);
	if (!n)
		return xh_err(h->mError);
	xmlNodePtr at = kid(n, name, i, NULL), c = xmlNewDocNode(n->doc, n->ns, BAD_CAST name, NULL);
	if (!at)   /* appending: before the first element that must come after it */
		for (at = n->children; at; at = at->next)
			if (is_el(at, NULL) && rank((const char *)at->name) > rank(name))
				break;
	if (at)
		xmlAddPrevSibling(at, c);
	else
		xmlAddChild(n, c);
	if (!strcmp((const char *)n->name, "ResourceDictionary")) {
		/* Every dictionary entry needs an x:Key and the object model has no setter for it. */
		char key[64];
		xmlNsPtr ns = xmlSearchNsByHref(n->doc, n, BAD_CAST NS_KEY);
		if (!ns)
			ns = xmlNewNs(n, BAD_CAST NS_KEY, BAD_CAST "x");
		snprintf(key, sizeof key, "%s%u", name, node_id(x, c));
		xmlSetNsProp(c, ns, BAD_CAST "Key", BAD_CAST key);
	}
	x_dirty(x);
	return xh_make(x, c);
}

static uint32_t ch_delete(NOXHandler *h, const char *name, uint32_t i)
{
	XDoc *x;
	xmlNodePtr n = xnode(h, &x), c = n ? kid(n, name, i, NULL) : NULL;
	if (!c) {
		if (n)
			h->mError = E_ARG;
		return 0;
	}
	xmlUnlinkNode(c);
	xmlFreeNode(c);
	x_dirty(x);
	return 1;
}

/* ---- attributes ---- */

/* The attribute's value (xmlFree it), or NULL with mError set. */
static char *a_val(NOXHandler *h, const char *a, void *out)
{
	XDoc *x;
	xmlNodePtr n = xnode(h, &x);
	char *v = n ? (char *)xmlGetNoNsProp(n, BAD_CAST a) : NULL;
	if (n && (!v || !out))
		h->mError = E_ARG;
	if (v && !out) {
		xmlFree(v);
		v = NULL;
	}
	return v;
}

static uint32_t a_has(NOXHandler *h, const char *a)
{
	XDoc *x;
	xmlNodePtr n = xnode(h, &x);
	return n && xmlHasNsProp(n, BAD_CAST a, NULL);
}

static uint32_t a_remove(NOXHandler *h, const char *a)
{
	XDoc *x;
	xmlNodePtr n = xnode(h, &x);
	xmlAttrPtr p = n ? xmlHasNsProp(n, BAD_CAST a, NULL) : NULL;
	if (!p)
		return 0;
	xmlRemoveProp(p);
	x_dirty(x);
	return 1;
}

/* Setting: each put_* writes one attribute of a node and returns 0 or an error code. */
static uint32_t put_text(xmlNodePtr n, const char *a, const char *v)
{
	if (!v)
		return E_ARG;
	xmlSetProp(n, BAD_CAST a, BAD_CAST v);
	return 0;
}

static uint32_t put_s(xmlNodePtr n, const char *a, NOVoidHandler v) { return put_text(n, a, str_get(v)); }
static uint32_t put_f(xmlNodePtr n, const char *a, uint32_t v) { return put_text(n, a, v ? "true" : "false"); }

static uint32_t put_d(xmlNodePtr n, const char *a, double v)
{
	char b[40];
	fmt_num(b, sizeof b, v);
	return put_text(n, a, b);
}

static uint32_t put_i(xmlNodePtr n, const char *a, int32_t v)
{
	char b[16];
	snprintf(b, sizeof b, "%d", (int)v);
	return put_text(n, a, b);
}

static uint32_t put_e(xmlNodePtr n, const char *a, const char *const *names, int32_t v)
{
	int k = 0;
	while (names[k])
		k++;
	return v >= 0 && v < k ? put_text(n, a, names[v]) : E_ARG;
}

/* Runs one or more put_* on the handler's element: mError gets the first failure. */
#define PUT(h, expr) do { XDoc *x; xmlNodePtr n = xnode(h, &x); \
	if (n) { h->mError = (expr); x_dirty(x); } } while (0)

/* Reading: the value is written only when the attribute is there and well-formed. */
static void get_s(NOXHandler *h, const char *a, NOVoidHandler *s)
{
	char *v = a_val(h, a, s);
	if (v && !str_put(*s, v))
		h->mError = E_ARG;
	xmlFree(v);
}

static void get_d(NOXHandler *h, const char *a, double *out)
{
	double d;
	char *v = a_val(h, a, out);
	if (v && parse_num(v, &d))
		*out = d;
	else if (v)
		h->mError = E_FORMAT;
	xmlFree(v);
}

static void get_i(NOXHandler *h, const char *a, int32_t *out)
{
	double d;
	char *v = a_val(h, a, out);
	if (v && parse_num(v, &d))
		*out = (int32_t)d;
	else if (v)
		h->mError = E_FORMAT;
	xmlFree(v);
}

static void get_e(NOXHandler *h, const char *a, const char *const *names, int32_t *out)
{
	int k = 0;
	char *v = a_val(h, a, out);
	while (v && names[k] && strcmp(names[k], v))
		k++;
	if (v && names[k])
		*out = k;
	else if (v)
		h->mError = E_FORMAT;
	xmlFree(v);
}

static void get_f(NOXHandler *h, const char *a, uint32_t *out)
{
	char *v = a_val(h, a, out);
	if (v)
		*out = !strcmp(v, "true") || !strcmp(v, "1");
	xmlFree(v);
}

/* ---- the table's macros: one line per element class, child list or attribute ---- */

#define H NOXHandler *h
#define CLASS(C) \
	EXPORT NOXHandler NAX##C##_getChild(H, uint32_t i) { return ch_get(h, NULL, i); } \
	EXPORT uint32_t NAX##C##_getNumChilds(H) { return ch_num(h, NULL); }
#define CHILD(C, N, name) \
	EXPORT NOXHandler NAX##C##_get##N(H, uint32_t i) { return ch_get(h, name, i); } \
	EXPORT uint32_t NAX##C##_getNum##N(H) { return ch_num(h, name); } \
	EXPORT NOXHandler NAX##C##_create##N(H, uint32_t i) { return ch_create(h, name, i); } \
	EXPORT uint32_t NAX##C##_delete##N(H, uint32_t i) { return ch_delete(h, name, i); }
#define ATTR(C, N, a, T, get, put) \
	EXPORT uint32_t NAX##C##_has##N(H) { return a_has(h, a); } \
	EXPORT uint32_t NAX##C##_remove##N(H) { return a_remove(h, a); } \
	EXPORT void NAX##C##_get##N(H, T *v) { get; } \
	EXPORT void NAX##C##_set##N(H, T v) { PUT(h, put); }
#define DEFAULT(C, N, T, d) EXPORT T NAX##C##_getDefault##N(void) { return d; }

#define ASTR(C, N, a) ATTR(C, N, a, NOVoidHandler, get_s(h, a, v), put_s(n, a, v))
#define ADBL(C, N, a) ATTR(C, N, a, double, get_d(h, a, v), put_d(n, a, v))
#define AINT(C, N, a) ATTR(C, N, a, int32_t, get_i(h, a, v), put_i(n, a, v))
#define AFLAG(C, N, a) ATTR(C, N, a, uint32_t, get_f(h, a, v), put_f(n, a, v))
#define AENUM(C, N, a, E) ATTR(C, N, a, int32_t, get_e(h, a, E, v), put_e(n, a, E, v))
#define ADBLD(C, N, a, d) ADBL(C, N, a) DEFAULT(C, N, double, d)
#define AINTD(C, N, a, d) AINT(C, N, a) DEFAULT(C, N, int32_t, d)
#define AFLAGD(C, N, a, d) AFLAG(C, N, a) DEFAULT(C, N, uint32_t, d)
#define AENUMD(C, N, a, E, d) AENUM(C, N, a, E) DEFAULT(C, N, int32_t, d)

/* intialize(...): sets the attributes its parameters name (none: the element is left as it is). */
#define INIT0(C) EXPORT void NAX##C##_intialize(H) { XDoc *x; xnode(h, &x); }
#define INIT(C, expr, ...) EXPORT void NAX##C##_intialize(H, __VA_ARGS__) { PUT(h, expr); }
#define INITS(C, a) INIT(C, put_s(n, a, s), NOVoidHandler s)

#include "nax_table.h"

INIT0(Break) INIT0(CP_Brush) INIT0(CP_Geometry) INIT0(CP_GradientStops) INIT0(CP_LinkTargets)
INIT0(CP_Outline) INIT0(CP_Resources) INIT0(CP_Transform) INIT0(CP_Visual) INIT0(Canvas)
INIT0(DocumentOutline) INIT0(DocumentStructure) INIT0(Figure) INIT0(FixedDocumentSequence)
INIT0(FixedDocument) INIT0(ListItem) INIT0(List) INIT0(Paragraph) INIT0(PathGeometry) INIT0(Path)
INIT0(ResourceDictionary) INIT0(Section) INIT0(StoryFragments) INIT0(TableCell) INIT0(TableRowGroup)
INIT0(TableRow) INIT0(Table)
INITS(DocumentReference, "Source") INITS(LinkTarget, "Name") INITS(MatrixTransform, "Matrix")
INITS(NamedElement, "NameReference") INITS(PageContent, "Source") INITS(PathFigure, "StartPoint")
INITS(PolyBezierSegment, "Points") INITS(PolyLineSegment, "Points")
INITS(PolyQuadraticBezierSegment, "Points") INITS(SolidColorBrush, "Color") INITS(Story, "StoryName")
INIT(ArcSegment, put_s(n, "Point", pt) | put_s(n, "Size", sz) | put_d(n, "RotationAngle", ang)
	| put_f(n, "IsLargeArc", large) | put_e(n, "SweepDirection", E_SWEEP, dir),
	NOVoidHandler pt, NOVoidHandler sz, double ang, uint32_t large, int32_t dir)
INIT(FixedPage, put_d(n, "Width", w) | put_d(n, "Height", ht), double w, double ht)
INIT(Glyphs, put_d(n, "FontRenderingEmSize", em) | put_s(n, "FontUri", uri) | put_d(n, "OriginX", ox)
	| put_d(n, "OriginY", oy), double em, NOVoidHandler uri, double ox, double oy)
INIT(GradientStop, put_s(n, "Color", c) | put_d(n, "Offset", o), NOVoidHandler c, double o)
INIT(ImageBrush, put_s(n, "Viewbox", vb) | put_s(n, "Viewport", vp) | put_e(n, "ViewboxUnits", E_UNITS, vbu)
	| put_e(n, "ViewportUnits", E_UNITS, vpu) | put_s(n, "ImageSource", src),
	NOVoidHandler vb, NOVoidHandler vp, int32_t vbu, int32_t vpu, NOVoidHandler src)
INIT(LinearGradientBrush, put_e(n, "MappingMode", E_UNITS, mm) | put_s(n, "StartPoint", sp)
	| put_s(n, "EndPoint", ep), int32_t mm, NOVoidHandler sp, NOVoidHandler ep)
INIT(OutlineEntry, put_s(n, "OutlineTarget", t) | put_s(n, "Description", d), NOVoidHandler t, NOVoidHandler d)
INIT(RadialGradientBrush, put_e(n, "MappingMode", E_UNITS, mm) | put_s(n, "Center", c)
	| put_s(n, "GradientOrigin", o) | put_d(n, "RadiusX", rx) | put_d(n, "RadiusY", ry),
	int32_t mm, NOVoidHandler c, NOVoidHandler o, double rx, double ry)
INIT(StoryFragmentReference, put_i(n, "Page", pg), int32_t pg)
INIT(StoryFragment, put_e(n, "FragmentType", E_FRAG, t), int32_t t)
INIT(VisualBrush, put_s(n, "Viewbox", vb) | put_s(n, "Viewport", vp) | put_e(n, "ViewboxUnits", E_UNITS, vbu)
	| put_e(n, "ViewportUnits", E_UNITS, vpu), NOVoidHandler vb, NOVoidHandler vp, int32_t vbu, int32_t vpu)

/* ---- DocumentStructure (from the FixedDocument) and StoryFragments (from the FixedPage) ---- */

/* The part related to the handler's part (a document or page) by rel; when there is none, a new one
 * with an empty root goes into dir beside the FixedDocument part. */
static NOXHandler struct_part(NOHandler *h, const char *rel, const char *dir, const char *ext,
	const char *ctype, uint32_t type, const char *root)
{
	Package *p = pkg_of(h);
	Part *src = p ? part_of(h) : NULL;
	uint32_t id = 0;
	if (!src)
		return xh_err(h ? h->mError : E_ARG);
	if (!rels_find(p, h->mID, rel, &id, 1)) {
		Part *doc = src->type == PT_FixedPage ? pkg_part(p, pkg_doc_of_page(p, h->mID)) : NULL;
		char *base = strdup((doc ? doc : src)->name), *name, *xml;
		strrchr(base, '/')[1] = 0;
		if (asprintf(&xml, "<%s xmlns=\"" NS_DS "\"/>", root) < 0 || asprintf(&name, "%s%s", base, dir) < 0)
			abort();
		free(base);
		base = pkg_unique_name(p, name, ext);
		id = pkg_add(p, base, ctype, type, (unsigned char *)xml, strlen(xml));
		rels_add(p, h->mID, rel, id);
		p->dirty = 1;
		free(name);
		free(base);
	}
	XDoc *x = id ? pkg_xml(p, id) : NULL;
	xmlNodePtr r = x ? xmlDocGetRootElement(x->doc) : NULL;
	if (!r) {
		h->mError = E_FORMAT;
		return xh_err(E_FORMAT);
	}
	return xh_make(x, r);
}

EXPORT NOXHandler NODocument_getDocumentStructure(NOHandler *h)
{
	return struct_part(h, REL_DS, "Structure", "struct",
		"application/vnd.ms-package.xps-documentstructure+xml", PT_DocumentStructure, "DocumentStructure");
}

EXPORT uint32_t NODocument_hasDocumentStructure(NOHandler *h)
{
	Package *p = pkg_of(h);
	uint32_t id;
	return p && part_of(h) && rels_find(p, h->mID, REL_DS, &id, 1) > 0;
}

EXPORT NOXHandler NOPage_getStoryFragments(NOHandler *h)
{
	return struct_part(h, REL_SF, "Structure/Fragments", "frag",
		"application/vnd.ms-package.xps-storyfragments+xml", PT_StoryFragments, "StoryFragments");
}
