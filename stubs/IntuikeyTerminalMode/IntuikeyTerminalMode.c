/*
 * Stand-in for the Bosch Intuikey terminal-mode library (see README.md, "Stand-ins"): it builds
 * the frames that the plug-in sends to the keyboard and parses the packets that it receives.
 * A frame is the start byte 0x02, the length L of the rest, L inverted, then L bytes: the
 * message id and its payload. Built with gcc into libIntuikeyTerminalMode.so.
 */
#include <string.h>

typedef struct { unsigned char Msg[80]; int MsgLen; } MessageInfo;
typedef struct { unsigned char FirmwareMajVer, FirmwareMinVer, HardVer, ModelType, TMSchema; } VersionInfo;
typedef struct { unsigned char Left, Right, Up, Down, Cw, Ccw; } JoystickInfo;
typedef struct { void *CharSetIDs; int NoOfCharSet; } CharSetInfo;
typedef struct {
    VersionInfo VerInfo;
    JoystickInfo JoyInfo;
    CharSetInfo FontInfo;
    unsigned char MsgID, RetResponse, KeyCode;
} ResponseInfo;

enum {
    START_BYTE = 0x02,
    NO_OPERATION_R = 0x21,
    CLEAR_DISPLAY = 0x60,
    PRINT_SOFTKEY = 0x62,
    PRINT_STATUS = 0x64,
    DRAW = 0x68,
    KEY_PRESS = 0x80,
    JOYSTICK_MOVEMENT = 0x82,
    EXIT_TERMINAL_MODE = 0x88
};

/* The display area that CLEAR_DISPLAY clears. */
enum { STATUS_AREA = 0, SOFTKEY_AREA = 1 };

static int build(MessageInfo *mi, unsigned char id, const unsigned char *payload, size_t len)
{
    if (len + 4 > sizeof mi->Msg)
        return 0;
    memset(mi->Msg, 0, sizeof mi->Msg);
    mi->Msg[0] = START_BYTE;
    mi->Msg[1] = (unsigned char)(len + 1);
    mi->Msg[2] = (unsigned char)~(len + 1);
    mi->Msg[3] = id;
    if (len > 0)
        memcpy(mi->Msg + 4, payload, len);
    mi->MsgLen = (int)len + 4;
    return 1;
}

/* Text frames: character set, x, y, then the characters. */
static int print(MessageInfo *mi, unsigned char id, int charSet, unsigned char x, unsigned char y, const char *text)
{
    unsigned char payload[sizeof mi->Msg];
    size_t len = strlen(text);
    if (len + 3 > sizeof payload)
        return 0;
    payload[0] = (unsigned char)charSet;
    payload[1] = x;
    payload[2] = y;
    memcpy(payload + 3, text, len);
    return build(mi, id, payload, len + 3);
}

int ExitTerminalMode(MessageInfo *mi)
{
    return build(mi, EXIT_TERMINAL_MODE, NULL, 0);
}

int ClearSoftkeyDisplay(MessageInfo *mi)
{
    unsigned char area = SOFTKEY_AREA;
    return build(mi, CLEAR_DISPLAY, &area, 1);
}

int ClearStatusDisplay(MessageInfo *mi)
{
    unsigned char area = STATUS_AREA;
    return build(mi, CLEAR_DISPLAY, &area, 1);
}

int SendAcknowledge(MessageInfo *mi)
{
    return build(mi, NO_OPERATION_R, NULL, 0);
}

int DrawBoxOnSoftkey(unsigned char x1, unsigned char y1, unsigned char x2, unsigned char y2, MessageInfo *mi)
{
    unsigned char box[4] = { x1, y1, x2, y2 };
    return build(mi, DRAW, box, sizeof box);
}

int PrintSoftKey(int charSet, unsigned char x, unsigned char y, const char *text, MessageInfo *mi)
{
    return print(mi, PRINT_SOFTKEY, charSet, x, y, text);
}

int PrintStatus(int charSet, unsigned char x, unsigned char y, const char *text, MessageInfo *mi)
{
    return print(mi, PRINT_STATUS, charSet, x, y, text);
}

/* A key press carries the key code; a joystick movement the left, right, up, down, cw and ccw
 * deflections. */
int ParseMessageInfoPacket(const MessageInfo *mi, ResponseInfo *ri)
{
    int len = mi->Msg[1];
    if (mi->MsgLen < 4 || mi->Msg[0] != START_BYTE || mi->Msg[2] != (unsigned char)~mi->Msg[1] || mi->MsgLen != len + 3)
        return 0;
    ri->MsgID = mi->Msg[3];
    if (ri->MsgID == KEY_PRESS) {
        if (len < 2)
            return 0;
        ri->KeyCode = mi->Msg[4];
    } else if (ri->MsgID == JOYSTICK_MOVEMENT) {
        if (len < 7)
            return 0;
        memcpy(&ri->JoyInfo, mi->Msg + 4, sizeof ri->JoyInfo);
    }
    return 1;
}
