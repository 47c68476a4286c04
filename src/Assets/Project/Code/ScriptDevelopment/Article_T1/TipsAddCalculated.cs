/*
 * Holds one entry of three strings, all set together by the constructor.
 */
using UnityEngine;

public class Word{
public string no;
public string skill;
public string champion;
	public Word( string n, string s, string c )
	{
		no = n;
		skill = s;
		champion = c;
	}
}
