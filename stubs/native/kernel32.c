/* Stand-in for the kernel32.dll calls of this code base (Windows only), built as libkernel32.so.
 * SetThreadExecutionState keeps the calling thread's flags and answers the previous ones, as an
 * accepted request is answered. A process's session is its Unix session, and the active console
 * session is this process's own. */
#include <stdint.h>
#include <unistd.h>

#define ES_CONTINUOUS 0x80000000u

static __thread uint32_t execution_state = ES_CONTINUOUS;

uint32_t SetThreadExecutionState(uint32_t flags)
{
    uint32_t previous = execution_state;
    execution_state = flags;
    return previous;
}

uint32_t WTSGetActiveConsoleSessionId(void)
{
    return (uint32_t)getsid(0);
}

int ProcessIdToSessionId(uint32_t process_id, uint32_t *session_id)
{
    pid_t session = getsid((pid_t)process_id);
    if (session < 0)
        return 0;
    *session_id = (uint32_t)session;
    return 1;
}
