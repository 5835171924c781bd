/*
 * Pairs one font character with its position within a text line.
 */
using UnityEngine;

public class cChar_Line_Data {
	
	

	//本行的字符
	public FontChar FontChar;
	
	//本行的坐标
	public Vector2 Pos ;
}
