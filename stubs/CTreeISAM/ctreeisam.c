/* Stand-in for the CTreeISAM wrapper DLL over the c-tree ISAM engine (which can't be had here):
 * a small ISAM store with the entry points of ctree.cs that the program calls.
 * A file "x.dat" holds the records as [int32 length][bytes]; its index file "x.idx" is text:
 *   reclen <fixed record length>
 *   <index no> <offset>:<length>:<i|s> ...      one line per index, the first is the primary
 * (i = signed little-endian integer segment, s = byte string segment).
 * Records are the byte images of the program's own structs; they are stored plain, so
 * WL_DecryptBuffer leaves the bytes as they are. Return codes: 0 ok, 101 no record, 26 bad handle. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define NO_ERROR 0
#define INOT_ERR 101
#define FNUM_ERR 26
#define MAXIDX 8
#define MAXSEG 8

typedef struct { int off, len; char type; } Seg;
typedef struct { int no, nseg, klen; Seg seg[MAXSEG]; } Index;
typedef struct { unsigned char *data; int len; } Rec;
typedef struct {
    char path[1024];
    int reclen, nidx;
    Index idx[MAXIDX];
    Rec *recs;
    int nrec, cap;
    int cur;        /* physical position of the current record, -1 = none */
    int curidx;     /* index slot the current record was found on */
} Handle;

static int g_sortslot;
static Handle *g_sorth;

static int file_exists(const char *p) { FILE *f = p && *p ? fopen(p, "rb") : NULL; if (f) fclose(f); return f != NULL; }

static void idx_path(const char *dat, char *out, size_t n)
{
    snprintf(out, n, "%s", dat);
    size_t l = strlen(out);
    if (l > 4 && out[l - 4] == '.') strcpy(out + l - 4, ".idx");
    else strncat(out, ".idx", n - l - 1);
}

static void add_rec(Handle *h, const unsigned char *d, int len)
{
    if (h->nrec == h->cap) { h->cap = h->cap ? h->cap * 2 : 16; h->recs = realloc(h->recs, h->cap * sizeof(Rec)); }
    h->recs[h->nrec].data = malloc(len > 0 ? len : 1);
    memcpy(h->recs[h->nrec].data, d, len);
    h->recs[h->nrec].len = len;
    h->nrec++;
}

static int save(Handle *h)
{
    FILE *f = fopen(h->path, "wb");
    if (!f) return -1;
    for (int i = 0; i < h->nrec; i++) {
        int32_t l = h->recs[i].len;
        fwrite(&l, 4, 1, f);
        fwrite(h->recs[i].data, 1, l, f);
    }
    fclose(f);
    return 0;
}

static Handle *open_file(const char *dat)
{
    char ip[1100], line[512];
    idx_path(dat, ip, sizeof ip);
    FILE *fi = fopen(ip, "r");
    if (!fi) return NULL;
    Handle *h = calloc(1, sizeof(Handle));
    snprintf(h->path, sizeof h->path, "%s", dat);
    h->cur = -1;
    while (fgets(line, sizeof line, fi)) {
        if (sscanf(line, "reclen %d", &h->reclen) == 1 || line[0] == '#' || h->nidx == MAXIDX) continue;
        Index *x = &h->idx[h->nidx];
        char *tok = strtok(line, " \t\r\n");
        if (!tok) continue;
        x->no = atoi(tok);
        while ((tok = strtok(NULL, " \t\r\n")) && x->nseg < MAXSEG) {
            Seg *s = &x->seg[x->nseg];
            if (sscanf(tok, "%d:%d:%c", &s->off, &s->len, &s->type) == 3) { x->klen += s->len; x->nseg++; }
        }
        h->nidx++;
    }
    fclose(fi);
    FILE *fd = fopen(dat, "rb");
    if (fd) {
        int32_t l;
        while (fread(&l, 4, 1, fd) == 1 && l >= 0) {
            unsigned char *b = malloc(l > 0 ? l : 1);
            if (fread(b, 1, l, fd) != (size_t)l) { free(b); break; }
            add_rec(h, b, l);
            free(b);
        }
        fclose(fd);
    }
    return h;
}

static Index *find_idx(Handle *h, int no, int *slot)
{
    for (int i = 0; i < h->nidx; i++)
        if (h->idx[i].no == no) { if (slot) *slot = i; return &h->idx[i]; }
    return NULL;
}

static long long seg_int(const unsigned char *p, int len)
{
    if (len == 2) { int16_t v; memcpy(&v, p, 2); return v; }
    if (len == 8) { int64_t v; memcpy(&v, p, 8); return v; }
    int32_t v; memcpy(&v, p, 4); return v;
}

/* Compares a record's key on index x with a key buffer laid out as the index's segments. */
static int cmp_key(const Index *x, const Rec *r, const unsigned char *key)
{
    int ko = 0;
    for (int i = 0; i < x->nseg; i++) {
        const Seg *s = &x->seg[i];
        unsigned char tmp[256] = {0};
        int n = s->len < (int)sizeof tmp ? s->len : (int)sizeof tmp;
        if (s->off < r->len) memcpy(tmp, r->data + s->off, s->off + n <= r->len ? n : r->len - s->off);
        int c;
        if (s->type == 'i') {
            long long a = seg_int(tmp, s->len), b = seg_int(key + ko, s->len);
            c = a < b ? -1 : a > b;
        } else c = memcmp(tmp, key + ko, n);
        if (c) return c;
        ko += s->len;
    }
    return 0;
}

static void rec_key(const Index *x, const Rec *r, unsigned char *key)
{
    int ko = 0;
    memset(key, 0, x->klen);
    for (int i = 0; i < x->nseg; i++) {
        const Seg *s = &x->seg[i];
        if (s->off < r->len) memcpy(key + ko, r->data + s->off, s->off + s->len <= r->len ? s->len : r->len - s->off);
        ko += s->len;
    }
}

static int cmp_pos(const void *a, const void *b)
{
    int ia = *(const int *)a, ib = *(const int *)b;
    Index *x = &g_sorth->idx[g_sortslot];
    unsigned char kb[2048];
    rec_key(x, &g_sorth->recs[ib], kb);
    int c = cmp_key(x, &g_sorth->recs[ia], kb);
    return c ? c : ia - ib;
}

/* Physical positions of all records in the order of index slot 'slot'; caller frees. */
static int *sorted(Handle *h, int slot)
{
    int *o = malloc((h->nrec + 1) * sizeof(int));
    for (int i = 0; i < h->nrec; i++) o[i] = i;
    g_sorth = h; g_sortslot = slot;
    qsort(o, h->nrec, sizeof(int), cmp_pos);
    return o;
}

static int copy_out(Handle *h, int pos, void *buf, int slot)
{
    h->cur = pos; h->curidx = slot;
    int n = h->recs[pos].len;
    if (h->reclen > 0 && n > h->reclen) n = h->reclen;
    if (buf) memcpy(buf, h->recs[pos].data, n);
    return NO_ERROR;
}

/* First record (in the order of index 'no') whose key is equal (gte = 0) or greater or equal. */
static short get_key(Handle *h, int no, const unsigned char *key, void *buf, int gte)
{
    int slot;
    if (!h) return FNUM_ERR;
    if (!find_idx(h, no, &slot)) return INOT_ERR;
    int *o = sorted(h, slot), res = INOT_ERR;
    for (int i = 0; i < h->nrec; i++) {
        int c = cmp_key(&h->idx[slot], &h->recs[o[i]], key);
        if (c == 0 || (gte && c > 0)) { res = copy_out(h, o[i], buf, slot); break; }
        if (c > 0) break;
    }
    free(o);
    return res;
}

static void string_key(Handle *h, int no, const char *s, unsigned char *key)
{
    Index *x = find_idx(h, no, NULL);
    int kl = x ? x->klen : 0;
    memset(key, 0, kl);
    if (s) memcpy(key, s, strlen(s) < (size_t)kl ? strlen(s) : (size_t)kl);
}

void WL_InitEngine(void) { }

void *WL_CreateHandleIndex(const char *p1, const char *p2)
{
    if (file_exists(p1) || !(p2 && *p2)) return open_file(p1);
    return open_file(p2);
}
void *WL_CreateHandle(const char *file, int exclusive, int fNum) { return open_file(file); }
void *WL_CreateHandlePlus(const char *p1, const char *p2, int exclusive, int fNum) { return WL_CreateHandleIndex(p1, p2); }

void WL_ReleaseHandle(Handle *h)
{
    if (!h) return;
    for (int i = 0; i < h->nrec; i++) free(h->recs[i].data);
    free(h->recs);
    free(h);
}
void WL_ReleaseHandleIndex(Handle *h) { WL_ReleaseHandle(h); }
int WL_CheckHandle(Handle *h) { return h != NULL; }
int WL_NbrOfRec(Handle *h) { return h ? h->nrec : 0; }

int WL_FirstRecord(Handle *h, void *buf)
{
    if (!h) return FNUM_ERR;
    if (h->nrec == 0 || h->nidx == 0) return INOT_ERR;
    int *o = sorted(h, 0);
    int r = copy_out(h, o[0], buf, 0);
    free(o);
    return r;
}

int WL_NextRecord(Handle *h, void *buf)
{
    if (!h) return FNUM_ERR;
    if (h->cur < 0 || h->nidx == 0) return INOT_ERR;
    int *o = sorted(h, h->curidx), res = INOT_ERR;
    for (int i = 0; i + 1 < h->nrec; i++)
        if (o[i] == h->cur) { res = copy_out(h, o[i + 1], buf, h->curidx); break; }
    free(o);
    return res;
}

short WL_GetRecord(Handle *h, int idx, const unsigned char *key, void *buf) { return get_key(h, idx, key, buf, 0); }
short WL_GetGTERecord1(Handle *h, int idx, const unsigned char *key, void *buf) { return get_key(h, idx, key, buf, 1); }

short WL_GetRecord1(Handle *h, int idx, const char *key, void *buf)
{
    unsigned char k[2048];
    if (!h) return FNUM_ERR;
    string_key(h, idx, key, k);
    return get_key(h, idx, k, buf, 0);
}

short WL_GetGTERecord(Handle *h, int idx, const char *key, void *buf)
{
    unsigned char k[2048];
    if (!h) return FNUM_ERR;
    string_key(h, idx, key, k);
    return get_key(h, idx, k, buf, 1);
}

int WL_VRecordLength(Handle *h) { return h && h->cur >= 0 ? h->recs[h->cur].len : 0; }

short WL_ReReadVRecord(Handle *h, void *buf, int bufSiz)
{
    if (!h) return FNUM_ERR;
    if (h->cur < 0) return INOT_ERR;
    int n = h->recs[h->cur].len < bufSiz ? h->recs[h->cur].len : bufSiz;
    memcpy(buf, h->recs[h->cur].data, n);
    return NO_ERROR;
}

int WL_DecryptBuffer(void *buf, int from, int to) { return NO_ERROR; }

int WL_AddRecord(Handle *h, const void *buf)
{
    if (!h) return FNUM_ERR;
    add_rec(h, buf, h->reclen);
    h->cur = h->nrec - 1;
    return save(h) ? FNUM_ERR : NO_ERROR;
}

int WL_ReWriteRecord(Handle *h, const void *buf)
{
    if (!h) return FNUM_ERR;
    if (h->cur < 0) return INOT_ERR;
    Rec *r = &h->recs[h->cur];
    memcpy(r->data, buf, h->reclen < r->len ? h->reclen : r->len);
    return save(h) ? FNUM_ERR : NO_ERROR;
}

short WL_ReWriteVRecord(Handle *h, const void *buf, int bufSiz)
{
    if (!h) return FNUM_ERR;
    if (h->cur < 0) return INOT_ERR;
    Rec *r = &h->recs[h->cur];
    r->data = realloc(r->data, bufSiz > 0 ? bufSiz : 1);
    memcpy(r->data, buf, bufSiz);
    r->len = bufSiz;
    return save(h) ? FNUM_ERR : NO_ERROR;
}

void WL_DeleteRecord(Handle *h)
{
    if (!h || h->cur < 0) return;
    free(h->recs[h->cur].data);
    memmove(&h->recs[h->cur], &h->recs[h->cur + 1], (h->nrec - h->cur - 1) * sizeof(Rec));
    h->nrec--;
    h->cur = -1;
    save(h);
}
void WL_DeleteVRecord(Handle *h) { WL_DeleteRecord(h); }

/* The client header record is the first record of the client folder's pl_mandant.dat. */
int WL_GetMandant(const char *dir, void *buf)
{
    char p[1100];
    snprintf(p, sizeof p, "%s/pl_mandant.dat", dir);
    Handle *h = open_file(p);
    int ok = h && WL_FirstRecord(h, buf) == NO_ERROR;
    WL_ReleaseHandle(h);
    return ok;
}

int WL_ReWriteMandant(const char *dir, const void *buf)
{
    char p[1100];
    snprintf(p, sizeof p, "%s/pl_mandant.dat", dir);
    Handle *h = open_file(p);
    int ok = h && WL_FirstRecord(h, NULL) == NO_ERROR && WL_ReWriteRecord(h, buf) == NO_ERROR;
    WL_ReleaseHandle(h);
    return ok;
}
