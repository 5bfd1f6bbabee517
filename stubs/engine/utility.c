/* Stand-in for the native XPS engine (libDravoTia.so): NOUtility_getCSVFileColumnNames,
 * getColorFromXPSString, runScript and convertToXPSViaPrinter (there is no printer here: what the
 * stand-in can read itself, an XPS package or an image, is "printed" to the destination). */
#include "engine.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <libxml/parser.h>

/* Entry points of the package core and of the image issue (resources.c). */
NOHandler NOPackage_createFromImage(const char *file);
void NOPackage_writePackageToFile(NOHandler *h, const char *file);

static unsigned char *slurp(const char *file, size_t *len)
{
	FILE *f = file ? fopen(file, "rb") : NULL;
	unsigned char *b = NULL;
	size_t cap = 0, n = 0, r;
	if (!f)
		return NULL;
	do {
		if (n == cap)
			b = realloc(b, cap = cap * 2 + 65536);
		n += r = fread(b + n, 1, cap - n, f);
	} while (r);
	fclose(f);
	*len = n;
	return b;
}

/* The first record: fields split on commas, "..." quoted with "" for a quote inside. */
EXPORT void NOUtility_getCSVFileColumnNames(const char *file, NOVoidHandler *vec)
{
	if (!vec)
		return;
	vec->mError = 0;
	char *name = cstr(file);
	size_t n = 0, i = 0, k = 0;
	unsigned char *b = slurp(name, &n);
	free(name);
	if (!live_is(vec->mPtr, K_STRVEC) || !b) {
		vec->mError = live_is(vec->mPtr, K_STRVEC) ? E_IO : E_ARG;
		free(b);
		return;
	}
	if (n >= 3 && !memcmp(b, "\xEF\xBB\xBF", 3))
		i = 3;
	char *field = malloc(n + 1);
	int quoted = 0, any = i < n && b[i] != '\n' && b[i] != '\r';
	for (; any; i++) {
		int c = i < n ? b[i] : -1;
		if (quoted && c == '"' && i + 1 < n && b[i + 1] == '"')
			field[k++] = b[i++];
		else if (c == '"')
			quoted = !quoted;
		else if (quoted && c >= 0)
			field[k++] = c;
		else if (c == ',' || c == '\n' || c == '\r' || c < 0) {
			field[k] = 0;
			strvec_push(vec->mPtr, field);
			k = 0;
			if (c != ',')
				break;
		} else
			field[k++] = c;
	}
	free(field);
	free(b);
}

/* #RRGGBB, #AARRGGBB (sRGB bytes) and sc#r,g,b or sc#a,r,g,b (scRGB floats). */
EXPORT void NOUtility_getColorFromXPSString(const char *s, double *r, double *g, double *b, double *a)
{
	char *t = cstr(s), *p = t ? t + strspn(t, " \t") : NULL, *end;
	double v[4] = { 1, 0, 0, 0 }, w[4];
	int n = 0, ok = 0;
	if (p && *p == '#') {
		size_t len = strspn(p + 1, "0123456789abcdefABCDEF");
		unsigned long x = strtoul(p + 1, NULL, 16);
		ok = len == 6 || len == 8;
		for (n = ok ? len / 2 : 0; n > 0; n--, x >>= 8)
			w[n - 1] = (x & 255) / 255.0;
		n = ok ? len / 2 : 0;
	} else if (p && !strncasecmp(p, "sc#", 3))
		for (p += 3; n < 4; n++, p = end + strspn(end, " \t,")) {
			w[n] = strtod(p, &end);
			if (end == p)
				break;
		}
	ok = n == 3 || n == 4;
	memcpy(v + 4 - n, w, ok ? n * sizeof(double) : 0);
	free(t);
	if (!ok)
		v[0] = 0;
	*a = v[0], *r = v[1], *g = v[2], *b = v[3];
}

/* The script is XML; the stand-in knows no commands, so a well-formed script does nothing. */
EXPORT uint32_t NOUtility_runScript(const char *xml, NOVoidHandler *in, NOVoidHandler *out, NOProgressReporterHandler rep, NOVoidHandler *output)
{
	NOVoidHandler *hs[] = { in, out, output };
	for (int i = 0; i < 3; i++)
		if (hs[i])
			hs[i]->mError = 0;
	char *t = cstr(xml);
	xmlDocPtr d = t ? xmlReadMemory(t, strlen(t), "script.xml", NULL, XML_PARSE_NONET | XML_PARSE_NOERROR | XML_PARSE_NOWARNING) : NULL;
	free(t);
	if (!d)
		return E_FORMAT;
	xmlFreeDoc(d);
	if (rep.mFunction)
		((progress_fn)rep.mFunction)(rep.mHandler, 100);
	return 0;
}

EXPORT uint32_t NOUtility_convertToXPSViaPrinter(const char *src, const char *dst, const char *printerFile, const char *driver, uint32_t timeout)
{
	char *from = cstr(src), *to = cstr(dst);
	size_t n = 0;
	unsigned char *b = slurp(from, &n);
	uint32_t rc = !b || !to || !*to ? E_IO : E_FORMAT, err = 0;
	if (rc == E_FORMAT && pkg_read(b, n, &err)) {
		FILE *f = fopen(to, "wb");
		rc = f && fwrite(b, 1, n, f) == n ? 0 : E_IO;
		if (f && fclose(f))
			rc = E_IO;
	} else if (rc == E_FORMAT && n >= 4 && (!memcmp(b, "\x89PNG", 4) || !memcmp(b, "\xFF\xD8\xFF", 3) || !memcmp(b, "II*\0", 4) || !memcmp(b, "MM\0*", 4))) {
		NOHandler h = NOPackage_createFromImage(from);
		if (!h.mError)
			NOPackage_writePackageToFile(&h, to);
		rc = h.mError;
	}
	free(b);
	free(from);
	free(to);
	return rc;
}
