/* Stand-in for the kernel32.dll calls of this code base (Windows only), built as libkernel32.so.
 * SetThreadExecutionState keeps the calling thread's flags and answers the previous ones, as an
 * accepted request is answered. */

#define ES_CONTINUOUS 0x80000000u

static __thread unsigned int execution_state = ES_CONTINUOUS;

unsigned int SetThreadExecutionState(unsigned int flags)
{
    unsigned int previous = execution_state;
    execution_state = flags;
    return previous;
}
