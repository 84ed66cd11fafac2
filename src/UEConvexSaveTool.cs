/*
 * Saves a UECollide to a binary file and loads one from a file or a byte array. Every direction
 * uses Unicode encoding and the same header: a uint version, then the collide's DataFlag as an
 * int, then the body that UECollide writes or reads itself. Loading reads the header in that
 * order, sets DataFlag before calling Load, and passes the version on to Load.
 */
using System;
using UnityEngine;
using BelraVex;

public class UEConvexSaveTool
{
    /// <summary>
    /// Clears attributes such as read-only on an existing file so FileMode.Create can overwrite it.
    /// Returns false if the file cannot be opened; otherwise returns the result of collide.Save.
    /// </summary>
    public static bool SaveCollide(UECollide collide, string pathname)
    {
        System.IO.FileInfo tfile = new System.IO.FileInfo(pathname);
        if (tfile.Exists)
        {
            tfile.Attributes = System.IO.FileAttributes.Normal;
        }

        UEBinaryFile bFile = new UEBinaryFile(System.Text.Encoding.Unicode);
        if (!bFile.OpenWrite(pathname, BelraVex.OPEN_MODE.OPEN_WRITE_CREATE))
        {
            bFile.Close();
            return false;
        }

        // Version 2 is written into every file saved here; loaders pass it on through Load's
        // version argument.
        bFile.Writer.Write((uint)2);
        bFile.Writer.Write((int)collide.DataFlag);

        bool bret = collide.Save(bFile);
        bFile.Close();

        return bret;
    }

    public static bool LoadCollide(string path, UECollide collide)
    {
        if (System.String.IsNullOrEmpty(path))
        {
            return false;
        }
        bool bRet = true;
        try
        {
            UEBinaryFile bFile = new UEBinaryFile(System.Text.Encoding.Unicode);
            // OpenWrite passes OPEN_READ on to Open, so this opens the file for reading and
            // creates a Reader.
            if (!bFile.OpenWrite(path, BelraVex.OPEN_MODE.OPEN_READ))
            {
                bFile.Close();
                bRet = false;
                return bRet;
            }
            uint version = bFile.Reader.ReadUInt32();
            // pair from Save ordering 
            collide.DataFlag = (COLLIDE_DATA_FLAG)bFile.Reader.ReadInt32();
            bRet &= collide.Load(bFile, version);

            bFile.Close();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            bRet = false;
        }

        return bRet;
    }

    /// <summary>
    /// Works like the path overload but reads from the array, and a null array returns false. Any
    /// exception, such as one from a truncated header, is logged and gives false.
    /// </summary>
    public static bool LoadCollide(byte[] data, UECollide collide)
    {
        if (data == null)
        {
            return false;
        }
        bool bRet = true;
        try
        {
            UEBinaryFile bFile = new UEBinaryFile(System.Text.Encoding.Unicode);
            if (!bFile.OpenMem(data, OPEN_MODE.OPEN_READ))
            {
                bFile.Close();
                bRet = false;
                return bRet;
            }
            uint version = bFile.Reader.ReadUInt32();
            // pair from Save ordering 
            collide.DataFlag = (COLLIDE_DATA_FLAG)bFile.Reader.ReadInt32();
            bRet &= collide.Load(bFile, version);

            bFile.Close();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            bRet = false;
        }

        return bRet;
    }
}
