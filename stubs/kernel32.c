/* Stand-in for the two calls of Windows' KERNEL32.dll that the bridge makes: EncodePointer and
 * DecodePointer. A per-process secret is mixed into a pointer and taken out again, so that an
 * encoded value is not the address. */
#include <stdint.h>
#include <sys/random.h>

static uintptr_t secret;

__attribute__((constructor)) static void make_secret(void)
{
    if (getrandom(&secret, sizeof secret, 0) != sizeof secret)
        secret = (uintptr_t)&secret;
    secret |= 1;
}

void *EncodePointer(void *ptr)
{
    return (void *)((uintptr_t)ptr ^ secret);
}

void *DecodePointer(void *ptr)
{
    return (void *)((uintptr_t)ptr ^ secret);
}
