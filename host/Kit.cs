// The scene builders' tools: objects, texts, buttons, placeholder clips and sounds, prefabs, and
// the pieces every scene shares (cameras, ButtonManager).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MAG_Host
{
	public static class Kit
	{
		public const int UI_Layer = 8;
		public static readonly string[] User_Layers = { "UI", "Projectile", "Hitable", "DeadOne", "LostOne", "Static_Obj", "Camera", "Background" };

		static readonly Dictionary<string, TextAsset> s_Assets = new Dictionary<string, TextAsset>();

		/// <summary>A data file of assets/ as a TextAsset (one per file, as Unity shares an asset).</summary>
		public static TextAsset Asset(string file)
		{
			TextAsset a;
			if (!s_Assets.TryGetValue(file, out a))
			{
				a = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "assets", file)));
				s_Assets[file] = a;
			}
			return a;
		}

		public static GameObject Obj(string name, Transform parent, Vector3 local_pos)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
				go.layer = parent.gameObject.layer;
			}
			go.transform.localPosition = local_pos;
			return go;
		}
		public static GameObject Obj(string name) { return Obj(name, null, Vector3.zero); }

		/// <summary>A bitmap text in the game's font; with a tag its words come from Text.xml in the game language.</summary>
		public static cBMP_Text Text(string name, Transform parent, Vector3 local_pos, string tag)
		{
			cBMP_Text t = Obj(name, parent, local_pos).AddComponent<cBMP_Text>();
			t.Font_File = Asset("Font.xml");
			t.ML_Doc = Asset("Text.xml");
			t.Text_Tag = tag;
			return t;
		}

		/// <summary>A button with a box collider that sends up_message to target when released on it.</summary>
		public static cBaseButton Button(string name, Transform parent, Vector3 local_pos, Vector3 size, GameObject target, string up_message)
		{
			return Button<cBaseButton>(name, parent, local_pos, size, target, up_message);
		}
		public static T Button<T>(string name, Transform parent, Vector3 local_pos, Vector3 size, GameObject target, string up_message) where T : cBaseButton
		{
			GameObject go = Obj(name, parent, local_pos);
			go.AddComponent<BoxCollider>().size = size;
			go.AddComponent<MeshRenderer>();
			T b = go.AddComponent<T>();
			b.Target_Object = target;
			b.Up_In_C_Function_Name = up_message;
			return b;
		}

		/// <summary>A placeholder clip: a name, a length, and events as (time, method) pairs.</summary>
		public static AnimationClip Clip(string name, float length, params object[] events)
		{
			AnimationClip c = new AnimationClip(name, length);
			for (int i = 0; i + 1 < events.Length; i += 2)
			{
				AnimationEvent e = new AnimationEvent();
				e.time = Convert.ToSingle(events[i]);
				e.functionName = (string)events[i + 1];
				c.AddEvent(e);
			}
			return c;
		}

		/// <summary>An Animation holding the clips; it plays none until a script asks.</summary>
		public static Animation Anim(GameObject go, params AnimationClip[] clips)
		{
			Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			a.playAutomatically = false;
			foreach (AnimationClip c in clips) a.AddClip(c, c.name);
			if (a.clip == null && clips.Length > 0) a.clip = clips[0];
			return a;
		}

		public static AudioClip Sound(string name, float length) { return new AudioClip(name, length); }

		public static AudioSource Audio(GameObject go)
		{
			AudioSource s = go.AddComponent<AudioSource>();
			s.playOnAwake = false;
			return s;
		}

		/// <summary>A 2D animation player reading assets/name_SELTEZA.xml and assets/name_PI.xml, playing the motion called name.</summary>
		public static cADV_SELTEZA_Player SELTEZA(GameObject go, string name)
		{
			cADV_SELTEZA_Player p = go.AddComponent<cADV_SELTEZA_Player>();
			p.SELTEZA_File = Asset(name + "_SELTEZA.xml");
			p.PI_File = Asset(name + "_PI.xml");
			p.Image = new Texture2D(1, 1);
			p.SELTEZA_Material = new Material((Shader)null);
			p.SELTEZA_Name = name;
			return p;
		}

		public static GameObject Prefab(GameObject go) { return PlayerLoop.Make_Prefab(go); }

		// ---- shared pieces -----------------------------------------------------------------------

		/// <summary>The orthographic UI camera (one unit a pixel, centred) that sees the UI layer.</summary>
		public static Camera UI_Camera()
		{
			GameObject go = Obj("UI_Camera");
			go.layer = UI_Layer;
			Camera c = go.AddComponent<Camera>();
			c.orthographic = true;
			c.cullingMask = 1 << UI_Layer;
			c.farClipPlane = 3000;
			c.depth = 1;
			go.AddComponent<SELTEZACameraScript>();
			return c;
		}

		/// <summary>The perspective camera tagged MainCamera that sees everything but the UI.</summary>
		public static Camera Main_Camera(Vector3 position)
		{
			GameObject go = Obj("Main Camera", null, position);
			go.tag = "MainCamera";
			Camera c = go.AddComponent<Camera>();
			c.cullingMask = ~(1 << UI_Layer);
			return c;
		}

		public static ButtonManager Button_Manager(Camera ui, Camera main)
		{
			ButtonManager m = Obj("ButtonManager").AddComponent<ButtonManager>();
			m.UI_Camera = ui;
			m.UI_Button_Mask = 1 << UI_Layer;
			m.Non_UI_Camera = main;
			m.Non_UI_Button_Mask = main != null ? 1 << LayerMask.NameToLayer("Hitable") : 0;
			m.BackGround_Button_Mask = 1 << LayerMask.NameToLayer("Background");
			return m;
		}

		/// <summary>"/BGM": the scene's music, one placeholder track.</summary>
		public static cBGM BGM(string track)
		{
			GameObject go = Obj("BGM");
			Audio(go);
			cBGM bgm = go.AddComponent<cBGM>();
			bgm.Deault_Clip_Data = new cBGM.Clip_Data();
			bgm.Deault_Clip_Data.Clip = Sound(track, 120);
			return bgm;
		}

		/// <summary>The game manager as a scene holds it: the one of Main keeps the settings.</summary>
		public static MAG_GM Game_Manager(bool main)
		{
			MAG_GM gm = Obj("GM").AddComponent<MAG_GM>();
			gm.Main_GM = main;
			gm.Language_Array = new SystemLanguage[] { SystemLanguage.English, SystemLanguage.ChineseTraditional };
			return gm;
		}
	}
}
