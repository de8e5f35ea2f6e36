/*
 * Stores a width and height that the constructor sets and outside code can only read.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public struct Resolution
{
    public Resolution(int w, int h)
    {
        height = h;
        width = w;
    }

    public int height { get; private set; }
    public int width { get; private set; }
}
