using UnityEngine;

/// <summary>
/// Field tables for csStoryMapFieldGenerator, indexed [row, column]: 0 is empty, a positive
/// value is a path cell, 100 a story node and 101 a mini node. int[,] cannot be serialized, so a
/// map sets the tables in code; empty tables give an empty field.
/// </summary>
public class csStoryMapOrgData : MonoBehaviour
{
	public int[,] _mainStoryData = new int[0, 0];
	public int[,] _subStoryData = new int[0, 0];
}
