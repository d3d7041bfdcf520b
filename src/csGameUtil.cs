/*
 * Declares an empty class that has only a parameterless constructor and holds no state.
 */
using System.Security.Cryptography;

public class csGameUtil
{
	public csGameUtil()
	{
	}
}
