/*
 * Loads a puzzle-image description from XML and binds every puzzle unit to one texture. The root
 * attributes give the image name, the unit count and GeneratePuzzleimageUnit. The first Count
 * child elements are then walked in sibling order, and each fills a cADV_PuzzleUnitData that is
 * stored both in PuzzleUnit and, by its name, in PUDiC. Load returns false if the root is missing
 * or the texture is null; in the second case the units are already filled but carry no texture.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class cADV_PI {

	public string TextureName;
	public int Count;
	public int GeneratePuzzleimageUnit;
	
	public cADV_PuzzleUnitData[] PuzzleUnit;
	
	public Texture2D PiTexture;
	
	public Dictionary<string, cADV_PuzzleUnitData> PUDiC = new Dictionary<string, cADV_PuzzleUnitData>();
	
	/// <summary>
	/// Returns true only when the XML has a root and a texture is given; PUDiC keeps entries from
	/// earlier calls on the same instance.
	/// </summary>
	public  bool Load (TextAsset pi_File, Texture2D image)
	{
		
		
		XmlReader reader = XmlReader.Create(new StringReader(pi_File.text));
		
		
		XmlElement root = null;
		XmlDocument doc = new XmlDocument();
		doc.Load(reader);
		reader.Close();
		
		root = doc.DocumentElement;
		
		if(root == null){
			Debug.Log("root null");
			Debug.Break();
			return false;
		}

		
		if(root.HasAttribute("ImageName")){
			TextureName = root.GetAttribute("ImageName");
		}
		
		if(root.HasAttribute("Count")){
			Count = System.Convert.ToInt32(root.GetAttribute("Count"));
		}
		
		if(root.HasAttribute("GeneratePuzzleimageUnit")){
			GeneratePuzzleimageUnit = System.Convert.ToInt32(root.GetAttribute("GeneratePuzzleimageUnit"));
		}
		
		// Count defaults to 0 when the attribute is absent, which leaves the array empty and skips
		// the loop.
		PuzzleUnit = new cADV_PuzzleUnitData[Count];
		
		XmlElement element_Puzzle;
		
		// Units are read by walking siblings, so the root needs at least Count child nodes and
		// each must be an element for the cast to succeed.
		element_Puzzle = (XmlElement)root.FirstChild;
		
		for (int i = 0; i < PuzzleUnit.Length; i ++) {
			
			
			if(PuzzleUnit[i]==null){
				PuzzleUnit[i] = new cADV_PuzzleUnitData();
			}

			if(element_Puzzle.HasAttribute("Name")){
				PuzzleUnit[i].UnitName = element_Puzzle.GetAttribute("Name");
			}

			
			if(element_Puzzle.HasAttribute("UV")){
				
				// UV holds four comma-separated floats; parsing them with the invariant culture
				// means the decimal point is always '.'.
				string[] uv_s = element_Puzzle.GetAttribute("UV").Split(new char[]{','});
				PuzzleUnit[i].UV.x = System.Convert.ToSingle(uv_s[0], CultureInfo.InvariantCulture);
				PuzzleUnit[i].UV.y = System.Convert.ToSingle(uv_s[1], CultureInfo.InvariantCulture);
				PuzzleUnit[i].UV.z = System.Convert.ToSingle(uv_s[2], CultureInfo.InvariantCulture);
				PuzzleUnit[i].UV.w = System.Convert.ToSingle(uv_s[3], CultureInfo.InvariantCulture);
				
			}
			
			if(element_Puzzle.HasAttribute("OffsetPos")){
				string[] offsetPos_s = element_Puzzle.GetAttribute("OffsetPos").Split(new char[]{','});			
				PuzzleUnit[i].OffsetPos.x = System.Convert.ToInt32(offsetPos_s[0]);
				PuzzleUnit[i].OffsetPos.y = System.Convert.ToInt32(offsetPos_s[1]);
			}
			
			if(element_Puzzle.HasAttribute("Size")){
				string[] size_s = element_Puzzle.GetAttribute("Size").Split(new char[]{','});	
				PuzzleUnit[i].Size.x = System.Convert.ToInt32(size_s[0]);
				PuzzleUnit[i].Size.y = System.Convert.ToInt32(size_s[1]);
			}
			
			
			if(element_Puzzle.HasAttribute("OriginalSize")){
				string[] oSize_s = element_Puzzle.GetAttribute("OriginalSize").Split(new char[]{','});	
				PuzzleUnit[i].OriginalSize.x = System.Convert.ToInt32(oSize_s[0]);
				PuzzleUnit[i].OriginalSize.y = System.Convert.ToInt32(oSize_s[1]);
			}
			
			if(element_Puzzle.HasAttribute("ShowPosInPI")){
				string[] spi_s = element_Puzzle.GetAttribute("ShowPosInPI").Split(new char[]{','});	
				PuzzleUnit[i].ShowPosInPI.x = System.Convert.ToInt32(spi_s[0]);
				PuzzleUnit[i].ShowPosInPI.y = System.Convert.ToInt32(spi_s[1]);
			}
			
			// Derived offset, for example OriginalSize (100,80), Size (60,40) and OffsetPos (10,4)
			// give (50-30-10, 40-20-4) = (10,16).
			PuzzleUnit[i].TrueOffsetPos = PuzzleUnit[i].OriginalSize/2 - PuzzleUnit[i].Size/2 - PuzzleUnit[i].OffsetPos;
			
			// Dictionary.Add throws on a repeated unit name.
			PUDiC.Add(PuzzleUnit[i].UnitName,PuzzleUnit[i]);
			
			element_Puzzle = (XmlElement)element_Puzzle.NextSibling;
			
		}
		
		// The texture is stored before the null check, so PiTexture ends up null on that failure
		// path.
		PiTexture = image;
		if(PiTexture == null ){
			
			return false;
		}

		for (int i = 0; i < PuzzleUnit.Length; i++) {
			PuzzleUnit[i].PiTexture = PiTexture;
		}
	
		return true;		
		
	}
}
