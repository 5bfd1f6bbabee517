/* Part of the stand-in for the native XPS engine (libDravoTia.so): finding, selecting and
 * replacing the text of Glyphs runs (their UnicodeString), text selections, and resolving
 * links to named elements. */
#include "engine.h"
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ft2build.h>
#include FT_FREETYPE_H

/* Exported by the core's vector entry points. */
void NOVector_addPartID(NOVectorHandler *h, uint16_t id);
uint32_t NOVector_size(NOVectorHandler *h);
uint16_t NOVector_getPartIDAtIndex(NOVectorHandler *h, uint32_t i);

/* A text selection: (Glyphs id, its matrix, box of the matched characters, matched text). */
typedef struct { uint32_t id; doubleMatrixC m; doubleRectC box; char *text; } TItem;
typedef struct { TItem *v; uint32_t n; } TSel;

static void ts_clear(TSel *t)
{
	for (uint32_t i = 0; i < t->n; i++)
		free(t->v[i].text);
	free(t->v);
	t->v = NULL;
	t->n = 0;
}

static void ts_add(TSel *t, uint32_t id, doubleMatrixC m, doubleRectC box, const char *text, size_t len)
{
	t->v = realloc(t->v, (t->n + 1) * sizeof *t->v);
	TItem *e = &t->v[t->n++];
	e->id = id;
	e->m = m;
	e->box = box;
	e->text = strndup(text, len);
}

static void ts_copy(TSel *dst, const TSel *src)
{
	if (dst == src)
		return;
	ts_clear(dst);
	for (uint32_t i = 0; i < src->n; i++)
		ts_add(dst, src->v[i].id, src->v[i].m, src->v[i].box, src->v[i].text, strlen(src->v[i].text));
}

static TSel *ts_new(void)
{
	TSel *t = calloc(1, sizeof *t);
	live_add(t, K_TEXTSEL);
	return t;
}

/* The DOM of a FixedPage handler, with its text selection made on demand. */
static XDoc *page_x(NOHandler *h)
{
	XDoc *x = xdoc_of(h);
	xmlNodePtr r = x ? xmlDocGetRootElement(x->doc) : NULL;
	if (x && (!r || strcmp((const char *)r->name, "FixedPage"))) {
		h->mError = E_ARG;
		return NULL;
	}
	if (x && !x->tsel)
		x->tsel = calloc(1, sizeof(TSel));
	return x;
}

static TSel *ts_of(NOVoidHandler *h)
{
	h->mError = 0;
	if (live_is(h->mPtr, K_TEXTSEL))
		return h->mPtr;
	h->mError = E_ARG;
	return NULL;
}

/* The text of a run, after the "{}" escape; *skip = the escape's length. */
static char *run_text(xmlNodePtr g, int *skip)
{
	char *s = x_attr(g, "UnicodeString");
	*skip = s && !strncmp(s, "{}", 2) ? 2 : 0;
	return s;
}

static int cps(const char *s, size_t n)   /* code points in the first n bytes */
{
	int c = 0;
	for (size_t i = 0; i < n && s[i]; i++)
		c += ((unsigned char)s[i] & 0xC0) != 0x80;
	return c;
}

/* Visits the Glyphs runs drawn on a page in markup order (not those inside property elements,
 * e.g. resources); stops when f returns non-zero. */
typedef int (*run_fn)(XDoc *x, xmlNodePtr g, void *ctx);

static int walk(XDoc *x, xmlNodePtr n, run_fn f, void *ctx)
{
	for (xmlNodePtr c = n->children; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE || strchr((const char *)c->name, '.'))
			continue;
		if (!strcmp((const char *)c->name, "Glyphs") ? f(x, c, ctx) : walk(x, c, f, ctx))
			return 1;
	}
	return 0;
}

/* Finding: every non-overlapping match, or only the want-th (want >= 0). */
typedef struct { const char *find; TSel *t; long want, seen; } Find;

static int find_run(XDoc *x, xmlNodePtr g, void *ctx)
{
	Find *f = ctx;
	int skip, done = 0;
	char *s = run_text(g, &skip);
	size_t len = strlen(f->find);
	for (char *p = s ? strstr(s + skip, f->find) : NULL; p && !done; p = strstr(p + len, f->find)) {
		if (f->want < 0 || f->seen == f->want) {
			doubleRectC box;
			int from = cps(s + skip, p - s - skip);
			glyphs_box(x, g, from, from + cps(p, len), &box);
			ts_add(f->t, node_id(x, g), node_ctm(g), box, p, len);
			done = f->want >= 0;
		}
		f->seen++;
	}
	xmlFree(s);
	return done;
}

static uint32_t find_text(NOHandler *h, const char *text, long want)
{
	XDoc *x = page_x(h);
	if (!x)
		return 0;
	TSel *t = x->tsel;
	ts_clear(t);
	char *find = cstr(text);
	if (find && *find) {
		Find f = { find, t, want, 0 };
		walk(x, xmlDocGetRootElement(x->doc), find_run, &f);
	} else
		h->mError = E_ARG;
	free(find);
	return t->n;
}

EXPORT uint32_t NOPage_findAndSelectText(NOHandler *h, const char *text, uint32_t n)
{
	return find_text(h, text, n) > 0;
}

EXPORT uint32_t NOPage_findAndSelectTextAll(NOHandler *h, const char *text)
{
	return find_text(h, text, -1);
}

EXPORT uint32_t NOPage_hasTextSelection(NOHandler *h)
{
	XDoc *x = page_x(h);
	return x && ((TSel *)x->tsel)->n > 0;
}

EXPORT void NOPage_clearTextSelection(NOHandler *h)
{
	XDoc *x = page_x(h);
	if (x)
		ts_clear(x->tsel);
}

EXPORT uint32_t NOPage_getIDForTextSelection(NOHandler *h)
{
	XDoc *x = page_x(h);
	TSel *t = x ? x->tsel : NULL;
	return t && t->n ? t->v[0].id : 0;
}

EXPORT NOVoidHandler NOPage_getTextSelection(NOHandler *h)
{
	NOVoidHandler r = { NULL, 0 };
	XDoc *x = page_x(h);
	if (x)
		ts_copy(r.mPtr = ts_new(), x->tsel);
	return r;
}

/* The marquee: whole runs whose boxes meet the rectangle. */
static int marquee_run(XDoc *x, xmlNodePtr g, void *ctx)
{
	doubleRectC *r = ctx, b;
	int skip;
	char *s = run_text(g, &skip);
	if (s && glyphs_box(x, g, 0, -1, &b) && b.mLeft <= r->mRight && b.mRight >= r->mLeft
			&& b.mTop <= r->mBottom && b.mBottom >= r->mTop)
		ts_add(x->tsel, node_id(x, g), node_ctm(g), b, s + skip, strlen(s + skip));
	xmlFree(s);
	return 0;
}

EXPORT void NOPage_selectTextMarquee(NOHandler *h, doubleRectC r)
{
	XDoc *x = page_x(h);
	if (!x)
		return;
	ts_clear(x->tsel);
	walk(x, xmlDocGetRootElement(x->doc), marquee_run, &r);
}

/* The Glyphs element with that id on the page, else error 1. */
static xmlNodePtr run_by_id(NOHandler *h, XDoc *x, uint32_t id)
{
	xmlNodePtr g = x ? node_by_id(x, id) : NULL;
	if (x && (!g || strcmp((const char *)g->name, "Glyphs"))) {
		h->mError = E_ARG;
		return NULL;
	}
	return g;
}

EXPORT void NOPage_getTextProperties(NOHandler *h, uint32_t id, double *x1, double *y1, double *x2,
	double *y2, double *x3, double *y3, double *x4, double *y4, double *size)
{
	XDoc *x = page_x(h);
	xmlNodePtr g = run_by_id(h, x, id);
	doubleRectC b = { 0, 0, 0, 0 };
	if (g && !glyphs_box(x, g, 0, -1, &b))
		h->mError = E_ARG;
	/* clockwise from the top left */
	*x1 = *x4 = b.mLeft;
	*x2 = *x3 = b.mRight;
	*y1 = *y2 = b.mTop;
	*y3 = *y4 = b.mBottom;
	*size = g ? x_num(g, "FontRenderingEmSize", 0) : 0;
}

/* Replaces every match in a run's text; returns how many (the run is left alone when dry). */
static uint32_t replace_run(XDoc *x, xmlNodePtr g, const char *find, const char *with, int dry)
{
	int skip;
	char *s = run_text(g, &skip);
	size_t fl = strlen(find), wl = strlen(with);
	uint32_t n = 0;
	for (char *p = s ? strstr(s + skip, find) : NULL; p; p = strstr(p + fl, find))
		n++;
	if (n && !dry) {
		char *out = malloc(strlen(s) + n * wl + 3), *o = out + 2, *v = o;
		const char *q = s + skip;
		for (char *p; (p = strstr(q, find)); q = p + fl) {
			memcpy(o, q, p - q);
			o += p - q;
			o = stpcpy(o, with);
		}
		strcpy(o, q);
		if (skip || *v == '{')            /* the escape stays, or is needed before a '{' */
			memcpy(v = out, "{}", 2);
		xmlSetProp(g, BAD_CAST "UnicodeString", BAD_CAST v);
		xmlUnsetProp(g, BAD_CAST "Indices");
		if (x->tsel)
			ts_clear(x->tsel);
		x_dirty(x);
		free(out);
	}
	xmlFree(s);
	return n;
}

EXPORT void NOPage_replaceText(NOHandler *h, uint32_t id, const char *search, const char *replace)
{
	XDoc *x = page_x(h);
	xmlNodePtr g = run_by_id(h, x, id);
	char *find = cstr(search), *with = cstr(replace);
	if (g && (!find || !*find))
		h->mError = E_ARG;
	else if (g && !replace_run(x, g, find, with ? with : "", 0))
		h->mError = E_NOTHING;
	free(find);
	free(with);
}

/* The font part of a run (FontUri against the page's part name); 0 if none. */
static uint32_t run_font(XDoc *x, xmlNodePtr g)
{
	char *uri = x_attr(g, "FontUri"), *name = uri ? uri_resolve(pkg_part(x->pkg, x->part)->name, uri) : NULL;
	uint32_t id = name ? pkg_find(x->pkg, name) : 0;
	xmlFree(uri);
	free(name);
	return id;
}

/* 1 when the font part has a glyph for every character of the UTF-8 text. */
static int font_draws(Package *p, uint32_t font, const char *text)
{
	static FT_Library lib;
	size_t len;
	unsigned char *data = font_bytes(p, font, &len);
	FT_Face face;
	int ok = 0;
	if (data && (lib || !FT_Init_FreeType(&lib)) && !FT_New_Memory_Face(lib, data, len, 0, &face)) {
		ok = 1;
		for (const unsigned char *s = (const unsigned char *)text; *s && ok; ) {
			int n = *s < 0x80 ? 1 : *s < 0xE0 ? 2 : *s < 0xF0 ? 3 : 4;
			FT_ULong c = n == 1 ? *s : *s & (0x7F >> n);
			for (int i = 1; i < n && s[i]; i++)
				c = c << 6 | (s[i] & 0x3F);
			s += n;
			ok = FT_Get_Char_Index(face, c) != 0;
		}
		FT_Done_Face(face);
	}
	free(data);
	return ok;
}

typedef struct { const char *find, *with; NOVectorHandler *missing; int dry; uint32_t count; } Replace;

static int replace_each(XDoc *x, xmlNodePtr g, void *ctx)
{
	Replace *r = ctx;
	int skip;
	char *s = run_text(g, &skip);
	int hit = s && strstr(s + skip, r->find);
	xmlFree(s);
	if (!hit)
		return 0;
	uint32_t font = run_font(x, g), i = 0, n = NOVector_size(r->missing);
	if (font && font_draws(x->pkg, font, r->with))
		r->count += replace_run(x, g, r->find, r->with, r->dry);
	else if (font) {                     /* listed once */
		while (i < n && NOVector_getPartIDAtIndex(r->missing, i) != font)
			i++;
		if (i == n)
			NOVector_addPartID(r->missing, font);
	}
	return 0;
}

EXPORT uint32_t NODocument_searchAndReplaceText(NOHandler *h, const char *search, const char *replace,
	NOVectorHandler missing, uint32_t dry)
{
	Package *p = pkg_of(h);
	Part *d = p ? part_of(h) : NULL;
	char *find = cstr(search), *with = cstr(replace);
	Replace r = { find, with ? with : "", &missing, dry != 0, 0 };
	if (p && (!d || d->type != PT_FixedDocument || !find || !*find))
		h->mError = E_ARG;
	else if (p) {
		uint32_t n = pkg_pages(p, h->mID, NULL, 0), *pages = calloc(n + 1, sizeof *pages);
		pkg_pages(p, h->mID, pages, n);
		for (uint32_t i = 0; i < n; i++) {
			XDoc *x = pkg_xml(p, pages[i]);
			if (x)
				walk(x, xmlDocGetRootElement(x->doc), replace_each, &r);
		}
		free(pages);
	}
	free(find);
	free(with);
	return r.count;
}

/* The first element of a subtree whose Name is that name. */
static xmlNodePtr by_name(xmlNodePtr n, const char *name)
{
	for (xmlNodePtr c = n; c; c = c->next) {
		if (c->type != XML_ELEMENT_NODE)
			continue;
		char *v = x_attr(c, "Name");
		int hit = v && !strcmp(v, name);
		xmlFree(v);
		xmlNodePtr f = hit ? c : by_name(c->children, name);
		if (f)
			return f;
	}
	return NULL;
}

/* Does the reference (against the document or the page itself) name this page? */
static int names_page(const char *ref, const char *doc, const char *page)
{
	char *a = uri_resolve(doc, ref), *b = uri_resolve(page, ref);
	int hit = (a && !strcasecmp(a, page)) || (b && !strcasecmp(b, page));
	free(a);
	free(b);
	return hit;
}

EXPORT uint32_t NODocument_resolveLink(NOHandler *h, const char *link, uint16_t *page, uint32_t *object)
{
	Package *p = pkg_of(h);
	Part *d = p ? part_of(h) : NULL;
	char *ref = cstr(link), *hash = ref ? strchr(ref, '#') : NULL, *name = hash ? hash + 1 : ref;
	uint32_t found = 0;
	*page = 0;
	*object = 0;
	if (hash)
		*hash = 0;
	if (p && (!d || d->type != PT_FixedDocument || !name || !*name))
		h->mError = E_ARG;
	else if (p) {
		uint32_t n = pkg_pages(p, h->mID, NULL, 0), *pages = calloc(n + 1, sizeof *pages);
		pkg_pages(p, h->mID, pages, n);
		for (uint32_t i = 0; i < n && !found; i++) {
			XDoc *x = hash && *ref && !names_page(ref, d->name, pkg_part(p, pages[i])->name)
				? NULL : pkg_xml(p, pages[i]);
			xmlNodePtr e = x ? by_name(xmlDocGetRootElement(x->doc), name) : NULL;
			if (e) {
				*page = pages[i];
				*object = node_id(x, e);
				found = 1;
			}
		}
		free(pages);
	}
	free(ref);
	return found;
}

/* NOTextSelection: a handed-out copy of a page's text selection. */
EXPORT NOVoidHandler NOTextSelection_new(void)
{
	NOVoidHandler r = { ts_new(), 0 };
	return r;
}

EXPORT void NOTextSelection_delete(NOVoidHandler *h)
{
	TSel *t = ts_of(h);
	if (t) {
		live_del(t);
		ts_clear(t);
		free(t);
		h->mPtr = NULL;
	}
}

EXPORT void NOTextSelection_copy(NOVoidHandler *h, NOVoidHandler from)
{
	TSel *t = ts_of(h);
	if (t && !live_is(from.mPtr, K_TEXTSEL))
		h->mError = E_ARG;
	else if (t)
		ts_copy(t, from.mPtr);
}

EXPORT uint32_t NOTextSelection_getNumberOfSelections(NOVoidHandler *h)
{
	TSel *t = ts_of(h);
	return t ? t->n : 0;
}

/* The i-th entry, else error 1 and NULL. */
static TItem *ts_item(NOVoidHandler *h, uint32_t i)
{
	TSel *t = ts_of(h);
	if (t && i >= t->n)
		h->mError = E_ARG;
	return t && i < t->n ? &t->v[i] : NULL;
}

EXPORT void NOTextSelection_getSelection(NOVoidHandler *h, uint32_t i, uint32_t *id, doubleMatrixC *m, doubleRectC *box)
{
	TItem *e = ts_item(h, i);
	if (e) {
		*id = e->id;
		*m = e->m;
		*box = e->box;
	}
}

EXPORT NOVoidHandler NOTextSelection_getSelectedTextPart(NOVoidHandler *h, uint32_t i)
{
	TItem *e = ts_item(h, i);
	return e ? str_new(e->text) : (NOVoidHandler){ NULL, E_ARG };
}
