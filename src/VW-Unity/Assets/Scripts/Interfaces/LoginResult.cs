/*
 * Outcomes a login attempt can report: success or one failure kind.
 */
using UnityEngine;

public enum LoginResult
{
    SUCCESS,
    ERROR_SEARCH,
    ERROR_UNKNOWN,
    ERROR_NO_ACCESS,
    FAILURE
}
