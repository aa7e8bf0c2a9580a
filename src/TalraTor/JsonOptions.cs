/*
 * Bit flags that combine with |, so Pretty | SortMembers is 9.
 */
using System;

namespace LANVELIN.Json
{
    [Flags]
    public enum JsonOptions
    {
        None = 0,
        Pretty = 1,
        DropNulls = 2,
        EscapeSolidus = 4,
        SortMembers = 8
    }
}
