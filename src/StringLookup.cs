/*
 * Holds one static Hashtable shared program-wide; it stays null until assigned.
 */
using System.Collections;

internal class StringLookup
{
    internal static Hashtable Table;
}
