/*
 * Rarity bit flags; COMMON is 0, so HasFlag(COMMON) is always true.
 */
using System;

[Flags]
public enum ERareFlags
{
    COMMON = 0,
    RARE = 1,
    EPIC = 2,
    LEGEND = 4
}
