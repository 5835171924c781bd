/*
 * Parses a multilingual XML text asset into one BMP_Text_ML_Data per language and caches the
 * result per asset in a static dictionary, so repeated calls for the same asset return the same
 * dictionary. Each SystemLanguage child of the root gives a language from its L attribute, and its
 * Text children are kept in document order in the array and, when they have a tag attribute, also
 * by that tag.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;

#region 这是WMT的BMP_TXT的多语言处理模块

[AddComponentMenu("DALNETRA/BMP_Text")]
public class BMP_Text_ML_Data {
	public SystemLanguage Language;
	
	public XmlElement[] Xml_Ele_Array;//全部的子标签
	public Dictionary<string, XmlElement> Xml_Ele_Dic;
	
	/// <summary>
	/// Keyed by the asset itself; an entry is added only after a whole document has parsed without
	/// an exception.
	/// </summary>
	private static Dictionary<TextAsset ,Dictionary<SystemLanguage,BMP_Text_ML_Data>> ML_Doc_Dic = new Dictionary<TextAsset, Dictionary<SystemLanguage, BMP_Text_ML_Data>>();
	
	public static Dictionary<SystemLanguage,BMP_Text_ML_Data> Load_ML_Doc(TextAsset ML_Doc){
		// A cached entry is reused only when it is non-null.
		if(ML_Doc_Dic.ContainsKey(ML_Doc) && ML_Doc_Dic[ML_Doc]!=null){
			//够存在，而且有值，那么直接返回
			return ML_Doc_Dic[ML_Doc];
		}
		
		Dictionary<SystemLanguage,BMP_Text_ML_Data> v1_dic = new Dictionary<SystemLanguage,BMP_Text_ML_Data>();
		
		XmlReader reader = XmlReader.Create(new StringReader(ML_Doc.text));
		
		XmlDocument doc = new XmlDocument();
		doc.Load(reader);
		reader.Close();
		
		XmlElement root = doc.DocumentElement;
		XmlElement ele_temp =null;
		
		XmlNodeList ele_temp_list = null;
		
		// Returning here caches nothing, so the next call parses the asset again.
		if(root == null ){
			return null;
		}
		
		ele_temp_list = root.SelectNodes("SystemLanguage");
		
		for (int i= 0  ; i< ele_temp_list.Count; i ++) {
			
			BMP_Text_ML_Data v1_data = new BMP_Text_ML_Data();
			v1_data.Xml_Ele_Dic = new Dictionary<string, XmlElement>();
			
			ele_temp = (XmlElement)ele_temp_list[i];
			
			// The L attribute must be a SystemLanguage enum name such as English; any other text
			// makes Enum.Parse throw.
			v1_data.Language = (SystemLanguage) System.Enum.Parse(typeof(SystemLanguage),ele_temp.GetAttribute("L"));
			
			
			XmlNodeList ele_temp_list_sub = ele_temp.SelectNodes("Text");
			
			v1_data.Xml_Ele_Array = new XmlElement[ele_temp_list_sub.Count];
			
			for (int j = 0; j < ele_temp_list_sub.Count; j ++) {
				
				XmlElement e_temp_sub = (XmlElement)ele_temp_list_sub[j];
				
				v1_data.Xml_Ele_Array[j] = e_temp_sub;
				
				if(e_temp_sub.HasAttribute("tag")){
					// Dictionary.Add throws if two Text elements in one language share a tag
					// value.
					v1_data.Xml_Ele_Dic.Add(e_temp_sub.GetAttribute("tag"),v1_data.Xml_Ele_Array[j]);
				}
			}
			
			// A language listed twice in one document also makes Add throw.
			v1_dic.Add(v1_data.Language,v1_data);			
			
		}
	
		
		ML_Doc_Dic.Add(ML_Doc,v1_dic);
		
		return v1_dic;
	}
	
}



#endregion
