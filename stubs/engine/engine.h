/* Stand-in for the native XPS engine (libDravoTia.so): the declarations its files share.
 * The real engine can't be had; this one does the work over libxml2, libzip, libgxps/cairo,
 * libtiff, FreeType and fontconfig (see ../../README.md). */
#ifndef ENGINE_H
#define ENGINE_H

#include <stdint.h>
#include <stddef.h>
#include <libxml/tree.h>
#include <ft2build.h>
#include FT_FREETYPE_H

#define EXPORT __attribute__((visibility("default")))

/* The handler structs, laid out as in src/DravoTia.cs. */
typedef struct { void *mPackage; uint32_t mID, mType, mError; } NOHandler;
typedef struct { void *mPtr; uint32_t mError; } NOVoidHandler;
typedef struct { void *mFunction, *mHandler; } NOProgressReporterHandler;
typedef struct { void *mPackage; uint32_t mID, mCursor, mError; } NOContentStreamNavigatorHandler;
typedef struct { void *mPtr; uint32_t mError; } NOSelectionHandler;
typedef struct { void *mDoc; uint32_t mType, mCursor, mError; } NOXHandler;
typedef struct { void *mPackage; void *mPtr; uint32_t mError; } NOVectorHandler;
typedef struct { uint32_t mTop, mLeft, mBottom, mRight; } UInt32RectC;
typedef struct { double mTop, mLeft, mBottom, mRight; } doubleRectC;
typedef struct { double xx, yx, xy, yy, x0, y0; } doubleMatrixC;

/* Error codes: bad index/argument, file, format, nothing to act on. */
enum { E_ARG = 1, E_IO = 2, E_FORMAT = 3, E_NOTHING = 4 };

/* NCommon.Part.Type codes. */
enum { PT_Unknown, PT_FixedDocumentSequence, PT_FixedDocument, PT_FixedPage, PT_Thumbnail,
	PT_CoreProperties, PT_ExtendedProperties, PT_ContentTypes, PT_PrintTicket, PT_Font, PT_Image,
	PT_Relationship, PT_PackageRelationship, PT_StoryFragments, PT_DocumentStructure,
	PT_ResourceDictionary, PT_ColorProfile, PT_UnknownResource };

/* Relationship types and namespaces. */
#define NS_XPS "http://schemas.microsoft.com/xps/2005/06"
#define NS_DS "http://schemas.microsoft.com/xps/2005/06/documentstructure"
#define NS_RELS "http://schemas.openxmlformats.org/package/2006/relationships"
#define NS_CT "http://schemas.openxmlformats.org/package/2006/content-types"
#define REL_FDS "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation"
#define REL_CORE "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"
#define REL_THUMB "http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail"
#define REL_RES "http://schemas.microsoft.com/xps/2005/06/required-resource"
#define REL_DS "http://schemas.microsoft.com/xps/2005/06/documentstructure"
#define REL_SF "http://schemas.microsoft.com/xps/2005/06/storyfragments"

/* Live objects: every pointer handed to C# is registered, so a stale or foreign one is refused. */
enum { K_PACKAGE = 1, K_XDOC, K_STRING, K_STRVEC, K_OPTIONS, K_MAP, K_TEXTSEL, K_SELECTION, K_VECTOR };
void live_add(void *p, int kind);
void live_del(void *p);
int live_is(const void *p, int kind);

/* NOString / NOStringVector / NOSelection objects. */
typedef struct { char *s; } NString;
typedef struct { char **v; uint32_t n; } NStrVec;
typedef struct { uint32_t *ids; uint32_t n; void *doc; } NSel; /* node ids of one page (doc = XDoc) */
NOVoidHandler str_new(const char *s);
const char *str_get(NOVoidHandler h);          /* NULL for a bad handler */
int str_put(NOVoidHandler h, const char *s);   /* writes into the caller's string; 0 if bad */
void strvec_push(NStrVec *v, const char *s);
char *cstr(const char *bytes);                 /* C# byte[] (may be NULL) → malloc'd C string */
NOSelectionHandler sel_new(void *doc, const uint32_t *ids, uint32_t n);
const char *options_get(NOVoidHandler h, const char *key);   /* NOOptions value or NULL */
uint32_t vec_fill(NOVectorHandler h, const uint32_t *ids, uint32_t n); /* NOVector := ids; returns n */

struct Package;
/* One XML part's live DOM. Node ids live in node->_private (1…, per part). */
typedef struct XDoc {
	struct Package *pkg;
	uint32_t part;
	xmlDocPtr doc;
	uintptr_t next;        /* last node id given */
	NSel sel;              /* object selection of a page */
	void *tsel;            /* text selection of a page (owned by text.c, freed by tsel_free) */
	xmlDocPtr *undo;       /* checkpoints (owned by objects.c) */
	int nundo, pos;
} XDoc;

void tsel_free(void *tsel);

typedef struct Part {
	char *name;            /* absolute part name, e.g. "/Documents/1/Pages/1.fpage" */
	char *ctype;           /* content type */
	uint32_t type;         /* PT_* */
	unsigned char *data;   /* raw bytes, used until the part is parsed as XML */
	size_t size;
	XDoc *x;               /* the DOM once parsed */
} Part;

typedef struct Package {
	Part **parts;          /* id i is parts[i-1] */
	uint32_t n;
	char *filename;
	int dirty;
} Package;

/* Handlers. pkg_of, part_of, xdoc_of and xnode set h->mError to 0, then to a code on failure, returning NULL. */
Package *pkg_of(NOHandler *h);                    /* the package of any part handler */
Part *part_of(NOHandler *h);                      /* the part the handler names */
XDoc *xdoc_of(NOHandler *h);                      /* that part's DOM (parsed on demand) */
xmlNodePtr xnode(NOXHandler *h, XDoc **x);        /* the element of an object-model handler */
NOXHandler xh_make(XDoc *x, xmlNodePtr n);        /* handler for a node, with its NXType code */
NOXHandler xh_err(uint32_t code);
uint32_t node_id(XDoc *x, xmlNodePtr n);          /* gives an id when the node has none */
xmlNodePtr node_by_id(XDoc *x, uint32_t id);
uint32_t nxtype_of(xmlNodePtr n);
void x_dirty(XDoc *x);
XDoc *xdoc_of_node(xmlNodePtr n);                 /* the XDoc that holds a node */

/* Packages and parts. */
Package *pkg_new(void);
Part *pkg_part(Package *p, uint32_t id);
uint32_t pkg_find(Package *p, const char *name);  /* case-insensitive; 0 if none */
uint32_t pkg_add(Package *p, const char *name, const char *ctype, uint32_t type, unsigned char *data, size_t size);
char *pkg_unique_name(Package *p, const char *dir, const char *ext); /* "/dir/N.ext" not yet used */
XDoc *pkg_xml(Package *p, uint32_t id);           /* parses the part when it is XML */
unsigned char *pkg_bytes(Package *p, uint32_t id, size_t *len); /* malloc'd current bytes */
void pkg_set_bytes(Package *p, uint32_t id, unsigned char *data, size_t len); /* takes data */
int pkg_write(Package *p, unsigned char **buf, size_t *len);   /* ZIP; 0 on success */
Package *pkg_read(const unsigned char *buf, size_t len, uint32_t *err);
char *uri_resolve(const char *base, const char *ref); /* absolute part name */
char *uri_absolute(const char *to);  /* a reference to a part: its absolute name, which is valid from any part */
uint32_t pkg_docs(Package *p, uint32_t *out, uint32_t max);
uint32_t pkg_pages(Package *p, uint32_t doc, uint32_t *out, uint32_t max);
uint32_t pkg_doc_of_page(Package *p, uint32_t page);
uint32_t pkg_seq(Package *p);
/* Relationships of a part (source 0 = the package). */
uint32_t rels_find(Package *p, uint32_t source, const char *type, uint32_t *out, uint32_t max);
void rels_add(Package *p, uint32_t source, const char *type, uint32_t target);
/* A page's fonts/images referred to from its markup or relationships. */
uint32_t pkg_page_resources(Package *p, uint32_t page, uint32_t type, uint32_t *out, uint32_t max);
const char *type_for_ext(const char *name, uint32_t *type);
uint32_t pkg_copy_part(Package *dst, Package *src, uint32_t id, uint32_t page); /* font/image into dst as a resource of page */

unsigned char *read_file(const char *name, size_t *len);  /* malloc'd, NULL if unreadable */
int write_file(const char *name, const unsigned char *data, size_t len); /* 1 when written */
/* Copies len bytes into buf when size allows (returns 1), else 0; *needed is set always. */
uint32_t to_buffer(const unsigned char *data, size_t len, char *buf, uint32_t size, uint32_t *needed);

/* Fonts (plain bytes, de-obfuscated for .odttf). */
unsigned char *font_bytes(Package *p, uint32_t id, size_t *len);

/* XML helpers. */
xmlNodePtr x_child(xmlNodePtr n, const char *name, int idx);   /* idx-th element child of that name */
uint32_t x_count(xmlNodePtr n, const char *name);                /* name NULL: all elements */
char *x_attr(xmlNodePtr n, const char *name);                    /* malloc'd (xmlFree) or NULL */
double x_num(xmlNodePtr n, const char *name, double def);

/* Geometry: matrices as {xx, yx, xy, yy, x0, y0}, applied x' = xx*x + xy*y + x0. */
uint32_t utf8_next(const unsigned char **s);   /* next code point; advances *s */
doubleMatrixC m_ident(void);
doubleMatrixC m_mul(doubleMatrixC a, doubleMatrixC b);           /* a then b */
doubleMatrixC m_parse(const char *s);                           /* "m11,m12,m21,m22,dx,dy" */
void m_apply(doubleMatrixC m, double *x, double *y);
doubleMatrixC node_ctm(xmlNodePtr n);  /* RenderTransforms of the node and its canvases */
/* An XPS colour string into a, r, g, b (utility.c): 1 sRGB, 2 scRGB, 0 (all 0) not a colour. */
int color_parse(const char *text, double argb[4]);
/* The element a "{StaticResource key}" value at node n names, or NULL (objects.c). */
xmlNodePtr res_find(XDoc *x, xmlNodePtr n, const char *ref);
doubleRectC box_transform(doubleRectC r, doubleMatrixC m);
/* A Glyphs run's box in page units, of characters [from, to) (to < 0: all), with its matrix. */
int glyphs_box(XDoc *x, xmlNodePtr g, int from, int to, doubleRectC *box);

FT_Library ft_library(void);   /* the one FreeType instance */
/* The FreeType face of a Glyphs run's font; *data holds its bytes until FT_Done_Face, then free it. */
FT_Face glyphs_face(XDoc *x, xmlNodePtr glyphs, unsigned char **data);

/* Exported entry points that other files call too (package.c, resources.c, core.c). */
EXPORT NOHandler NOPackage_create(uint32_t emptyDoc, const char *name);
EXPORT NOHandler NOPackage_getDocument(NOHandler *h, uint32_t index);
EXPORT NOHandler NODocument_createPage(NOHandler *h);
EXPORT NOHandler NOPackage_readPackageFromBuffer(const char *name, const char *buf, uint32_t size);
EXPORT void NOPackage_writePackageToFile(NOHandler *h, const char *name);
EXPORT void NOPackage_destroyPackage(NOHandler *h);
EXPORT NOHandler NOPackage_createFromImage(const char *file);
EXPORT void NOVector_addPartID(NOVectorHandler *h, uint16_t id);
EXPORT uint32_t NOVector_size(NOVectorHandler *h);
EXPORT uint16_t NOVector_getPartIDAtIndex(NOVectorHandler *h, uint32_t index);

/* The callback of NOProgressReporterHandler. */
typedef void (*progress_fn)(void *handler, unsigned percent);

#endif
