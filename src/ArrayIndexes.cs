/*
 * Wraps an int array in a serializable class so Unity can serialize it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ArrayIndexes
{
    public int[] indexes;
}
