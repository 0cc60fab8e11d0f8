/*
 * Empty base type that the event argument classes here derive from.
 */
using System;


public class EventArgs
{
}
