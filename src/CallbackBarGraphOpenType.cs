/*
 * Callback signature taking one flag; Net.CallbackBarGraphOpen matches it and stores the flag as
 * the bar-graph-open state.
 */
namespace Zenvato {
    public delegate void CallbackBarGraphOpenType(bool bpOpen);
}
