/* Stand-in for the RK7 XML interface library RK7XML.dll (libRK7XML.so), which can't be had here. It
   talks to the RK7 cash server stand-in (stubs/RK7Server) over TCP: it sends the crypt key, the
   request's length and the request, and writes the answer it reads back into the caller's IStream.
   UnPack2 inflates packed data (raw deflate, zlib). */
#include <netdb.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <zlib.h>

/* The COM IStream that the managed StreamWrapper is handed as. */
typedef struct IStream IStream;
typedef struct {
    void *QueryInterface, *AddRef, *Release;
    int32_t (*Read)(IStream *self, void *pv, uint32_t cb, uint32_t *read);
    int32_t (*Write)(IStream *self, const void *pv, uint32_t cb, uint32_t *written);
    int32_t (*Seek)(IStream *self, int64_t move, uint32_t origin, uint64_t *position);
} IStreamVtbl;
struct IStream { IStreamVtbl *lpVtbl; };

static char crypt_key[256];
static uint32_t request_count;

void SetCryptKey(const char *key)
{
    strncpy(crypt_key, key == NULL ? "" : key, sizeof(crypt_key) - 1);
}

static int fail(char *error, int *error_size, const char *what, const char *address)
{
    int len = snprintf(error, 1024, "%s: %s", what, address);
    *error_size = len < 1024 ? len : 1023;
    return 0;
}

static int send_all(int fd, const void *data, size_t size)
{
    const char *p = data;
    while (size > 0) {
        ssize_t n = send(fd, p, size, 0);
        if (n <= 0)
            return 0;
        p += n;
        size -= (size_t)n;
    }
    return 1;
}

/* address is "host:port". */
int CallRK7XMLRPCToStream2(const char *address, const char *connect_name, const unsigned char *query, int query_size,
                           uint32_t *request_num, IStream *result, char *error, int *error_size)
{
    char host[256], header[512], chunk[65536];
    const char *colon = strrchr(address, ':');
    struct addrinfo hints, *info;
    long length = -1;
    int fd, len;
    ssize_t n;
    size_t have = 0;

    *request_num = ++request_count;
    *error_size = 0;
    error[0] = '\0';
    if (colon == NULL || colon - address >= (long)sizeof(host))
        return fail(error, error_size, "Wrong server address", address);
    memcpy(host, address, colon - address);
    host[colon - address] = '\0';
    memset(&hints, 0, sizeof(hints));
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, colon + 1, &hints, &info) != 0)
        return fail(error, error_size, "Unknown server", address);
    fd = socket(info->ai_family, info->ai_socktype, info->ai_protocol);
    if (fd < 0 || connect(fd, info->ai_addr, info->ai_addrlen) != 0) {
        freeaddrinfo(info);
        if (fd >= 0)
            close(fd);
        return fail(error, error_size, "No connection to the server", address);
    }
    freeaddrinfo(info);

    len = snprintf(header, sizeof(header), "%s\n%d\n", crypt_key, query_size);
    if (!send_all(fd, header, len) || !send_all(fd, query, query_size)) {
        close(fd);
        return fail(error, error_size, "Sending the request failed", address);
    }
    /* The answer: its length on a line, then its bytes. */
    while (have < sizeof(header) - 1 && recv(fd, header + have, 1, 0) == 1 && header[have] != '\n')
        have++;
    header[have] = '\0';
    if (have > 0)
        length = atol(header);
    while (length > 0 && (n = recv(fd, chunk, sizeof(chunk), 0)) > 0) {
        result->lpVtbl->Write(result, chunk, (uint32_t)n, NULL);
        length -= n;
    }
    close(fd);
    if (length < 0)
        return fail(error, error_size, "No answer from the server", address);
    return 1;
}

/* Inflates all of source into destination and leaves destination at its start. */
void UnPack2(IStream *source, IStream *destination)
{
    unsigned char in[65536], out[65536];
    uint32_t read = 0;
    z_stream z;
    int status = Z_OK;

    memset(&z, 0, sizeof(z));
    inflateInit2(&z, -MAX_WBITS);
    while (status != Z_STREAM_END && source->lpVtbl->Read(source, in, sizeof(in), &read) == 0 && read > 0) {
        z.next_in = in;
        z.avail_in = read;
        do {
            z.next_out = out;
            z.avail_out = sizeof(out);
            status = inflate(&z, Z_NO_FLUSH);
            if (status != Z_OK && status != Z_STREAM_END)
                break;
            destination->lpVtbl->Write(destination, out, sizeof(out) - z.avail_out, NULL);
        } while (z.avail_out == 0);
        if (status != Z_OK && status != Z_STREAM_END)
            break;
    }
    inflateEnd(&z);
    destination->lpVtbl->Seek(destination, 0, 0, NULL);
}
