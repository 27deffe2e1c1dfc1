/*
 * Log filter flags with values 1, 2 and 4 that combine; All is their union, 7.
 */
using UnityEngine;

public enum DebugLogFilter {
    None    = 0,
    Info    = 1,
    Warning = 2,
    Error   = 4,
    All     = 7
}
