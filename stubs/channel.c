/*
 * Stand-in for the remote-desktop host's virtual-channel libraries, which VCConnection and
 * VitalsConnection call: Wtsapi32.dll (RDP), WfApi.dll (Citrix) and vdp_rdpvcbridge.dll (VMware).
 * Built from this one source as libWtsapi32.so, libWfApi.so and libvdp_rdpvcbridge.so. The channel
 * loops back: the 4-byte out-of-band connect message (FF 'C' ..) is answered with FF 'C' 01 00, a
 * USB device on the far side, and every other write is read back as written.
 */
#include <errno.h>
#include <pthread.h>
#include <string.h>
#include <time.h>

#define SLOTS 64
#define SLOT_SIZE 1600

static struct channel
{
    pthread_mutex_t lock;
    pthread_cond_t ready;
    unsigned char data[SLOTS][SLOT_SIZE];
    unsigned int length[SLOTS];
    int head, count, open;
} chan = { PTHREAD_MUTEX_INITIALIZER, PTHREAD_COND_INITIALIZER };

static void *channel_open(void)
{
    pthread_mutex_lock(&chan.lock);
    chan.head = chan.count = 0;
    chan.open = 1;
    pthread_mutex_unlock(&chan.lock);
    return &chan;
}

static int channel_close(void *handle)
{
    pthread_mutex_lock(&chan.lock);
    chan.open = 0;
    chan.count = 0;
    pthread_cond_broadcast(&chan.ready);
    pthread_mutex_unlock(&chan.lock);
    return handle == &chan;
}

static int channel_purge_input(void *handle)
{
    pthread_mutex_lock(&chan.lock);
    chan.count = 0;
    pthread_mutex_unlock(&chan.lock);
    return handle == &chan;
}

static int channel_purge_output(void *handle)
{
    return handle == &chan;
}

static int channel_write(void *handle, const unsigned char *buffer, unsigned int length, unsigned int *written)
{
    static const unsigned char connected[4] = { 0xFF, 'C', 1, 0 };
    int ok = 0;
    pthread_mutex_lock(&chan.lock);
    if (handle == &chan && chan.open && length <= SLOT_SIZE && chan.count < SLOTS)
    {
        int slot = (chan.head + chan.count++) % SLOTS;
        if (length == 4 && buffer[0] == 0xFF && buffer[1] == 'C')
            buffer = connected;
        memcpy(chan.data[slot], buffer, length);
        chan.length[slot] = length;
        *written = length;
        pthread_cond_signal(&chan.ready);
        ok = 1;
    }
    pthread_mutex_unlock(&chan.lock);
    return ok;
}

static int channel_read(void *handle, unsigned int timeout, unsigned char *buffer, unsigned int size, unsigned int *read)
{
    struct timespec deadline;
    int ok = 0;
    clock_gettime(CLOCK_REALTIME, &deadline);
    deadline.tv_sec += timeout / 1000;
    deadline.tv_nsec += (long)(timeout % 1000) * 1000000L;
    if (deadline.tv_nsec >= 1000000000L)
    {
        deadline.tv_sec++;
        deadline.tv_nsec -= 1000000000L;
    }
    pthread_mutex_lock(&chan.lock);
    while (handle == &chan && chan.open && chan.count == 0)
        if (pthread_cond_timedwait(&chan.ready, &chan.lock, &deadline) == ETIMEDOUT)
            break;
    if (handle == &chan && chan.open && chan.count > 0)
    {
        unsigned int length = chan.length[chan.head] < size ? chan.length[chan.head] : size;
        memcpy(buffer, chan.data[chan.head], length);
        chan.head = (chan.head + 1) % SLOTS;
        chan.count--;
        *read = length;
        ok = 1;
    }
    pthread_mutex_unlock(&chan.lock);
    return ok;
}

#define CHANNEL_API(prefix) \
    int prefix##Close(void *h) { return channel_close(h); } \
    int prefix##PurgeInput(void *h) { return channel_purge_input(h); } \
    int prefix##PurgeOutput(void *h) { return channel_purge_output(h); } \
    int prefix##Write(void *h, const unsigned char *b, unsigned int n, unsigned int *w) { return channel_write(h, b, n, w); } \
    int prefix##Read(void *h, unsigned int t, unsigned char *b, unsigned int n, unsigned int *r) { return channel_read(h, t, b, n, r); }

CHANNEL_API(WTSVirtualChannel)
CHANNEL_API(WFVirtualChannel)
CHANNEL_API(VDP_VirtualChannel)

void *WTSVirtualChannelOpenEx(int session, const char *name, int flags) { return channel_open(); }
void *WFVirtualChannelOpen(void *server, int session, const char *name) { return channel_open(); }
void *VDP_VirtualChannelOpen(void *server, int session, const char *name) { return channel_open(); }
int VDP_IsViewSession(int session) { return 0; }
int VDP_IsRDPSession(int session) { return 0; }
