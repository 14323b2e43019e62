/*
 * Serializable grid position holding x, y and floor, all set by one constructor.
 */
using System;
using UnityEngine;


[Serializable]
public class Coords
{
    public int x;
    public int y;
    public int floor;

    public Coords(int x, int y, int floor)
    {
        this.x = x;
        this.y = y;
        this.floor = floor;
    }
}
