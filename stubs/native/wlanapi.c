/* Stand-in for wlanapi.dll (Windows only), built as libwlanapi.so: one Wi-Fi adapter (a device).
 * Its state lives in the text file named by $WLAN_STATE_FILE, which the connectivity stand-in
 * (stubs/Connectivity) reads too; whoever runs the code writes the saved networks there:
 *     radio on            (or: radio off)
 *     profile Home5G      (one line per saved network)
 *     connected Home5G    (the network the adapter is connected to, if any)
 * Without the file there is no WLAN service. Only the calls WlanApi.cs makes are here. */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_SUCCESS 0
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_NOT_FOUND 1168
#define ERROR_INVALID_STATE 5023

#define OPCODE_RADIO_STATE 4
#define RADIO_ON 1
#define RADIO_OFF 2
#define MAX_PROFILES 64
#define NAME_LENGTH 256

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } guid;

/* The adapter's id; stubs/Connectivity reports the same: d3e1f7a0-5c2b-4b8e-9f61-2a7c4e0b9d15. */
static const guid adapter_id = { 0xd3e1f7a0, 0x5c2b, 0x4b8e, { 0x9f, 0x61, 0x2a, 0x7c, 0x4e, 0x0b, 0x9d, 0x15 } };

typedef struct { int32_t phy_index; uint32_t software_state, hardware_state; } phy_radio_state;
typedef struct { int32_t count; phy_radio_state phy[64]; } radio_state;
typedef struct { uint16_t name[NAME_LENGTH]; int32_t flags; } profile_info;
typedef struct { uint32_t count, index; profile_info profiles[]; } profile_list;
typedef struct {
    int32_t mode;
    const uint16_t *profile;
    void *ssid;
    void *bssid_list;
    int32_t bss_type;
    int32_t flags;
} connection_parameters;

typedef struct {
    int radio_on;
    int profile_count;
    char profiles[MAX_PROFILES][NAME_LENGTH];
    char connected[NAME_LENGTH];
} adapter_state;

static int load_state(adapter_state *state)
{
    const char *path = getenv("WLAN_STATE_FILE");
    FILE *file = path ? fopen(path, "r") : NULL;
    char line[NAME_LENGTH + 16];
    if (!file)
        return 0;
    memset(state, 0, sizeof(*state));
    while (fgets(line, sizeof(line), file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strcmp(line, "radio on") == 0)
            state->radio_on = 1;
        else if (strncmp(line, "profile ", 8) == 0 && state->profile_count < MAX_PROFILES)
            snprintf(state->profiles[state->profile_count++], NAME_LENGTH, "%s", line + 8);
        else if (strncmp(line, "connected ", 10) == 0)
            snprintf(state->connected, NAME_LENGTH, "%s", line + 10);
    }
    fclose(file);
    return 1;
}

static void save_state(const adapter_state *state)
{
    FILE *file = fopen(getenv("WLAN_STATE_FILE"), "w");
    int i;
    if (!file)
        return;
    fprintf(file, "radio %s\n", state->radio_on ? "on" : "off");
    for (i = 0; i < state->profile_count; i++)
        fprintf(file, "profile %s\n", state->profiles[i]);
    if (state->connected[0])
        fprintf(file, "connected %s\n", state->connected);
    fclose(file);
}

static void convert(const char *to, const char *from, const void *in, size_t in_size, void *out, size_t out_size)
{
    iconv_t cd = iconv_open(to, from);
    char *in_ptr = (char *)in, *out_ptr = out;
    memset(out, 0, out_size);
    iconv(cd, &in_ptr, &in_size, &out_ptr, &out_size);
    iconv_close(cd);
}

/* Checks the interface and loads the adapter's state. */
static int open_adapter(const guid *interface, adapter_state *state)
{
    if (!load_state(state))
        return ERROR_SERVICE_NOT_ACTIVE;
    if (memcmp(interface, &adapter_id, sizeof(guid)) != 0)
        return ERROR_INVALID_PARAMETER;
    return ERROR_SUCCESS;
}

int WlanOpenHandle(uint32_t client_version, void *reserved, uint32_t *negotiated_version, void **handle)
{
    adapter_state state;
    if (!load_state(&state))
        return ERROR_SERVICE_NOT_ACTIVE;
    *negotiated_version = client_version;
    *handle = (void *)1;
    return ERROR_SUCCESS;
}

int WlanCloseHandle(void *handle, void *reserved)
{
    return ERROR_SUCCESS;
}

void WlanFreeMemory(void *memory)
{
    free(memory);
}

int WlanQueryInterface(void *handle, const guid *interface, int32_t opcode, void *reserved,
                       int32_t *data_size, void **data, int32_t *value_type)
{
    adapter_state state;
    radio_state *radio;
    int error = open_adapter(interface, &state);
    if (error)
        return error;
    if (opcode != OPCODE_RADIO_STATE)
        return ERROR_NOT_SUPPORTED;
    radio = calloc(1, sizeof(radio_state));
    radio->count = 1;
    radio->phy[0].software_state = radio->phy[0].hardware_state = state.radio_on ? RADIO_ON : RADIO_OFF;
    *data_size = sizeof(radio_state);
    *data = radio;
    *value_type = 0;
    return ERROR_SUCCESS;
}

/* Turning the radio off ends the connection. */
int WlanSetInterface(void *handle, const guid *interface, int32_t opcode, uint32_t data_size,
                     const void *data, void *reserved)
{
    adapter_state state;
    int error = open_adapter(interface, &state);
    if (error)
        return error;
    if (opcode != OPCODE_RADIO_STATE || data_size < sizeof(phy_radio_state))
        return ERROR_NOT_SUPPORTED;
    state.radio_on = ((const phy_radio_state *)data)->software_state == RADIO_ON;
    if (!state.radio_on)
        state.connected[0] = 0;
    save_state(&state);
    return ERROR_SUCCESS;
}

int WlanGetProfileList(void *handle, const guid *interface, void *reserved, profile_list **list)
{
    adapter_state state;
    int i, error = open_adapter(interface, &state);
    if (error)
        return error;
    *list = calloc(1, sizeof(profile_list) + state.profile_count * sizeof(profile_info));
    (*list)->count = state.profile_count;
    for (i = 0; i < state.profile_count; i++)
        convert("UTF-16LE", "UTF-8", state.profiles[i], strlen(state.profiles[i]),
                (*list)->profiles[i].name, sizeof((*list)->profiles[i].name) - 2);
    return ERROR_SUCCESS;
}

int WlanConnect(void *handle, const guid *interface, const connection_parameters *parameters, void *reserved)
{
    adapter_state state;
    char name[NAME_LENGTH];
    size_t length = 0;
    int i, error = open_adapter(interface, &state);
    if (error)
        return error;
    if (!state.radio_on)
        return ERROR_INVALID_STATE;
    while (parameters->profile[length])
        length++;
    convert("UTF-8", "UTF-16LE", parameters->profile, length * 2, name, sizeof(name) - 1);
    for (i = 0; i < state.profile_count; i++) {
        if (strcmp(state.profiles[i], name) == 0) {
            strcpy(state.connected, name);
            save_state(&state);
            return ERROR_SUCCESS;
        }
    }
    return ERROR_NOT_FOUND;
}

int WlanDisconnect(void *handle, const guid *interface, void *reserved)
{
    adapter_state state;
    int error = open_adapter(interface, &state);
    if (error)
        return error;
    state.connected[0] = 0;
    save_state(&state);
    return ERROR_SUCCESS;
}
