using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Helper class for communicating with the Unity Console.
/// Generates custom links / hyperlinks in the logging output.
/// Mimics the UnityEngine.Debug class at vary basic level
/// </summary>
public static class ConsoleProDebug
{
	public static void Clear()
	{
	}

	/// <summary>
	/// Write a log entry to a filter
	/// Uses the Debug.Log
	/// </summary>
	/// <param name='inLog'>
	/// The log entry.
	/// </param>
	/// <param name='inFilterName'>
	/// The filter name.
	/// </param>
    public static void LogToFilter(string inLog, string inFilterName)
    {       
		// The trailing CPAPI line is a command that Console Pro reads to send the entry to the
		// named filter.
		UnityEngine.Debug.Log( inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
    }


	/// <summary>
	/// Watch the specified variable with a inName and the value of inValue
	/// </summary>
	/// <param name='inName'>
	/// In name.
	/// </param>
	/// <param name='inValue'>
	/// In value.
	/// </param>
	public static void Watch( string inName, string inValue )
	{
		// Logs the value and tags it as a watch under inName, so repeated calls update one watch
		// entry.
		UnityEngine.Debug.Log( inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}" );
	}
}
