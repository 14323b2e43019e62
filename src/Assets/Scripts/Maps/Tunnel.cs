/*
 * Save entry for a tunnel map; it adds nothing to Map.
 */
using System;

[Serializable]
public class Tunnel : Map
{
}
