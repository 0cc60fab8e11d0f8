/*
 * Index record for one cached image, holding its two hashes and a UTC stamp set at creation;
 * records compare by that stamp, older first, and sort after null.
 */
using System;

public class CachedFileInfo : IComparable
{
    public string                RemoteUrlHash;
    public string                DataHash;
    public DateTime              LastAcess;

    public CachedFileInfo(string _RemoteUrlHash, string _DataHash)
    {
        RemoteUrlHash   = _RemoteUrlHash; 
        DataHash        = _DataHash; 
        LastAcess       = DateTime.UtcNow;
    }
        
    public int CompareTo(object _Obj)
    {
        if (_Obj == null)
            return 1;

        CachedFileInfo other = _Obj as CachedFileInfo;
        return this.LastAcess.CompareTo(other.LastAcess);
    }
}
