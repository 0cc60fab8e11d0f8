/*
 * Groups a UI style, an atlas sprite, a default style fixed by the constructor, and a stored data
 * hash.
 */
using UnityEngine;

public class Image
{
    public Image(UIStyle _Default)
    {
        Default = _Default;
    }

    public UIStyle Style
    {
        get;
        set;
    }

    public UIAtlasRect Sprite
    {
        get;
        set;
    }

    public UIStyle Default
    {
        get;
        private set;
    }

    public string LastCheckedDataHash
    {
        get;
        set;
    }
}
