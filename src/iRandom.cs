/*
 * Random helpers: Range draws from one shared System.Random under a lock with end exclusive, and
 * Random returns a new generator seeded from the current tick count cast to int.
 */
using UnityEngine;


using System;

public sealed class iRandom
{
    private static readonly System.Random sharedRandom = new System.Random();
    private static readonly object sharedRandomLock = new object();

    public iRandom()
    {

    }

    public static System.Random Random()
    {
        return new System.Random((int)DateTime.Now.Ticks);
    }

    public static int Range(int start, int end)
    {
        lock (sharedRandomLock)
        {
            return sharedRandom.Next(start, end);
        }
    }
}
