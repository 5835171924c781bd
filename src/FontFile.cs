using UnityEngine;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// A BMFont XML descriptor: <font><common lineHeight scaleW scaleH/><chars><char …/></chars></font>.
/// Each descriptor asset is parsed once and shared by every text that uses it.
/// </summary>
public class FontFile
{
	public FontCommon Common;
	public Dictionary<int, FontChar> Char_Dic;

	private static Dictionary<TextAsset, FontFile> Font_Doc_Dic = new Dictionary<TextAsset, FontFile>();

	/// <summary>
	/// A missing attribute reads as 0; a second char with the same id replaces the first.
	/// </summary>
	public static FontFile Load(TextAsset font_doc)
	{
		if (Font_Doc_Dic.ContainsKey(font_doc))
		{
			return Font_Doc_Dic[font_doc];
		}

		XmlDocument doc = new XmlDocument();
		doc.Load(new StringReader(font_doc.text));

		XmlElement root = doc.DocumentElement;

		FontFile font = new FontFile();
		font.Common = new FontCommon();
		font.Char_Dic = new Dictionary<int, FontChar>();

		XmlElement common = (XmlElement)root.SelectSingleNode("common");
		if (common != null)
		{
			font.Common.LineHeight = Read_Float(common, "lineHeight");
			font.Common.ScaleW = Read_Float(common, "scaleW");
			font.Common.ScaleH = Read_Float(common, "scaleH");
		}

		XmlNodeList char_list = root.SelectNodes("chars/char");
		for (int i = 0; i < char_list.Count; i++)
		{
			XmlElement ele = (XmlElement)char_list[i];

			FontChar one = new FontChar();
			one.ID = (int)Read_Float(ele, "id");
			one.X = Read_Float(ele, "x");
			one.Y = Read_Float(ele, "y");
			one.Width = Read_Float(ele, "width");
			one.Height = Read_Float(ele, "height");
			one.XOffset = Read_Float(ele, "xoffset");
			one.YOffset = Read_Float(ele, "yoffset");
			one.XAdvance = Read_Float(ele, "xadvance");

			font.Char_Dic[one.ID] = one;
		}

		Font_Doc_Dic.Add(font_doc, font);

		return font;
	}

	private static float Read_Float(XmlElement ele, string name)
	{
		if (!ele.HasAttribute(name))
		{
			return 0;
		}
		return float.Parse(ele.GetAttribute(name), CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// The font's line height and atlas size, in pixels.
/// </summary>
public class FontCommon
{
	public float LineHeight;
	public float ScaleW;
	public float ScaleH;
}

/// <summary>
/// One glyph: its rectangle on the atlas (Y counted down from the top), where it sits relative
/// to the pen and the line top, and how far it moves the pen.
/// </summary>
public class FontChar
{
	public int ID;
	public float X;
	public float Y;
	public float Width;
	public float Height;
	public float XOffset;
	public float YOffset;
	public float XAdvance;
}
