/* Stand-in for iphlpapi.dll (Windows only), built as libiphlpapi.so. SendARP answers from the
 * kernel's ARP table (/proc/net/arp) instead of sending a request. */
#include <arpa/inet.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67

#define ARP_COMPLETE 0x2

/* destination and source are IPv4 addresses in network byte order. */
int SendARP(uint32_t destination, uint32_t source, uint8_t *mac, uint32_t *mac_length)
{
    struct in_addr address = { destination };
    char wanted[INET_ADDRSTRLEN], line[256], ip[64], hw[64];
    unsigned int type, flags, bytes[6];
    FILE *table = fopen("/proc/net/arp", "r");
    int i, error = ERROR_BAD_NET_NAME;
    if (!table)
        return error;
    inet_ntop(AF_INET, &address, wanted, sizeof(wanted));
    while (fgets(line, sizeof(line), table)) {
        if (sscanf(line, "%63s 0x%x 0x%x %63s", ip, &type, &flags, hw) == 4 && strcmp(ip, wanted) == 0
            && (flags & ARP_COMPLETE)
            && sscanf(hw, "%x:%x:%x:%x:%x:%x", &bytes[0], &bytes[1], &bytes[2], &bytes[3], &bytes[4], &bytes[5]) == 6) {
            for (i = 0; i < 6 && i < (int)*mac_length; i++)
                mac[i] = (uint8_t)bytes[i];
            *mac_length = 6;
            error = NO_ERROR;
            break;
        }
    }
    fclose(table);
    return error;
}
