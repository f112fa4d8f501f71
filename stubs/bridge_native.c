/* Stand-in for the native side that the bridge calls: the plug-in host's log manager and loggers
 * (GetLogManager, GetLogger) and the C runtime's start and exit work (__security_init_cookie,
 * _cexit). Only what the bridge calls is here. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/random.h>

struct log_manager {
    unsigned long loggers;
};

struct logger {
    char *name;
};

/* Laid out as the bridge reads a shared pointer's control block: the vtable, the use count at 8,
 * the weak count at 12. */
struct control_block {
    const struct control_block_vtable *vtable;
    int uses;
    int weak;
    struct logger *logger;
};

struct control_block_vtable {
    void (*destroy)(struct control_block *block);
    void (*delete_this)(struct control_block *block);
};

/* What the bridge passes for a wide string view: UTF-16 chars and their count. */
struct wide_view {
    const uint16_t *chars;
    size_t length;
};

struct shared_logger {
    struct logger *logger;
    struct control_block *block;
};

static struct log_manager manager;

uintptr_t __security_cookie;

static void destroy_logger(struct control_block *block)
{
    printf("logger %s released\n", block->logger->name);
    fflush(stdout);
    free(block->logger->name);
    free(block->logger);
    block->logger = NULL;
}

static void delete_block(struct control_block *block)
{
    free(block);
}

static const struct control_block_vtable logger_block_vtable = { destroy_logger, delete_block };

/* UTF-8 of the name's UTF-16 units, a surrogate pair taken together. */
static char *utf8_name(struct wide_view name)
{
    char *text = malloc(name.length * 3 + 1), *out = text;
    for (size_t i = 0; i < name.length; i++) {
        uint32_t c = name.chars[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < name.length && name.chars[i + 1] >= 0xDC00 && name.chars[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (name.chars[++i] - 0xDC00);
        if (c < 0x80) {
            *out++ = (char)c;
        } else if (c < 0x800) {
            *out++ = (char)(0xC0 | c >> 6);
            *out++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *out++ = (char)(0xE0 | c >> 12);
            *out++ = (char)(0x80 | (c >> 6 & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        } else {
            *out++ = (char)(0xF0 | c >> 18);
            *out++ = (char)(0x80 | (c >> 12 & 0x3F));
            *out++ = (char)(0x80 | (c >> 6 & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *out = 0;
    return text;
}

struct log_manager *GetLogManager(void)
{
    return &manager;
}

struct shared_logger *GetLogger(struct log_manager *owner, struct shared_logger *ret, struct wide_view name)
{
    struct logger *logger = malloc(sizeof *logger);
    struct control_block *block = malloc(sizeof *block);
    logger->name = utf8_name(name);
    block->vtable = &logger_block_vtable;
    block->uses = 1;
    block->weak = 1;
    block->logger = logger;
    owner->loggers++;
    ret->logger = logger;
    ret->block = block;
    return ret;
}

void __security_init_cookie(void)
{
    if (getrandom(&__security_cookie, sizeof __security_cookie, 0) != sizeof __security_cookie)
        __security_cookie = (uintptr_t)&__security_cookie;
}

void _cexit(void)
{
    fflush(NULL);
}
