/* Stand-in for Windows' winmm.dll: PlaySound writes the sound it is given (a file's copy for
   SND_FILENAME, the in-memory WAV for SND_MEMORY) to $STANDIN_SOUND_OUT or /tmp/standin-sound.wav. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SND_MEMORY 0x0004

int PlaySound(const void *sound, void *module, int flags)
{
    const char *out = getenv("STANDIN_SOUND_OUT");
    FILE *dst;
    int ok = 1;
    (void)module;
    if (sound == NULL)          /* stop playing: nothing to write */
        return 1;
    dst = fopen(out && *out ? out : "/tmp/standin-sound.wav", "wb");
    if (dst == NULL)
        return 0;
    if (flags & SND_MEMORY) {   /* a RIFF file in memory: 8 header bytes + the size at offset 4 */
        const unsigned char *b = sound;
        size_t size = 8 + (b[4] | b[5] << 8 | b[6] << 16 | (size_t)b[7] << 24);
        ok = memcmp(b, "RIFF", 4) == 0 && fwrite(b, 1, size, dst) == size;
    } else {
        char buf[8192];
        size_t n;
        FILE *src = fopen((const char *)sound, "rb");
        if (src == NULL)
            ok = 0;
        else {
            while ((n = fread(buf, 1, sizeof buf, src)) > 0)
                fwrite(buf, 1, n, dst);
            fclose(src);
        }
    }
    fclose(dst);
    return ok;
}
