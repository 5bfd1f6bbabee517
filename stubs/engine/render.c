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

/* Options of NOOptions_setOption, read from the core's options object. */
const char *opt_get(NOVoidHandler o, const char *key);

/* The package as libgxps sees it, from a temporary copy of its current bytes. */
typedef struct { GXPSFile *f; char *tmp; } Gx;

static void gx_close(Gx *g)
{
	if (g->f) g_object_unref(g->f);
	if (g->tmp) g_unlink(g->tmp);
	g_free(g->tmp);
	memset(g, 0, sizeof *g);
}

static uint32_t gx_open(Gx *g, Package *p)
{
	unsigned char *b = NULL;
	size_t n = 0;
	memset(g, 0, sizeof *g);
	if (pkg_write(p, &b, &n)) { free(b); return E_FORMAT; }
	g->tmp = g_build_filename(g_get_tmp_dir(), "dravotia-XXXXXX", NULL);
	int fd = g_mkstemp(g->tmp), ok = fd >= 0 && write(fd, b, n) == (ssize_t)n;
	if (fd >= 0) close(fd);
	free(b);
	if (ok) {
		GFile *gf = g_file_new_for_path(g->tmp);
		g->f = gxps_file_new(gf, NULL);
		g_object_unref(gf);
	}
	if (!g->f) { gx_close(g); return ok ? E_FORMAT : E_IO; }
	return 0;
}

/* A page by its position: document index in the sequence, page index in the document. */
typedef struct { uint32_t doc, page; } Ref;

/* The pages a handler stands for (package: all, document: its pages, page: itself), in order.
 * Returns the count with *out malloc'd; 0 and h->mError set when there are none. */
static uint32_t refs_of(NOHandler *h, Ref **out)
{
	Package *p = pkg_of(h);
	*out = NULL;
	if (!p) return 0;
	Part *part = h->mID ? part_of(h) : NULL;
	if (h->mID && (!part || (part->type != PT_FixedDocument && part->type != PT_FixedPage))) {
		h->mError = E_ARG;
		return 0;
	}
	uint32_t *docs = malloc((p->n + 1) * sizeof *docs), *pages = malloc((p->n + 1) * sizeof *pages);
	uint32_t nd = pkg_docs(p, docs, p->n), n = 0;
	Ref *r = malloc((p->n + 1) * sizeof *r);
	for (uint32_t d = 0; d < nd; d++) {
		uint32_t np = pkg_pages(p, docs[d], pages, p->n);
		for (uint32_t i = 0; i < np; i++)
			if (!part || docs[d] == h->mID || pages[i] == h->mID) r[n++] = (Ref){ d, i };
	}
	free(docs);
	free(pages);
	if (!n) { free(r); h->mError = part && part->type == PT_FixedPage ? E_ARG : E_NOTHING; return 0; }
	*out = r;
	return n;
}

static GXPSPage *gx_page(Gx *g, Ref r, double *w, double *h)
{
	GXPSDocument *d = gxps_file_get_document(g->f, r.doc, NULL);
	GXPSPage *pg = d ? gxps_document_get_page(d, r.page, NULL) : NULL;
	if (d) g_object_unref(d);
	if (pg) gxps_page_get_size(pg, w, h);
	return pg;
}

static int gx_draw(GXPSPage *pg, cairo_t *cr)
{
	GError *e = NULL; /* libgxps needs one to report a failure into */
	int ok = gxps_page_render(pg, cr, &e);
	if (e) g_error_free(e);
	g_object_unref(pg);
	return ok;
}

/* Renders one page (h is a page handler) into a w × hh ARGB32 buffer on white, the page rectangle
 * rect (page units; NULL: the whole page) scaled to fill it. buf NULL: a buffer is malloc'd into
 * *own. Returns the stride, 0 on error (h->mError set). */
static uint32_t raster(NOHandler *h, unsigned char *buf, uint32_t w, uint32_t hh, const doubleRectC *rect, uint32_t aa, unsigned char **own)
{
	Ref *r;
	Gx g;
	uint32_t err, stride = 0;
	double pw, ph;
	if (!refs_of(h, &r)) return 0;
	if (!w || !hh || (!buf && !own) || (rect && (rect->mRight <= rect->mLeft || rect->mBottom <= rect->mTop))) err = E_ARG;
	else if (!(err = gx_open(&g, pkg_of(h)))) {
		GXPSPage *pg = gx_page(&g, r[0], &pw, &ph);
		stride = cairo_format_stride_for_width(CAIRO_FORMAT_ARGB32, w);
		if (!buf) buf = *own = calloc(hh, stride);
		cairo_surface_t *s = cairo_image_surface_create_for_data(buf, CAIRO_FORMAT_ARGB32, w, hh, stride);
		cairo_t *cr = cairo_create(s);
		cairo_set_source_rgb(cr, 1, 1, 1);
		cairo_paint(cr);
		if (rect) {
			cairo_scale(cr, w / (rect->mRight - rect->mLeft), hh / (rect->mBottom - rect->mTop));
			cairo_translate(cr, -rect->mLeft, -rect->mTop);
		} else if (pg) cairo_scale(cr, w / pw, hh / ph);
		if (!aa) {
			cairo_font_options_t *fo = cairo_font_options_create();
			cairo_font_options_set_antialias(fo, CAIRO_ANTIALIAS_NONE);
			cairo_set_font_options(cr, fo);
			cairo_font_options_destroy(fo);
			cairo_set_antialias(cr, CAIRO_ANTIALIAS_NONE);
		}
		if (!pg || !gx_draw(pg, cr)) { err = E_FORMAT; stride = 0; }
		cairo_destroy(cr);
		cairo_surface_flush(s);
		cairo_surface_destroy(s);
		gx_close(&g);
	}
	free(r);
	h->mError = err;
	return stride;
}

EXPORT uint32_t NOPage_renderToImage(NOHandler *h, const char *buf, uint32_t w, uint32_t hh, uint32_t aa, uint32_t outline)
{
	return raster(h, (unsigned char *)buf, w, hh, NULL, aa, NULL);
}

EXPORT uint32_t NOPage_renderToImagePartial(NOHandler *h, const char *buf, uint32_t w, uint32_t hh, doubleRectC rect, uint32_t aa, uint32_t outline)
{
	return raster(h, (unsigned char *)buf, w, hh, &rect, aa, NULL);
}

/* The file name of a call, or NULL with error 4 when none is given. */
static char *out_name(NOHandler *h, const char *bytes)
{
	char *f = cstr(bytes);
	if (f && *f) return f;
	free(f);
	h->mError = E_NOTHING;
	return NULL;
}

EXPORT uint32_t NOPage_renderToTiff(NOHandler *h, const char *file, uint32_t w, uint32_t hh, uint32_t res, uint32_t aa)
{
	unsigned char *px = NULL, *row;
	char *f = out_name(h, file);
	uint32_t stride = f ? raster(h, NULL, w, hh, NULL, aa, &px) : 0;
	TIFF *t = stride ? TIFFOpen(f, "w") : NULL;
	if (stride && !t) { h->mError = E_IO; stride = 0; }
	if (t) {
		TIFFSetField(t, TIFFTAG_IMAGEWIDTH, w);
		TIFFSetField(t, TIFFTAG_IMAGELENGTH, hh);
		TIFFSetField(t, TIFFTAG_SAMPLESPERPIXEL, 3);
		TIFFSetField(t, TIFFTAG_BITSPERSAMPLE, 8);
		TIFFSetField(t, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_RGB);
		TIFFSetField(t, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
		TIFFSetField(t, TIFFTAG_COMPRESSION, COMPRESSION_LZW);
		TIFFSetField(t, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(t, 0));
		TIFFSetField(t, TIFFTAG_XRESOLUTION, (float)res);
		TIFFSetField(t, TIFFTAG_YRESOLUTION, (float)res);
		TIFFSetField(t, TIFFTAG_RESOLUTIONUNIT, RESUNIT_INCH);
		row = malloc(w * 3);
		for (uint32_t y = 0; y < hh && stride; y++) {
			/* Opaque on white, so the premultiplied ARGB words are plain RGB. */
			const uint32_t *src = (const uint32_t *)(px + (size_t)y * stride);
			for (uint32_t x = 0; x < w; x++) {
				row[3 * x] = src[x] >> 16;
				row[3 * x + 1] = src[x] >> 8;
				row[3 * x + 2] = src[x];
			}
			if (TIFFWriteScanline(t, row, y, 0) < 0) { h->mError = E_IO; stride = 0; }
		}
		free(row);
		TIFFClose(t);
	}
	free(px);
	free(f);
	return stride;
}

/* Where cairo's vector output goes: an open file or a growing buffer. */
typedef struct { FILE *f; unsigned char *b; size_t n, cap; } Sink;

static cairo_status_t sink_write(void *c, const unsigned char *data, unsigned int len)
{
	Sink *s = c;
	if (s->f) return fwrite(data, 1, len, s->f) == len ? CAIRO_STATUS_SUCCESS : CAIRO_STATUS_WRITE_ERROR;
	if (s->n + len > s->cap) {
		s->cap = (s->n + len) * 2;
		s->b = realloc(s->b, s->cap);
	}
	memcpy(s->b + s->n, data, len);
	s->n += len;
	return CAIRO_STATUS_SUCCESS;
}

/* PDF metadata from options: option name → cairo field. */
static const struct { const char *key; cairo_pdf_metadata_t field; } meta[] = {
	{ "Title", CAIRO_PDF_METADATA_TITLE }, { "Author", CAIRO_PDF_METADATA_AUTHOR },
	{ "Subject", CAIRO_PDF_METADATA_SUBJECT }, { "Keywords", CAIRO_PDF_METADATA_KEYWORDS },
	{ "Creator", CAIRO_PDF_METADATA_CREATOR },
};

/* Draws the handler's pages into an SVG (one page) or PDF (one PDF page each, 72/96 scale)
 * written to the file named by the bytes, or into *mem. Returns 1 on success. */
static uint32_t vector(NOHandler *h, const char *file, Sink *mem, int svg, NOProgressReporterHandler *pr, NOVoidHandler *opts)
{
	Sink fs = { 0 }, *out = mem ? mem : &fs;
	Ref *r = NULL;
	Gx g = { 0 };
	uint32_t n = 0, err = 0;
	char *f = mem ? NULL : out_name(h, file);
	if (!mem && !f) return 0;
	if (!(n = refs_of(h, &r))) { free(f); return 0; }
	if (f && !(fs.f = fopen(f, "wb"))) err = E_IO;
	else err = gx_open(&g, pkg_of(h));
	double k = svg ? 1 : 72.0 / 96, pw = 0, ph = 0;
	cairo_surface_t *s = NULL;
	for (uint32_t i = 0; i < n && !err; i++) {
		GXPSPage *pg = gx_page(&g, r[i], &pw, &ph);
		if (!pg) { err = E_FORMAT; break; }
		if (!s) {
			s = svg ? cairo_svg_surface_create_for_stream(sink_write, out, pw, ph)
				: cairo_pdf_surface_create_for_stream(sink_write, out, pw * k, ph * k);
			if (svg) cairo_svg_surface_set_document_unit(s, CAIRO_SVG_UNIT_PX);
			for (size_t m = 0; opts && !svg && m < sizeof meta / sizeof *meta; m++) {
				const char *v = opt_get(*opts, meta[m].key);
				if (v) cairo_pdf_surface_set_metadata(s, meta[m].field, v);
			}
		} else cairo_pdf_surface_set_size(s, pw * k, ph * k);
		cairo_t *cr = cairo_create(s);
		cairo_scale(cr, k, k);
		if (!gx_draw(pg, cr)) err = E_FORMAT;
		cairo_show_page(cr);
		cairo_destroy(cr);
		if (pr && pr->mFunction) ((progress_fn)pr->mFunction)(pr->mHandler, (i + 1) * 100 / n);
	}
	if (s) {
		cairo_surface_finish(s);
		if (!err && cairo_surface_status(s)) err = E_IO;
		cairo_surface_destroy(s);
	}
	if (fs.f && fclose(fs.f) && !err) err = E_IO;
	if (err && fs.f) remove(f);
	gx_close(&g);
	free(r);
	free(f);
	h->mError = err;
	return !err;
}

EXPORT uint32_t NOPage_exportToSVG(NOHandler *h, const char *file)
{
	return vector(h, file, NULL, 1, NULL, NULL);
}

EXPORT uint32_t NOPackage_exportToPDF(NOHandler *h, const char *file, NOProgressReporterHandler pr)
{
	return vector(h, file, NULL, 0, &pr, NULL);
}

EXPORT uint32_t NOPackage_exportToPDFWithOptions(NOHandler *h, const char *file, NOProgressReporterHandler pr, NOVoidHandler opts)
{
	return vector(h, file, NULL, 0, &pr, &opts);
}

EXPORT uint32_t NODocument_exportToPDF(NOHandler *h, const char *file, NOProgressReporterHandler pr)
{
	return vector(h, file, NULL, 0, &pr, NULL);
}

EXPORT uint32_t NODocument_exportToPDFInMemory(NOHandler *h, const char *buf, uint32_t size, uint32_t *pdfSize, NOProgressReporterHandler pr)
{
	Sink m = { 0 };
	uint32_t ok = vector(h, NULL, &m, 0, &pr, NULL);
	if (pdfSize) *pdfSize = (uint32_t)m.n;
	ok = ok && buf && size >= m.n;
	if (ok) memcpy((unsigned char *)buf, m.b, m.n);
	free(m.b);
	return ok;
}
