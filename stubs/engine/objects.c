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
static void objs_collect(xmlNodePtr n, NodeList *l)
{
	for (xmlNodePtr c = n->children; c; c = c->next) {
		if (NODE_IS(c, "Canvas"))
			objs_collect(c, l);
		else if (IS_OBJ(c))
			PUSH(l, c);
	}
}

/* Every element under n with attribute name = value (value NULL: any), in document order. */
static void attr_collect(xmlNodePtr n, const char *name, const char *value, NodeList *l)
{
	for (xmlNodePtr c = n->children; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE)
			continue;
		xmlChar *v = xmlGetProp(c, (const xmlChar *)name);
		if (v && (!value || !strcmp((char *)v, value)))
			PUSH(l, c);
		xmlFree(v);
		attr_collect(c, name, value, l);
	}
}

static xmlNodePtr first_elem(xmlNodePtr n)
{
	for (n = n ? n->children : NULL; n && n->type != XML_ELEMENT_NODE; n = n->next)
		;
	return n;
}

/* <Name.prop> child of an element, e.g. Path.Fill */
static xmlNodePtr prop_elem(xmlNodePtr n, const char *prop)
{
	char name[96];
	snprintf(name, sizeof name, "%s.%s", (const char *)n->name, prop);
	return x_child(n, name, 0);
}

/* ---- handlers ---- */

static XDoc *page_x(NOHandler *h, xmlNodePtr *root)
{
	XDoc *x = xdoc_of(h);
	*root = x ? xmlDocGetRootElement(x->doc) : NULL;
	if (x && !*root) {
		h->mError = E_FORMAT;
		return NULL;
	}
	return x;
}

static xmlNodePtr page_obj(NOHandler *h, uint32_t id, XDoc **px)
{
	xmlNodePtr root, n = NULL;
	XDoc *x = page_x(h, &root);
	if (x && (!(n = node_by_id(x, id)) || n->type != XML_ELEMENT_NODE)) {
		h->mError = E_ARG;
		n = NULL;
	}
	*px = x;
	return n;
}

/* ---- static resources ---- */

#define NS_KEY "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key"

static char *attr_key(xmlNodePtr n)
{
	for (xmlAttrPtr a = n->properties; a; a = a->next)
		if (!strcmp((const char *)a->name, "Key"))
			return (char *)xmlNodeGetContent((xmlNodePtr)a);
	return NULL;
}

/* The element a "{StaticResource key}" value names, looked up from n outwards through the
 * X.Resources dictionaries (local or Source= parts); NULL when it is no reference or unknown. */
static xmlNodePtr res_find(XDoc *x, xmlNodePtr n, const char *ref)
{
	const char *s = ref;
	while (isspace((unsigned char)*s))
		s++;
	if (strncmp(s, "{StaticResource", 15))
		return NULL;
	for (s += 15; isspace((unsigned char)*s); s++)
		;
	size_t len = strcspn(s, "} \t");
	for (xmlNodePtr a = n; a && a->type == XML_ELEMENT_NODE; a = a->parent) {
		xmlNodePtr d = first_elem(prop_elem(a, "Resources"));
		char *src = d ? x_attr(d, "Source") : NULL;
		if (src) {
			Part *pt = pkg_part(x->pkg, x->part);
			char *abs = pt ? uri_resolve(pt->name, src) : NULL;
			uint32_t id = abs ? pkg_find(x->pkg, abs) : 0;
			XDoc *rx = id ? pkg_xml(x->pkg, id) : NULL;
			d = rx ? xmlDocGetRootElement(rx->doc) : NULL;
			free(abs);
			xmlFree(src);
		}
		for (xmlNodePtr c = first_elem(d); c; c = c->next) {
			char *k = c->type == XML_ELEMENT_NODE ? attr_key(c) : NULL;
			int hit = k && strlen(k) == len && !strncmp(k, s, len);
			xmlFree(k);
			if (hit)
				return c;
		}
	}
	return NULL;
}

/* An attribute's value or, for a reference, the element it names (*res). */
static char *attr_or_res(XDoc *x, xmlNodePtr n, const char *name, xmlNodePtr *res)
{
	char *v = x_attr(n, name);
	*res = v && v[0] == '{' ? res_find(x, n, v) : NULL;
	return v;
}

/* ---- geometry ---- */

static void pt_add(Pts *P, doubleMatrixC m, double x, double y, int k)
{
	m_apply(m, &x, &y);
	Pt p = { x, y, k };
	PUSH(P, p);
}

static void cubic(Pts *P, doubleMatrixC m, double x0, double y0, double x1, double y1,
	double x2, double y2, double x3, double y3)
{
	for (int i = 1; i <= 8; i++) {
		double t = i / 8.0, u = 1 - t;
		double a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
		pt_add(P, m, a * x0 + b * x1 + c * x2 + d * x3, a * y0 + b * y1 + c * y2 + d * y3, 2);
	}
}

static void quad(Pts *P, doubleMatrixC m, double x0, double y0, double x1, double y1, double x2, double y2)
{
	cubic(P, m, x0, y0, x0 + 2 * (x1 - x0) / 3, y0 + 2 * (y1 - y0) / 3,
		x2 + 2 * (x1 - x2) / 3, y2 + 2 * (y1 - y2) / 3, x2, y2);
}

/* Elliptical arc from (x1,y1) to (x2,y2), endpoint form; sampled along the ellipse. */
static void arc(Pts *P, doubleMatrixC m, double x1, double y1, double rx, double ry, double deg,
	int large, int sweep, double x2, double y2)
{
	rx = fabs(rx), ry = fabs(ry);
	if (rx == 0 || ry == 0 || (x1 == x2 && y1 == y2)) {
		pt_add(P, m, x2, y2, 0);
		return;
	}
	double c = cos(deg * M_PI / 180), s = sin(deg * M_PI / 180);
	double dx = (x1 - x2) / 2, dy = (y1 - y2) / 2;
	double xp = c * dx + s * dy, yp = -s * dx + c * dy;
	double L = xp * xp / (rx * rx) + yp * yp / (ry * ry);
	if (L > 1)
		rx *= sqrt(L), ry *= sqrt(L);
	double den = rx * rx * yp * yp + ry * ry * xp * xp;
	double co = den > 0 ? sqrt(fmax(0, (rx * rx * ry * ry - den) / den)) : 0;
	if (large == sweep)
		co = -co;
	double cxp = co * rx * yp / ry, cyp = -co * ry * xp / rx;
	double cx = c * cxp - s * cyp + (x1 + x2) / 2, cy = s * cxp + c * cyp + (y1 + y2) / 2;
	double t1 = atan2((yp - cyp) / ry, (xp - cxp) / rx);
	double dt = atan2((-yp - cyp) / ry, (-xp - cxp) / rx) - t1;
	if (sweep && dt < 0)
		dt += 2 * M_PI;
	else if (!sweep && dt > 0)
		dt -= 2 * M_PI;
	for (int i = 1; i < 16; i++) {
		double t = t1 + dt * i / 16, ex = rx * cos(t), ey = ry * sin(t);
		pt_add(P, m, cx + ex * c - ey * s, cy + ex * s + ey * c, 2);
	}
	pt_add(P, m, x2, y2, 2);
}

static const char *sep(const char *s)
{
	while (*s && (isspace((unsigned char)*s) || *s == ','))
		s++;
	return s;
}

static int num(const char **s, double *v)
{
	const char *t = sep(*s);
	char *e;
	if (!(isdigit((unsigned char)*t) || *t == '-' || *t == '+' || *t == '.'))
		return 0;
	*v = strtod(t, &e);
	if (e == t)
		return 0;
	*s = e;
	return 1;
}

/* The abbreviated geometry syntax: F0/F1, M L H V C Q S A Z and their relative forms. */
static void geo_abbr(const char *s, doubleMatrixC m, Pts *P)
{
	static const char cmds[] = "MLHVCQSA", argc[] = { 2, 2, 1, 1, 6, 4, 4, 7 };
	double cx = 0, cy = 0, sx = 0, sy = 0, lx = 0, ly = 0, a[7];
	char cmd = 0, prev = 0;
	if (*(s = sep(s)) == 'F' && (*(s = sep(s + 1)) == '0' || *s == '1'))
		s++;
	while (*(s = sep(s))) {
		if (isalpha((unsigned char)*s)) {
			cmd = *s++;
			if (cmd == 'Z' || cmd == 'z') {
				pt_add(P, m, cx = sx, cy = sy, 0);
				prev = cmd = 0;
				continue;
			}
		}
		const char *w = cmd ? strchr(cmds, toupper(cmd)) : NULL;
		if (!w)
			return;
		int k = argc[w - cmds], i, rel = islower(cmd);
		for (i = 0; i < k && num(&s, &a[i]); i++)
			;
		if (i < k)
			return;
		double ox = rel ? cx : 0, oy = rel ? cy : 0;
		switch (*w) {
		case 'M':
			pt_add(P, m, sx = cx = a[0] + ox, sy = cy = a[1] + oy, 1);
			cmd = rel ? 'l' : 'L';
			break;
		case 'L': pt_add(P, m, cx = a[0] + ox, cy = a[1] + oy, 0); break;
		case 'H': pt_add(P, m, cx = a[0] + ox, cy, 0); break;
		case 'V': pt_add(P, m, cx, cy = a[0] + oy, 0); break;
		case 'C':
		case 'S':
			if (*w == 'S') {   /* first control point: the reflection of the last one */
				int smooth = prev && strchr("CcSs", prev);
				memmove(a + 2, a, 4 * sizeof *a);
				a[0] = smooth ? 2 * cx - lx - ox : cx - ox;
				a[1] = smooth ? 2 * cy - ly - oy : cy - oy;
			}
			cubic(P, m, cx, cy, a[0] + ox, a[1] + oy, lx = a[2] + ox, ly = a[3] + oy, a[4] + ox, a[5] + oy);
			cx = a[4] + ox, cy = a[5] + oy;
			break;
		case 'Q':
			quad(P, m, cx, cy, a[0] + ox, a[1] + oy, a[2] + ox, a[3] + oy);
			cx = a[2] + ox, cy = a[3] + oy;
			break;
		case 'A':
			arc(P, m, cx, cy, a[0], a[1], a[2], a[3] != 0, a[4] != 0, a[5] + ox, a[6] + oy);
			cx = a[5] + ox, cy = a[6] + oy;
			break;
		}
		prev = cmd;
	}
}

/* Numbers of an attribute (Points="x,y x,y", StartPoint, Size): into v up to max, or with max 0
 * into a malloc'd *all; returns how many. */
static int nums(xmlNodePtr n, const char *name, double *v, int max, double **all)
{
	char *s = x_attr(n, name);
	const char *p = s;
	int k = 0;
	double d;
	while (p && (!max || k < max) && num(&p, &d)) {
		if (!max && !(k & 15))
			*all = v = realloc(v, (k + 16) * sizeof *v);
		v[k++] = d;
	}
	xmlFree(s);
	return k;
}

/* The matrix a Transform attribute or X.Transform / X.RenderTransform property element gives. */
static doubleMatrixC transform_of(XDoc *x, xmlNodePtr n, const char *name)
{
	xmlNodePtr r, mt = NULL;
	char *v = attr_or_res(x, n, name, &r);
	doubleMatrixC m = m_ident();
	if (r)
		mt = r;
	else if (v)
		m = m_parse(v);
	else
		mt = first_elem(prop_elem(n, name));
	xmlFree(v);
	if (NODE_IS(mt, "MatrixTransform") && (v = x_attr(mt, "Matrix"))) {
		m = m_parse(v);
		xmlFree(v);
	}
	return m;
}

static int flag(xmlNodePtr n, const char *name, const char *yes)
{
	char *v = x_attr(n, name);
	int r = v && (!strcmp(v, yes) || !strcmp(v, "1"));
	xmlFree(v);
	return r;
}

/* A PathGeometry: its Figures string and its PathFigure elements. */
static void geo_element(XDoc *x, xmlNodePtr g, doubleMatrixC m, Pts *P)
{
	m = m_mul(transform_of(x, g, "Transform"), m);
	char *f = x_attr(g, "Figures");
	if (f)
		geo_abbr(f, m, P);
	xmlFree(f);
	for (xmlNodePtr fig = g->children; fig; fig = fig->next) {
		double *p = NULL, st[2] = { 0, 0 }, cx, cy, sz[2];
		if (!NODE_IS(fig, "PathFigure"))
			continue;
		nums(fig, "StartPoint", st, 2, NULL);
		pt_add(P, m, cx = st[0], cy = st[1], 1);
		for (xmlNodePtr s = fig->children; s; s = s->next) {
			int arcseg = NODE_IS(s, "ArcSegment"), k = s->type == XML_ELEMENT_NODE ?
				nums(s, arcseg ? "Point" : "Points", NULL, 0, &p) : 0;
			int step = NODE_IS(s, "PolyBezierSegment") ? 6 : NODE_IS(s, "PolyQuadraticBezierSegment") ? 4 : 2;
			for (int i = 0; i + step <= k; i += step) {
				double *q = p + i, *e = q + step - 2;
				if (step == 6)
					cubic(P, m, cx, cy, q[0], q[1], q[2], q[3], e[0], e[1]);
				else if (step == 4)
					quad(P, m, cx, cy, q[0], q[1], e[0], e[1]);
				else if (arcseg && nums(s, "Size", sz, 2, NULL) == 2)
					arc(P, m, cx, cy, sz[0], sz[1], x_num(s, "RotationAngle", 0), flag(s, "IsLargeArc", "true"),
						flag(s, "SweepDirection", "Clockwise"), e[0], e[1]);
				else
					pt_add(P, m, e[0], e[1], 0);
				cx = e[0], cy = e[1];
			}
			free(p);
			p = NULL;
		}
		if (flag(fig, "IsClosed", "true"))
			pt_add(P, m, st[0], st[1], 0);
	}
}

/* The outline points of a Path in page units. */
static void path_pts(XDoc *x, xmlNodePtr n, Pts *P)
{
	doubleMatrixC m = node_ctm(n);
	xmlNodePtr r;
	char *v = attr_or_res(x, n, "Data", &r);
	if (r)
		geo_element(x, r, m, P);
	else if (v)
		geo_abbr(v, m, P);
	else if ((r = first_elem(prop_elem(n, "Data"))))
		geo_element(x, r, m, P);
	xmlFree(v);
}

static void box_add(doubleRectC *b, int *any, doubleRectC r)
{
	if (!*any)
		*b = r;
	b->mLeft = fmin(b->mLeft, r.mLeft), b->mTop = fmin(b->mTop, r.mTop);
	b->mRight = fmax(b->mRight, r.mRight), b->mBottom = fmax(b->mBottom, r.mBottom);
	*any = 1;
}

/* The box of an object in page units; of any other element, the union of its objects. */
static int obj_box(XDoc *x, xmlNodePtr n, doubleRectC *b)
{
	int any = 0;
	memset(b, 0, sizeof *b);
	if (NODE_IS(n, "Glyphs"))
		return glyphs_box(x, n, 0, -1, b);
	if (NODE_IS(n, "Path")) {
		Pts P = { 0 };
		path_pts(x, n, &P);
		for (int i = 0; i < P.n; i++) {
			doubleRectC r = { P.v[i].y, P.v[i].x, P.v[i].y, P.v[i].x };
			box_add(b, &any, r);
		}
		free(P.v);
		return any;
	}
	NodeList l = { 0 };
	objs_collect(n, &l);
	for (uint32_t i = 0; i < l.n; i++) {
		doubleRectC r;
		if (obj_box(x, l.v[i], &r))
			box_add(b, &any, r);
	}
	free(l.v);
	return any;
}

/* ---- colours and brushes ---- */

typedef struct { double a, c[3]; int sc; } Col;

static int col_parse(const char *s, Col *c)
{
	unsigned v;
	size_t n = strlen(s);
	memset(c, 0, sizeof *c);
	if (s[0] == '#' && (n == 7 || n == 9) && sscanf(s + 1, "%x", &v) == 1) {
		c->a = n == 9 ? (v >> 24) / 255.0 : 1;
		for (int i = 0; i < 3; i++)
			c->c[i] = ((v >> (16 - 8 * i)) & 255) / 255.0;
		return 1;
	}
	if (strncmp(s, "sc#", 3))
		return 0;
	double f[4];
	int k = 0;
	for (s += 3; k < 4 && num(&s, &f[k]); k++)
		;
	if (k < 3)
		return 0;
	c->sc = 1, c->a = k == 4 ? f[0] : 1;
	memcpy(c->c, f + (k == 4), 3 * sizeof(double));
	return 1;
}

static void col_print(const Col *c, char *buf, size_t len)
{
	if (c->sc)
		snprintf(buf, len, "sc#%g,%g,%g", c->c[0], c->c[1], c->c[2]);
	else
		snprintf(buf, len, "#%02X%02X%02X", (int)lround(c->c[0] * 255), (int)lround(c->c[1] * 255),
			(int)lround(c->c[2] * 255));
}

/* An object's Fill or Stroke: kind 0 none, 1 a solid colour, 2 another brush; alpha = colour alpha
 * times brush Opacity; el = the SolidColorBrush element to edit (NULL: edit the attribute). */
typedef struct { int kind; Col c; double alpha; xmlNodePtr el; } Brush;

static void brush_of(XDoc *x, xmlNodePtr n, const char *prop, Brush *b)
{
	xmlNodePtr r;
	char *v = attr_or_res(x, n, prop, &r);
	memset(b, 0, sizeof *b);
	b->alpha = 1;
	if (!v && (r = first_elem(prop_elem(n, prop))))
		b->el = r;
	if (r) {
		char *col = NODE_IS(r, "SolidColorBrush") ? x_attr(r, "Color") : NULL;
		b->kind = col && col_parse(col, &b->c) ? 1 : 2;
		b->alpha = x_num(r, "Opacity", 1) * (b->kind == 1 ? b->c.a : 1);
		xmlFree(col);
	} else if (v) {
		b->kind = col_parse(v, &b->c) ? 1 : 2;
		b->alpha = b->kind == 1 ? b->c.a : 1;
	}
	xmlFree(v);
}

static int has_mask(XDoc *x, xmlNodePtr n)
{
	char *v = x_attr(n, "OpacityMask");
	int r = v || prop_elem(n, "OpacityMask");
	xmlFree(v);
	return r;
}

static const char *brush_props[] = { "Fill", "Stroke" };
#define NPROPS(n) (NODE_IS(n, "Path") ? 2 : 1)

static int transparent(XDoc *x, xmlNodePtr n)
{
	if (x_num(n, "Opacity", 1) < 1 || has_mask(x, n))
		return 1;
	for (int i = 0; i < NPROPS(n); i++) {
		Brush b;
		brush_of(x, n, brush_props[i], &b);
		if (b.alpha < 1)
			return 1;
	}
	return 0;
}

/* Blends an object's solid fill/stroke with its opacity over white; 1 if it changed. */
static int flatten(XDoc *x, xmlNodePtr n)
{
	double op = x_num(n, "Opacity", 1);
	Brush b[2];
	int changed = 0;
	if (has_mask(x, n))
		return 0;
	for (int i = 0; i < NPROPS(n); i++) {
		brush_of(x, n, brush_props[i], &b[i]);
		if (b[i].kind == 2 && (op < 1 || b[i].alpha < 1))
			return 0;
	}
	for (int i = 0; i < NPROPS(n); i++) {
		double a = op * b[i].alpha;
		char buf[64];
		if (b[i].kind != 1 || a >= 1)
			continue;
		for (int k = 0; k < 3; k++)
			b[i].c.c[k] = b[i].c.c[k] * a + (1 - a);
		col_print(&b[i].c, buf, sizeof buf);
		if (b[i].el) {
			xmlSetProp(b[i].el, (const xmlChar *)"Color", (const xmlChar *)buf);
			xmlUnsetProp(b[i].el, (const xmlChar *)"Opacity");
		} else
			xmlSetProp(n, (const xmlChar *)brush_props[i], (const xmlChar *)buf);
		changed = 1;
	}
	if (op < 1)
		changed = 1, xmlUnsetProp(n, (const xmlChar *)"Opacity");
	return changed;
}

/* ---- objects ---- */

EXPORT uint32_t NOPage_findObjectAt(NOHandler *h, uint32_t px, uint32_t py, uint32_t w, uint32_t ht)
{
	xmlNodePtr root, found = NULL;
	XDoc *x = page_x(h, &root);
	if (!x)
		return 0;
	if (!w || !ht) {
		h->mError = E_ARG;
		return 0;
	}
	double X = (px + 0.5) * x_num(root, "Width", 816) / w, Y = (py + 0.5) * x_num(root, "Height", 1056) / ht;
	NodeList l = { 0 };
	objs_collect(root, &l);
	for (uint32_t i = 0; i < l.n; i++) {
		doubleRectC b;
		if (obj_box(x, l.v[i], &b) && X >= b.mLeft && X <= b.mRight && Y >= b.mTop && Y <= b.mBottom)
			found = l.v[i];
	}
	free(l.v);
	return found ? node_id(x, found) : 0;
}

EXPORT void NOPage_getObject(NOHandler *h, uint32_t id, NOXHandler *out)
{
	XDoc *x;
	xmlNodePtr n = page_obj(h, id, &x);
	if (out)
		*out = n ? xh_make(x, n) : xh_err(h->mError);
}

EXPORT doubleRectC NOPage_getBoundingBox(NOHandler *h, uint32_t id)
{
	XDoc *x;
	doubleRectC b = { 0 };
	xmlNodePtr n = page_obj(h, id, &x);
	if (n)
		obj_box(x, n, &b);
	return b;
}

EXPORT void NOPage_moveObject(NOHandler *h, uint32_t id, double dx, double dy)
{
	XDoc *x;
	xmlNodePtr n = page_obj(h, id, &x);
	if (!n)
		return;
	/* the delta is in page units: bring it into the parent's space, then translate after the
	 * object's own transform */
	doubleMatrixC p = node_ctm(n->parent), t = m_ident();
	double det = p.xx * p.yy - p.xy * p.yx;
	t.x0 = det ? (p.yy * dx - p.xy * dy) / det : dx;
	t.y0 = det ? (-p.yx * dx + p.xx * dy) / det : dy;
	doubleMatrixC m = m_mul(transform_of(x, n, "RenderTransform"), t);
	char buf[200];
	snprintf(buf, sizeof buf, "%.10g,%.10g,%.10g,%.10g,%.10g,%.10g", m.xx, m.yx, m.xy, m.yy, m.x0, m.y0);
	xmlNodePtr mt = first_elem(prop_elem(n, "RenderTransform"));
	if (NODE_IS(mt, "MatrixTransform"))
		xmlSetProp(mt, (const xmlChar *)"Matrix", (const xmlChar *)buf);
	else
		xmlSetProp(n, (const xmlChar *)"RenderTransform", (const xmlChar *)buf);
	x_dirty(x);
}

static void sel_drop(NSel *s, uint32_t i)
{
	memmove(s->ids + i, s->ids + i + 1, (s->n - i - 1) * sizeof *s->ids);
	s->n--;
}

static int sel_find(const NSel *s, uint32_t id)
{
	for (uint32_t i = 0; i < s->n; i++)
		if (s->ids[i] == id)
			return (int)i;
	return -1;
}

EXPORT void NOPage_removeObject(NOHandler *h, uint32_t id)
{
	XDoc *x;
	xmlNodePtr n = page_obj(h, id, &x);
	if (!n)
		return;
	if (!n->parent || n->parent->type != XML_ELEMENT_NODE) {
		h->mError = E_ARG;   /* the FixedPage itself */
		return;
	}
	int i = sel_find(&x->sel, id);
	if (i >= 0)
		sel_drop(&x->sel, i);
	xmlUnlinkNode(n);
	xmlFreeNode(n);
	x_dirty(x);
}

EXPORT uint32_t NOPage_isTransparentObject(NOHandler *h, uint32_t id)
{
	XDoc *x;
	xmlNodePtr n = page_obj(h, id, &x);
	return n && transparent(x, n);
}

EXPORT uint32_t NOPage_isRectangularObject(NOHandler *h, uint32_t id)
{
	XDoc *x;
	xmlNodePtr n = page_obj(h, id, &x);
	if (!NODE_IS(n, "Path"))
		return 0;
	Pts P = { 0 };
	path_pts(x, n, &P);
	int k = 0, ok = P.n > 0 && P.v[0].k == 1;
	for (int i = 0; ok && i < P.n; i++) {   /* one figure of straight lines, repeats dropped */
		if ((i && P.v[i].k == 1) || P.v[i].k == 2)
			ok = 0;
		else if (!k || fabs(P.v[i].x - P.v[k - 1].x) > 1e-9 || fabs(P.v[i].y - P.v[k - 1].y) > 1e-9)
			P.v[k++] = P.v[i];
	}
	if (k == 5 && fabs(P.v[4].x - P.v[0].x) < 1e-9 && fabs(P.v[4].y - P.v[0].y) < 1e-9)
		k = 4;
	ok = ok && k == 4;
	for (int i = 0; ok && i < 4; i++) {   /* edges alternate between horizontal and vertical */
		Pt a = P.v[i], b = P.v[(i + 1) % 4];
		int vx = fabs(a.x - b.x) < 1e-9, vy = fabs(a.y - b.y) < 1e-9;
		ok = vx != vy && vx == ((fabs(P.v[0].x - P.v[1].x) < 1e-9) ^ (i % 2));
	}
	free(P.v);
	return ok;
}

/* ---- selections ---- */

static void sel_set(NSel *s, uint32_t id, int mode)   /* mode 1 add, 0 remove, 2 toggle */
{
	int i = sel_find(s, id);
	if (i >= 0 && mode != 1)
		sel_drop(s, i);
	else if (i < 0 && mode) {
		s->ids = realloc(s->ids, (s->n + 1) * sizeof *s->ids);
		s->ids[s->n++] = id;
	}
}

static void page_sel(NOHandler *h, uint32_t id, int mode)
{
	XDoc *x;
	if (page_obj(h, id, &x)) {
		x->sel.doc = x;
		sel_set(&x->sel, id, mode);
	}
}

EXPORT void NOPage_selectObject(NOHandler *h, uint32_t id, uint32_t on) { page_sel(h, id, on != 0); }
EXPORT void NOPage_swapSelection(NOHandler *h, uint32_t id) { page_sel(h, id, 2); }

EXPORT void NOPage_clearSelection(NOHandler *h)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (x)
		x->sel.n = 0;
}

/* Adds (or toggles) the objects inside r, or meeting it with intersect; r == NULL: all. */
static void marquee(NOHandler *h, XDoc *x, xmlNodePtr root, const doubleRectC *r, int swap, int intersect)
{
	NodeList l = { 0 };
	objs_collect(root, &l);
	double x0 = 0, x1 = 0, y0 = 0, y1 = 0;
	if (r) {
		x0 = fmin(r->mLeft, r->mRight), x1 = fmax(r->mLeft, r->mRight);
		y0 = fmin(r->mTop, r->mBottom), y1 = fmax(r->mTop, r->mBottom);
	}
	x->sel.doc = x;
	for (uint32_t i = 0; i < l.n; i++) {
		doubleRectC b;
		int hit = !r;
		if (r && obj_box(x, l.v[i], &b))
			hit = intersect ? b.mLeft <= x1 && b.mRight >= x0 && b.mTop <= y1 && b.mBottom >= y0
				: b.mLeft >= x0 && b.mRight <= x1 && b.mTop >= y0 && b.mBottom <= y1;
		if (hit)
			sel_set(&x->sel, node_id(x, l.v[i]), swap ? 2 : 1);
	}
	free(l.v);
}

EXPORT void NOPage_selectXPSMarquee(NOHandler *h, doubleRectC r, uint32_t swap, uint32_t intersect)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (x)
		marquee(h, x, root, &r, swap, intersect);
}

EXPORT void NOPage_selectMarquee(NOHandler *h, UInt32RectC r, uint32_t w, uint32_t ht, uint32_t swap, uint32_t intersect)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (!x)
		return;
	if (!w || !ht) {
		h->mError = E_ARG;
		return;
	}
	double sx = x_num(root, "Width", 816) / w, sy = x_num(root, "Height", 1056) / ht;
	doubleRectC d = { r.mTop * sy, r.mLeft * sx, r.mBottom * sy, r.mRight * sx };
	marquee(h, x, root, &d, swap, intersect);
}

EXPORT void NOPage_selectAll(NOHandler *h)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (x)
		marquee(h, x, root, NULL, 0, 0);
}

EXPORT NOSelectionHandler NOPage_getCopyOfSelection(NOHandler *h)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	NOSelectionHandler s = { 0 };
	return x ? sel_new(x, x->sel.ids, x->sel.n) : s;
}

static int has_ancestor(xmlNodePtr n, xmlNodePtr a)
{
	for (; n; n = n->parent)
		if (n == a)
			return 1;
	return 0;
}

EXPORT NOSelectionHandler NOPage_getObjectsInParagraph(NOHandler *h, uint32_t id)
{
	XDoc *x;
	NOSelectionHandler s = { 0 };
	xmlNodePtr n = page_obj(h, id, &x), para = NULL;
	if (!n)
		return s;
	char *name = x_attr(n, "Name");
	uint32_t sf = 0;
	XDoc *fx = name && rels_find(x->pkg, x->part, REL_SF, &sf, 1) ? pkg_xml(x->pkg, sf) : NULL;
	NodeList refs = { 0 }, objs = { 0 };
	if (fx && xmlDocGetRootElement(fx->doc))
		attr_collect((xmlNodePtr)fx->doc, "NameReference", name, &refs);
	for (uint32_t i = 0; i < refs.n && !para; i++)
		for (para = refs.v[i]->parent; para && !NODE_IS(para, "ParagraphStructure"); para = para->parent)
			;
	NSel out = { 0 };
	if (para) {
		refs.n = 0;
		attr_collect((xmlNodePtr)fx->doc, "NameReference", NULL, &refs);
		for (uint32_t i = 0; i < refs.n; i++) {
			char *ref = x_attr(refs.v[i], "NameReference");
			objs.n = 0;
			if (has_ancestor(refs.v[i], para))
				attr_collect((xmlNodePtr)x->doc, "Name", ref, &objs);
			for (uint32_t k = 0; k < objs.n; k++)
				sel_set(&out, node_id(x, objs.v[k]), 1);
			xmlFree(ref);
		}
	}
	if (!out.n)
		sel_set(&out, id, 1);
	s = sel_new(x, out.ids, out.n);
	free(out.ids);
	free(refs.v);
	free(objs.v);
	xmlFree(name);
	return s;
}

/* ---- NOSelection ---- */

static NSel *sel_of(NOSelectionHandler *h)
{
	if (!h)
		return NULL;
	h->mError = 0;
	if (!live_is(h->mPtr, K_SELECTION)) {
		h->mError = E_ARG;
		return NULL;
	}
	return h->mPtr;
}

static NSel *sel_at(NOSelectionHandler *h, uint32_t i)
{
	NSel *s = sel_of(h);
	if (s && i >= s->n) {
		h->mError = E_ARG;
		return NULL;
	}
	return s;
}

EXPORT void NOSelection_delete(NOSelectionHandler *h)
{
	NSel *s = sel_of(h);
	if (!s)
		return;
	live_del(s);
	free(s->ids);
	free(s);
	h->mPtr = NULL;
}

EXPORT uint32_t NOSelection_getNumberOfSelectedObjects(NOSelectionHandler *h)
{
	NSel *s = sel_of(h);
	return s ? s->n : 0;
}

EXPORT uint32_t NOSelection_getSelectedObjectID(NOSelectionHandler *h, uint32_t i)
{
	NSel *s = sel_at(h, i);
	return s ? s->ids[i] : 0;
}

EXPORT void NOSelection_getSelectedObject(NOSelectionHandler *h, uint32_t i, NOXHandler *out)
{
	NSel *s = sel_at(h, i);
	xmlNodePtr n = s && live_is(s->doc, K_XDOC) ? node_by_id(s->doc, s->ids[i]) : NULL;
	if (s && !n)
		h->mError = E_ARG;
	if (out)
		*out = n ? xh_make(s->doc, n) : xh_err(h ? h->mError : E_ARG);
}

EXPORT uint32_t NOSelection_hasObject(NOSelectionHandler *h, uint32_t id)
{
	NSel *s = sel_of(h);
	return s && sel_find(s, id) >= 0;
}

EXPORT void NOSelection_removeObjectFromSelection(NOSelectionHandler *h, uint32_t i)
{
	NSel *s = sel_at(h, i);
	if (s)
		sel_drop(s, i);
}

/* ---- undo / redo ---- */

/* Copies node ids (_private) from one tree to its copy. */
static void ids_copy(xmlNodePtr d, xmlNodePtr s)
{
	for (; d && s; d = d->next, s = s->next) {
		d->_private = s->_private;
		if (d->type == XML_ELEMENT_NODE)
			ids_copy(d->children, s->children);
	}
}

static xmlDocPtr doc_copy(xmlDocPtr s)
{
	xmlDocPtr d = xmlCopyDoc(s, 1);
	if (d) {
		d->_private = s->_private;
		ids_copy(d->children, s->children);
	}
	return d;
}

/* Checkpoints: undo[0, pos) are undo states (latest last), undo[pos, nundo) redo states (next first). */
EXPORT void NOPage_checkpoint(NOHandler *h)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (!x)
		return;
	while (x->nundo > x->pos)
		xmlFreeDoc(x->undo[--x->nundo]);
	x->undo = realloc(x->undo, (x->nundo + 1) * sizeof *x->undo);
	x->undo[x->nundo++] = doc_copy(x->doc);
	x->pos = x->nundo;
}

/* Swaps the page's DOM with a stored state. */
static uint32_t step(NOHandler *h, int back)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (!x || (back ? x->pos == 0 : x->pos == x->nundo))
		return 0;
	int i = back ? --x->pos : x->pos++;
	xmlDocPtr d = x->undo[i];
	x->undo[i] = x->doc;
	x->doc = d;
	x_dirty(x);
	return 1;
}

EXPORT uint32_t NOPage_undo(NOHandler *h) { return step(h, 1); }
EXPORT uint32_t NOPage_redo(NOHandler *h) { return step(h, 0); }

/* ---- composition ---- */

EXPORT void NOPage_copyResourcesFrom(NOHandler *h, NOHandler *o)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	Package *src = x ? pkg_of(o) : NULL;
	if (!src || !part_of(o)) {
		if (x)
			h->mError = o && o->mError ? o->mError : E_ARG;
		return;
	}
	static const uint32_t types[] = { PT_Font, PT_Image };
	uint32_t ids[1024];
	for (int t = 0; t < 2; t++) {   /* parts of another package are copied, the same one's linked */
		uint32_t k = pkg_page_resources(src, o->mID, types[t], ids, 1024);
		for (uint32_t i = 0; i < k; i++)
			pkg_copy_part(x->pkg, src, ids[i], x->part);
	}
	x->pkg->dirty = 1;
}

/* A deep copy of n appended to parent (which may be in another document), namespaces taken from
 * the new place. */
static xmlNodePtr clone(xmlNodePtr n, xmlNodePtr parent)
{
	xmlNodePtr k = NULL;
	if (xmlDOMWrapCloneNode(NULL, n->doc, n, &k, parent->doc, parent, 1, 0) || !k)
		return NULL;
	return xmlAddChild(parent, k);
}

/* Rewrites the font/image references of copied markup for the page it now lives on, bringing
 * each part over once (map: source id → id here). */
static void refs_rebase(XDoc *x, xmlNodePtr n, Package *src, const char *sname, uint32_t *map)
{
	static const char *attrs[] = { "FontUri", "ImageSource" };
	Part *dp = pkg_part(x->pkg, x->part);
	for (xmlNodePtr c = n; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE)
			continue;
		for (int i = 0; i < 2; i++) {
			char *v = x_attr(c, attrs[i]);
			if (v && v[0] != '{') {
				char *frag = strchr(v, '#'), *abs, *rel;
				if (frag)
					*frag = 0;
				uint32_t sid = (abs = uri_resolve(sname, v)) ? pkg_find(src, abs) : 0;
				uint32_t nid = 0;
				if (sid && sid < 65536)
					nid = map[sid] ? map[sid] : (map[sid] = pkg_copy_part(x->pkg, src, sid, x->part));
				Part *np = nid ? pkg_part(x->pkg, nid) : NULL;
				if (np && (rel = uri_relative(dp->name, np->name))) {
					size_t len = strlen(rel) + (frag ? strlen(frag + 1) + 2 : 1);
					char *nv = malloc(len);
					snprintf(nv, len, frag ? "%s#%s" : "%s", rel, frag ? frag + 1 : "");
					xmlSetProp(c, (const xmlChar *)attrs[i], (const xmlChar *)nv);
					free(nv);
					free(rel);
				}
				free(abs);
			}
			xmlFree(v);
		}
		refs_rebase(x, c->children, src, sname, map);
	}
}

EXPORT NOXHandler NOPage_copyPageOnTop(NOHandler *h, NOHandler o)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (!x)
		return xh_err(h->mError);
	XDoc *ox = xdoc_of(&o);
	xmlNodePtr oroot = ox ? xmlDocGetRootElement(ox->doc) : NULL;
	Part *op = ox ? pkg_part(ox->pkg, ox->part) : NULL;
	if (!oroot || !op) {
		h->mError = o.mError ? o.mError : E_ARG;
		return xh_err(h->mError);
	}
	xmlNodePtr cv = xmlNewDocNode(x->doc, root->ns, (const xmlChar *)"Canvas", NULL);
	xmlAddChild(root, cv);   /* last, so a page copied onto itself stops at it */
	for (xmlNodePtr c = oroot->children; c && c != cv; c = c->next) {
		xmlNodePtr k = c->type == XML_ELEMENT_NODE ? clone(c, cv) : NULL;
		if (k && NODE_IS(c, "FixedPage.Resources"))
			xmlNodeSetName(k, (const xmlChar *)"Canvas.Resources");
	}
	uint32_t *map = calloc(65536, sizeof *map);
	refs_rebase(x, cv->children, ox->pkg, op->name, map);
	free(map);
	x_dirty(x);
	return xh_make(x, cv);
}

/* Replaces every {StaticResource key} attribute under n by a property element holding a copy of
 * the resource; returns how many references could not be resolved. */
static int inline_refs(XDoc *x, xmlNodePtr n)
{
	int missing = 0;
	xmlAttrPtr a = n->properties;
	while (a) {
		xmlAttrPtr next = a->next;
		xmlChar *v = xmlNodeGetContent((xmlNodePtr)a);
		xmlNodePtr r = v && v[0] == '{' ? res_find(x, n, (const char *)v) : NULL;
		if (r) {
			char name[96];
			snprintf(name, sizeof name, "%s.%s", (const char *)n->name, (const char *)a->name);
			xmlNodePtr pe = xmlNewDocNode(x->doc, n->ns, (const xmlChar *)name, NULL), at;
			xmlAddChild(n, pe);
			xmlNodePtr k = clone(r, pe);
			for (xmlAttrPtr ka = k->properties; ka; ka = ka->next)
				if (!strcmp((const char *)ka->name, "Key")) {
					xmlRemoveProp(ka);
					break;
				}
			for (xmlNsPtr *d = &k->nsDef; *d; d = &(*d)->next)
				if (!strcmp((const char *)(*d)->href, NS_KEY)) {
					xmlNsPtr gone = *d;
					*d = gone->next;
					gone->next = NULL;
					xmlFreeNs(gone);
					break;
				}
			xmlUnlinkNode(pe);
			at = n->children;   /* after the other property elements */
			while (at && (at->type != XML_ELEMENT_NODE || strchr((const char *)at->name, '.')))
				at = at->next;
			if (at)
				xmlAddPrevSibling(at, pe);
			else
				xmlAddChild(n, pe);
			xmlRemoveProp(a);
		} else if (v && v[0] == '{')
			missing++;
		xmlFree(v);
		a = next;
	}
	for (xmlNodePtr c = n->children; c; c = c->next) {
		const char *dot = c->type == XML_ELEMENT_NODE ? strrchr((const char *)c->name, '.') : NULL;
		if (c->type == XML_ELEMENT_NODE && !(dot && !strcmp(dot, ".Resources")))
			missing += inline_refs(x, c);
	}
	return missing;
}

static void drop_resources(xmlNodePtr n)
{
	for (xmlNodePtr c = n->children, next; c; c = next) {
		next = c->next;
		const char *dot = c->type == XML_ELEMENT_NODE ? strrchr((const char *)c->name, '.') : NULL;
		if (dot && !strcmp(dot, ".Resources")) {
			xmlUnlinkNode(c);
			xmlFreeNode(c);
		} else if (c->type == XML_ELEMENT_NODE)
			drop_resources(c);
	}
}

EXPORT void NOPage_normalizeContentStream(NOHandler *h)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	if (!x)
		return;
	if (!inline_refs(x, root))
		drop_resources(root);
	x_dirty(x);
}

EXPORT uint32_t NOPage_flattenTransparency(NOHandler *h)
{
	xmlNodePtr root;
	XDoc *x = page_x(h, &root);
	uint32_t count = 0;
	if (!x)
		return 0;
	NodeList l = { 0 };
	objs_collect(root, &l);
	for (uint32_t i = 0; i < l.n; i++)
		count += flatten(x, l.v[i]);
	free(l.v);
	if (count)
		x_dirty(x);
	return count;
}
