/*
 * Wraps text by joining space-separated words into lines of at most lineSize characters, unless
 * one word alone is longer.
 */
using UnityEngine;

[System.Serializable]
public class WordWrap : MonoBehaviour 
{
	public void Start () 
	{
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
	}
	
	public static string ProcessString(string inStr, int lineSize)
	{
		string newStr = "";
			
		// A new line starts when appending the next word would exceed lineSize; each line keeps a
		// leading space.
		var parts = inStr.Split(" "[0]);
		
		var currStr = "";
		for (var i = 0 ; i < parts.Length ; i++)
		{
			var tempStr = currStr + " " + parts[i];
			if (tempStr.Length > lineSize && currStr != "")
			{
				newStr += currStr + "\n ";
				currStr =  parts[i];
			}
			else
				currStr = tempStr;
		}
		newStr += currStr;
		
		return newStr;
	}
	
}
