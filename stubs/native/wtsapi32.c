/* Stand-in for wtsapi32.dll (Windows only), built as libwtsapi32.so: a session's user is this
 * process's user when it is this process's session (see WTSGetActiveConsoleSessionId in kernel32.c). */
#include <pwd.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define WTS_USER_NAME 5

/* Answers the user name, as UTF-16, of this process's session. */
int WTSQuerySessionInformationW(void *server, uint32_t session, int32_t info_class, uint16_t **buffer, uint32_t *bytes)
{
    struct passwd *user = getpwuid(getuid());
    size_t i, length;
    if (info_class != WTS_USER_NAME || session != (uint32_t)getsid(0) || !user)
        return 0;
    length = strlen(user->pw_name);
    *buffer = calloc(length + 1, sizeof(uint16_t));
    for (i = 0; i < length; i++)
        (*buffer)[i] = (unsigned char)user->pw_name[i];
    *bytes = (uint32_t)((length + 1) * sizeof(uint16_t));
    return 1;
}

void WTSFreeMemory(void *memory)
{
    free(memory);
}
