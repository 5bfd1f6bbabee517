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

/* Entry points of the core used to build a package from an image. */
NOHandler NOPackage_create(uint32_t emptyDoc, const char *name);
NOHandler NOPackage_getDocument(NOHandler *h, uint32_t n);
NOHandler NODocument_createPage(NOHandler *h);

static int write_file(const char *path, const unsigned char *b, size_t n)
{
	FILE *f = path ? fopen(path, "wb") : NULL;
	if (!f) return 0;
	int ok = fwrite(b, 1, n, f) == n;
	return fclose(f) == 0 && ok;
}

/* The package of a part handler whose part is of the given type. */
static Package *typed(NOHandler *h, uint32_t type)
{
	Package *p = pkg_of(h);
	Part *pt = p ? part_of(h) : NULL;
	if (!pt) return NULL;
	if (pt->type != type) { h->mError = E_ARG; return NULL; }
	return p;
}

static NOHandler handler(Package *p, uint32_t id, uint32_t type)
{
	NOHandler r = { p, id, type, 0 };
	return r;
}

/* ---- fonts ---- */

static FT_Library ft_lib(void)
{
	static FT_Library lib;
	if (!lib) FT_Init_FreeType(&lib);
	return lib;
}

/* A FreeType face over bytes that must outlive it. */
static FT_Face face_of(const unsigned char *b, size_t n)
{
	FT_Face f;
	return b && !FT_New_Memory_Face(ft_lib(), b, (FT_Long)n, 0, &f) ? f : NULL;
}

typedef struct { FT_Face face; unsigned char *data; } Font;

static int font_open(NOHandler *h, Font *f)
{
	size_t n;
	Package *p = typed(h, PT_Font);
	f->data = p ? font_bytes(p, h->mID, &n) : NULL;
	f->face = f->data ? face_of(f->data, n) : NULL;
	if (p && !f->face) { free(f->data); h->mError = E_FORMAT; }
	return f->face != NULL;
}

static void font_close(Font *f)
{
	FT_Done_Face(f->face);
	free(f->data);
}

static void put(NOHandler *h, NOVoidHandler *out, const char *s)
{
	if (!out || !str_put(*out, s ? s : "")) h->mError = E_ARG;
}

static void part_file_name(NOHandler *h, NOVoidHandler *out, uint32_t type)
{
	if (!typed(h, type)) return;
	const char *name = part_of(h)->name, *s = strrchr(name, '/');
	put(h, out, s ? s + 1 : name);
}

EXPORT NOHandler NOFont_new(NOHandler *h, uint16_t id)
{
	Package *p = pkg_of(h);
	Part *pt = p ? pkg_part(p, id) : NULL;
	if (p && (!pt || pt->type != PT_Font)) h->mError = E_ARG;
	NOHandler r = handler(h->mError ? NULL : p, h->mError ? 0 : id, PT_Font);
	r.mError = h->mError;
	return r;
}

EXPORT void NOFont_getFileName(NOHandler *h, NOVoidHandler *out) { part_file_name(h, out, PT_Font); }

EXPORT void NOFont_getFontFamilyName(NOHandler *h, NOVoidHandler *out)
{
	Font f;
	if (!font_open(h, &f)) return;
	put(h, out, f.face->family_name);
	font_close(&f);
}

EXPORT void NOFont_getFontStyleName(NOHandler *h, NOVoidHandler *out)
{
	Font f;
	if (!font_open(h, &f)) return;
	put(h, out, f.face->style_name);
	font_close(&f);
}

/* Next code point of UTF-8 text (advances *s); invalid bytes come out as themselves. */
static uint32_t utf8_next(const unsigned char **s)
{
	const unsigned char *p = *s;
	uint32_t c = *p++;
	int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
	if (more) c &= 0x3F >> more;
	for (; more && (*p & 0xC0) == 0x80; more--) c = c << 6 | (*p++ & 0x3F);
	*s = p;
	return c;
}

EXPORT uint32_t NOFont_hasGlyphsFor(NOHandler *h, const char *text)
{
	Font f;
	if (!font_open(h, &f)) return 0;
	char *t = cstr(text);
	const unsigned char *s = (const unsigned char *)t;
	uint32_t all = 1;
	while (all && *s) all = FT_Get_Char_Index(f.face, utf8_next(&s)) != 0;
	free(t);
	font_close(&f);
	return all;
}

EXPORT uint32_t NOFont_isRestricted(NOHandler *h)
{
	Font f;
	if (!font_open(h, &f)) return 0;
	uint32_t r = (FT_Get_FSType_Flags(f.face) & FT_FSTYPE_RESTRICTED_LICENSE_EMBEDDING) != 0;
	font_close(&f);
	return r;
}

EXPORT void NOFont_writeToFile(NOHandler *h, const char *file)
{
	size_t n;
	Package *p = typed(h, PT_Font);
	unsigned char *b = p ? font_bytes(p, h->mID, &n) : NULL;
	char *path = cstr(file);
	if (p && !write_file(path, b, b ? n : 0)) h->mError = E_IO;
	free(path);
	free(b);
}

/* Stores a plain font in the part; font_bytes (an XOR for .odttf) turns it back into the
 * part's stored form. */
EXPORT uint32_t NOFont_replaceWithFile(NOHandler *h, const char *file)
{
	size_t n;
	Package *p = typed(h, PT_Font);
	char *path = cstr(file);
	unsigned char *b = p ? read_file(path, &n) : NULL;
	free(path);
	if (!p) return 0;
	if (!b) { h->mError = E_IO; return 0; }
	FT_Face f = face_of(b, n);
	if (!f) { free(b); h->mError = E_FORMAT; return 0; }
	FT_Done_Face(f);
	pkg_set_bytes(p, h->mID, b, n);
	pkg_set_bytes(p, h->mID, font_bytes(p, h->mID, &n), n);
	return 1;
}

/* ---- images ---- */

/* NCommon.Image.Format, with each format's part extension and content type. */
enum { IF_unknown, IF_png, IF_tiff, IF_jpeg, IF_hdphoto };
static const struct { const char *ext, *ctype; } formats[] = {
	{ "bin", "application/octet-stream" }, { "png", "image/png" }, { "tif", "image/tiff" },
	{ "jpg", "image/jpeg" }, { "wdp", "image/vnd.ms-photo" } };
/* NCommon.Image.ColorType */
enum { IC_GRAY, IC_GRAYA, IC_PALETTE, IC_RGB, IC_ARGB, IC_CMYK };

typedef struct { uint32_t fmt, w, h, ctype, depth; double xres, yres; } ImgInfo;

static uint32_t be16(const unsigned char *b) { return b[0] << 8 | b[1]; }
static uint32_t be32(const unsigned char *b) { return (uint32_t)b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]; }

/* NCommon.Image.BitDepth of a sample size: B1, B2, B4, B8, B16. */
static uint32_t depth_code(uint32_t bits)
{
	uint32_t c = 0;
	while (c < 4 && (1u << c) < bits) c++;
	return c;
}

static void png_info(const unsigned char *b, size_t n, ImgInfo *i)
{
	static const uint8_t ct[7] = { IC_GRAY, IC_GRAY, IC_RGB, IC_PALETTE, IC_GRAYA, IC_RGB, IC_ARGB };
	if (n < 33) return;
	i->w = be32(b + 16), i->h = be32(b + 20);
	i->depth = depth_code(b[24]), i->ctype = ct[b[25] < 7 ? b[25] : 2];
	for (size_t o = 8; o + 12 <= n; o += 12 + be32(b + o)) {
		const unsigned char *c = b + o;
		if (!memcmp(c + 4, "IDAT", 4)) break;
		if (!memcmp(c + 4, "pHYs", 4) && be32(c) >= 9 && o + 17 <= n && c[16] == 1)
			i->xres = be32(c + 8) * 0.0254, i->yres = be32(c + 12) * 0.0254;
	}
}

static void jpeg_info(const unsigned char *b, size_t n, ImgInfo *i)
{
	for (size_t o = 2; o + 4 <= n && b[o] == 0xFF;) {
		uint32_t m = b[o + 1], len = be16(b + o + 2);
		const unsigned char *s = b + o + 4;
		if (m == 0xFF) { o++; continue; }
		if (m == 0x01 || (m >= 0xD0 && m <= 0xD8)) { o += 2; continue; }
		if (m == 0xDA || o + 2 + len > n) break;
		if (m == 0xE0 && len >= 16 && !memcmp(s, "JFIF", 5) && s[7]) {
			double k = s[7] == 2 ? 2.54 : 1;
			i->xres = be16(s + 8) * k, i->yres = be16(s + 10) * k;
		}
		if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC && len >= 8) {
			i->depth = depth_code(s[0]), i->h = be16(s + 1), i->w = be16(s + 3);
			i->ctype = s[5] == 1 ? IC_GRAY : s[5] == 4 ? IC_CMYK : IC_RGB;
		}
		o += 2 + len;
	}
}

/* libtiff over a buffer in memory. */
typedef struct { const unsigned char *b; toff_t n, pos; } Mem;
static tmsize_t m_read(thandle_t h, void *d, tmsize_t c)
{
	Mem *m = h;
	if (m->pos >= m->n) return 0;
	if ((toff_t)c > m->n - m->pos) c = m->n - m->pos;
	memcpy(d, m->b + m->pos, c);
	m->pos += c;
	return c;
}
static tmsize_t m_write(thandle_t h, void *d, tmsize_t c) { return 0; }
static toff_t m_seek(thandle_t h, toff_t o, int whence)
{
	Mem *m = h;
	return m->pos = whence == SEEK_SET ? o : whence == SEEK_CUR ? m->pos + o : m->n + o;
}
static int m_close(thandle_t h) { return 0; }
static toff_t m_size(thandle_t h) { return ((Mem *)h)->n; }
static int m_map(thandle_t h, void **d, toff_t *n) { return 0; }
static void m_unmap(thandle_t h, void *d, toff_t n) {}

static void tiff_info(const unsigned char *b, size_t n, ImgInfo *i)
{
	Mem m = { b, n, 0 };
	TIFF *t = TIFFClientOpen("image", "rm", &m, m_read, m_write, m_seek, m_close, m_size, m_map, m_unmap);
	if (!t) return;
	uint16_t bits = 1, spp = 1, photo = PHOTOMETRIC_RGB, unit = RESUNIT_INCH;
	float xr = 0, yr = 0;
	TIFFGetField(t, TIFFTAG_IMAGEWIDTH, &i->w);
	TIFFGetField(t, TIFFTAG_IMAGELENGTH, &i->h);
	TIFFGetFieldDefaulted(t, TIFFTAG_BITSPERSAMPLE, &bits);
	TIFFGetFieldDefaulted(t, TIFFTAG_SAMPLESPERPIXEL, &spp);
	TIFFGetField(t, TIFFTAG_PHOTOMETRIC, &photo);
	TIFFGetFieldDefaulted(t, TIFFTAG_RESOLUTIONUNIT, &unit);
	TIFFGetField(t, TIFFTAG_XRESOLUTION, &xr);
	TIFFGetField(t, TIFFTAG_YRESOLUTION, &yr);
	double k = unit == RESUNIT_CENTIMETER ? 2.54 : unit == RESUNIT_INCH ? 1 : 0;
	i->xres = xr * k, i->yres = yr * k, i->depth = depth_code(bits);
	i->ctype = photo <= PHOTOMETRIC_MINISBLACK ? (spp > 1 ? IC_GRAYA : IC_GRAY)
		: photo == PHOTOMETRIC_PALETTE ? IC_PALETTE : photo == PHOTOMETRIC_SEPARATED ? IC_CMYK
		: spp > 3 ? IC_ARGB : IC_RGB;
	TIFFClose(t);
}

/* Format by signature, else by content type; header fields where the format is readable. */
static uint32_t img_info(const unsigned char *b, size_t n, const char *ctype, ImgInfo *i)
{
	memset(i, 0, sizeof *i);
	if (n >= 8 && !memcmp(b, "\x89PNG\r\n\x1a\n", 8)) i->fmt = IF_png, png_info(b, n, i);
	else if (n >= 3 && b[0] == 0xFF && b[1] == 0xD8) i->fmt = IF_jpeg, jpeg_info(b, n, i);
	else if (n >= 4 && (!memcmp(b, "II*\0", 4) || !memcmp(b, "MM\0*", 4))) i->fmt = IF_tiff, tiff_info(b, n, i);
	else if (n >= 3 && !memcmp(b, "II\xBC", 3)) i->fmt = IF_hdphoto;
	for (uint32_t f = IF_png; !i->fmt && ctype && f <= IF_hdphoto; f++)
		if (!strcasecmp(ctype, formats[f].ctype)) i->fmt = f;
	if (i->xres <= 0) i->xres = 96;
	if (i->yres <= 0) i->yres = 96;
	return i->fmt;
}

/* The image part's bytes (malloc'd) and header; an unknown format is error 3. */
static unsigned char *image_of(NOHandler *h, ImgInfo *i, size_t *n)
{
	Package *p = typed(h, PT_Image);
	unsigned char *b = p ? pkg_bytes(p, h->mID, n) : NULL;
	if (p && !img_info(b, b ? *n : 0, part_of(h)->ctype, i)) { free(b); b = NULL; h->mError = E_FORMAT; }
	return b;
}

#define IMG_GET(name, rtype, field) EXPORT rtype NOImage_##name(NOHandler *h) \
	{ ImgInfo i; size_t n; unsigned char *b = image_of(h, &i, &n); free(b); return b ? i.field : 0; }
IMG_GET(getFormat, uint32_t, fmt)
IMG_GET(getWidthInPixels, uint32_t, w)
IMG_GET(getHeightInPixels, uint32_t, h)
IMG_GET(getColorType, uint32_t, ctype)
IMG_GET(getBitDepth, uint32_t, depth)
IMG_GET(getXResolution, double, xres)
IMG_GET(getYResolution, double, yres)

EXPORT NOHandler NOImage_new2(NOHandler *h, uint16_t id)
{
	Package *p = pkg_of(h);
	Part *pt = p ? pkg_part(p, id) : NULL;
	if (p && (!pt || pt->type != PT_Image)) h->mError = E_ARG;
	NOHandler r = handler(h->mError ? NULL : p, h->mError ? 0 : id, PT_Image);
	r.mError = h->mError;
	return r;
}

EXPORT uint32_t NOImage_getImageSize(NOHandler *h)
{
	size_t n = 0;
	Package *p = typed(h, PT_Image);
	free(p ? pkg_bytes(p, h->mID, &n) : NULL);
	return (uint32_t)n;
}

EXPORT void NOImage_getFileName(NOHandler *h, NOVoidHandler *out) { part_file_name(h, out, PT_Image); }

/* Copies as much of the image as fits in the buffer; returns the bytes copied. */
EXPORT uint32_t NOImage_getImageData(NOHandler *h, const char *buf, uint32_t size)
{
	size_t n;
	Package *p = typed(h, PT_Image);
	unsigned char *b = p ? pkg_bytes(p, h->mID, &n) : NULL;
	if (!p) return 0;
	if (!buf) { free(b); h->mError = E_ARG; return 0; }
	if (n > size) n = size;
	memcpy((unsigned char *)buf, b, n);
	free(b);
	return (uint32_t)n;
}

EXPORT void NOImage_writeImageToFile(NOHandler *h, const char *file)
{
	size_t n;
	Package *p = typed(h, PT_Image);
	unsigned char *b = p ? pkg_bytes(p, h->mID, &n) : NULL;
	char *path = cstr(file);
	if (p && !write_file(path, b, b ? n : 0)) h->mError = E_IO;
	free(path);
	free(b);
}

/* ---- adding fonts and images to a page ---- */

static Package *page_of(NOHandler *h)
{
	return typed(h, PT_FixedPage);
}

/* Adds bytes as /Resources/Fonts|Images/N.ext (as pkg_copy_part names them), a required
 * resource of the page; takes data. */
static uint32_t add_resource(Package *p, uint32_t page, const char *ext, uint32_t type, unsigned char *data, size_t n)
{
	char *name = pkg_unique_name(p, type == PT_Font ? "/Resources/Fonts" : "/Resources/Images", ext);
	uint32_t t, id = pkg_add(p, name, type_for_ext(name, &t), type, data, n);
	rels_add(p, page, REL_RES, id);
	free(name);
	return id;
}

/* A font or image file added to the page (error 2 unreadable, 3 not a font/image). */
static NOHandler add_file(NOHandler *h, const char *path, uint32_t type)
{
	size_t n;
	Package *p = page_of(h);
	unsigned char *b = p && path ? read_file(path, &n) : NULL;
	if (!p) return handler(NULL, 0, type);
	if (!b) { h->mError = E_IO; return handler(NULL, 0, type); }
	const char *ext, *dot = strrchr(path, '.');
	ImgInfo i;
	FT_Face f = type == PT_Font ? face_of(b, n) : NULL;
	if (f) {
		ext = dot && !strcasecmp(dot, ".otf") ? "otf" : "ttf";
		FT_Done_Face(f);
	}
	else if (type == PT_Image && img_info(b, n, NULL, &i)) ext = formats[i.fmt].ext;
	else { free(b); h->mError = E_FORMAT; return handler(NULL, 0, type); }
	return handler(p, add_resource(p, h->mID, ext, type, b, n), type);
}

/* A part of another package is copied in; one of this package only gains the relationship. */
static NOHandler add_part(NOHandler *h, NOHandler src, uint32_t type)
{
	Package *p = page_of(h), *sp = p ? typed(&src, type) : NULL;
	if (!p) return handler(NULL, 0, type);
	if (!sp) { h->mError = src.mError; return handler(NULL, 0, type); }
	return handler(p, pkg_copy_part(p, sp, src.mID, h->mID), type);
}

EXPORT NOHandler NOPage_addFont(NOHandler *h, NOHandler font) { return add_part(h, font, PT_Font); }
EXPORT NOHandler NOPage_addImage(NOHandler *h, NOHandler image) { return add_part(h, image, PT_Image); }

EXPORT NOHandler NOPage_addFontFile(NOHandler *h, const char *file)
{
	char *path = cstr(file);
	NOHandler r = add_file(h, path, PT_Font);
	free(path);
	return r;
}

EXPORT NOHandler NOPage_addImageFile(NOHandler *h, const char *file)
{
	char *path = cstr(file);
	NOHandler r = add_file(h, path, PT_Image);
	free(path);
	return r;
}

/* ---- fontconfig ---- */

/* The file of the best match for a family and style (malloc'd), or NULL. */
static char *font_match(const char *family, const char *style)
{
	FcChar8 *file;
	char *r = NULL;
	FcResult res;
	if (!FcInit()) return NULL;
	FcPattern *pat = FcPatternCreate();
	if (family && *family) FcPatternAddString(pat, FC_FAMILY, (const FcChar8 *)family);
	if (style && *style) FcPatternAddString(pat, FC_STYLE, (const FcChar8 *)style);
	FcConfigSubstitute(NULL, pat, FcMatchPattern);
	FcDefaultSubstitute(pat);
	FcPattern *m = FcFontMatch(NULL, pat, &res);
	if (m && FcPatternGetString(m, FC_FILE, 0, &file) == FcResultMatch) r = strdup((const char *)file);
	if (m) FcPatternDestroy(m);
	FcPatternDestroy(pat);
	return r;
}

static char *font_match_bytes(const char *family, const char *style)
{
	char *f = cstr(family), *s = cstr(style), *r = font_match(f, s);
	free(f);
	free(s);
	return r;
}

EXPORT NOHandler NOPage_addFontWithFamilyAndStyle(NOHandler *h, const char *family, const char *style)
{
	char *path = font_match_bytes(family, style);
	NOHandler r = add_file(h, path, PT_Font);
	if (!path && h->mError == E_IO) h->mError = E_ARG;
	free(path);
	return r;
}

EXPORT void NOUtility_getSuitableFontForFamilyAndStyle(NOVoidHandler *out, const char *family, const char *style, NOProgressReporterHandler rep)
{
	char *path = font_match_bytes(family, style);
	if (out && !str_put(*out, path ? path : "")) out->mError = E_ARG;
	if (rep.mFunction) ((progress_fn)rep.mFunction)(rep.mHandler, 100);
	free(path);
}

EXPORT uint32_t NOUtility_haveCachedFontList(void)
{
	FcFontSet *s = FcInit() ? FcConfigGetFonts(NULL, FcSetSystem) : NULL;
	return s && s->nfont > 0;
}

/* ---- a package made from an image ---- */

EXPORT NOHandler NOPackage_createFromImage(const char *file)
{
	size_t n;
	ImgInfo i;
	char *path = cstr(file), *out = NULL;
	unsigned char *b = path ? read_file(path, &n) : NULL;
	NOHandler h = handler(NULL, 0, 0);
	if (!b) h.mError = E_IO;
	else if (!img_info(b, n, NULL, &i) || !i.w || !i.h) { h.mError = E_FORMAT; free(b); }
	else {
		const char *dot = strrchr(path, '.'), *slash = strrchr(path, '/');
		size_t stem = dot && dot > (slash ? slash : path) ? (size_t)(dot - path) : strlen(path);
		out = malloc(stem + 5);
		memcpy(out, path, stem);
		strcpy(out + stem, ".xps");
		h = NOPackage_create(1, out);
	}
	free(path);
	free(out);
	if (h.mError || !b) return h;
	NOHandler doc = NOPackage_getDocument(&h, 0), page = NODocument_createPage(&doc);
	Package *p = pkg_of(&h);
	XDoc *x = doc.mError ? NULL : pkg_xml(p, page.mID);
	if (!x) { free(b); h.mError = E_NOTHING; return h; }
	uint32_t id = add_resource(p, page.mID, formats[i.fmt].ext, PT_Image, b, n);
	double w = i.w * 96.0 / i.xres, hh = i.h * 96.0 / i.yres;
	char num[2][32], rect[80], data[120];
	snprintf(num[0], 32, "%g", w), snprintf(num[1], 32, "%g", hh);
	snprintf(rect, sizeof rect, "0,0,%g,%g", w, hh);
	snprintf(data, sizeof data, "M 0,0 L %g,0 %g,%g 0,%g Z", w, w, hh, hh);
	xmlNodePtr root = xmlDocGetRootElement(x->doc);
	xmlSetProp(root, BAD_CAST "Width", BAD_CAST num[0]);
	xmlSetProp(root, BAD_CAST "Height", BAD_CAST num[1]);
	xmlNodePtr path_el = xmlNewChild(root, root->ns, BAD_CAST "Path", NULL);
	xmlSetProp(path_el, BAD_CAST "Data", BAD_CAST data);
	xmlNodePtr brush = xmlNewChild(xmlNewChild(path_el, root->ns, BAD_CAST "Path.Fill", NULL),
		root->ns, BAD_CAST "ImageBrush", NULL);
	xmlSetProp(brush, BAD_CAST "ImageSource", BAD_CAST pkg_part(p, id)->name);
	xmlSetProp(brush, BAD_CAST "Viewbox", BAD_CAST rect);
	xmlSetProp(brush, BAD_CAST "ViewboxUnits", BAD_CAST "Absolute");
	xmlSetProp(brush, BAD_CAST "Viewport", BAD_CAST rect);
	xmlSetProp(brush, BAD_CAST "ViewportUnits", BAD_CAST "Absolute");
	x_dirty(x);
	return h;
}
