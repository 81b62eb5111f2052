/* Stand-in for the adapter's driver VMC3021_CAN.dll: a loopback adapter in memory. */
#include <stdint.h>

typedef struct { uint16_t num; uint32_t id, mid; uint16_t rtr, ide, act; } can_filter_t;
typedef struct { uint16_t ide; uint32_t id; uint16_t dlc; uint8_t data[8]; uint16_t rtr; } can_msg_t;

static int connected, speed, head, count, error;
static can_filter_t filter;
static can_msg_t fifo[16];

void CAN_Get_DLL_Version(int *major, int *minor) { *major = 1; *minor = 0; }
int CAN_Connect(int port)
{
    if (port <= 0) return 0;
    connected = 1; speed = -1; head = count = error = filter.act = 0;
    return 1;
}
void CAN_Disconnect(void) { connected = 0; }
int CAN_ReadFWVersion(uint8_t *ver) { *ver = 1; return connected; }
int CAN_SetCANSpeed(int s) { if (!connected || s < 0 || s > 16) return 0; speed = s; return 1; }
int CAN_SetCANFilter(can_filter_t *f) { if (connected) filter = *f; return connected; }
int CAN_SetCANSendMessage(can_msg_t *m)
{
    if (!connected || speed < 0) return 0;
    if (filter.act && ((m->id ^ filter.id) & filter.mid)) return 1;
    if (count == 16) error = 1;
    else fifo[(head + count++) % 16] = *m;
    return 1;
}
int CAN_SetCANStopTransmit(void) { return connected; }
int CAN_Receive(can_msg_t *m)
{
    if (!connected || !count) return 0;
    *m = fifo[head]; head = (head + 1) % 16; count--;
    return 1;
}
int CAN_Receive_Wait(can_msg_t *m, uint64_t ms) { return CAN_Receive(m); }
int CAN_Receive_Block(can_msg_t *m) { return CAN_Receive(m); }
int CAN_SetCANClearReceiveFIFO(void) { head = count = error = 0; return connected; }
int CAN_GetCANErrorCode(uint8_t *e) { *e = error; return connected; }
