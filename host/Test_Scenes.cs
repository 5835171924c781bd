// The developers' test scene Test3D: the grid of animated samples, the ground that spawns test
// objects, the Adder grids, the reset button and the G-sensor tester.
using UnityEngine;

namespace MAG_Host
{
	public static class Test3D_Scene
	{
		public static void Build()
		{
			// One perspective camera; the test scene's buttons all sit in the 3D world.
			Camera main = Kit.Main_Camera(new Vector3(0, 20, -30));
			main.transform.LookAt(Vector3.zero);
			Kit.Button_Manager(main, null).UI_Button_Mask = ~0;

			GameObject sample = Kit.Prefab(Kit.Obj("Sample"));
			Kit.Anim(sample, Kit.Clip("idle", 1)).wrapMode = WrapMode.Loop;
			Test3D grid = Kit.Obj("Test3D").AddComponent<Test3D>();
			grid.Clone_Sample = sample;
			grid.X_amt = 4;
			grid.Z_amt = 2;
			grid.Space = 3;

			GameObject ground = Kit.Obj("Ground", null, new Vector3(0, -0.5f, 0));
			ground.layer = LayerMask.NameToLayer("Hitable");
			ground.AddComponent<BoxCollider>().size = new Vector3(60, 1, 30);
			TestGround test_ground = ground.AddComponent<TestGround>();
			test_ground.UpOffset = 5;
			GameObject cube = Kit.Prefab(Kit.Obj("Cube"));
			cube.AddComponent<BoxCollider>();
			GameObject ball = Kit.Prefab(Kit.Obj("Ball"));
			ball.AddComponent<SphereCollider>();
			test_ground.TestObj = new GameObject[] { cube, ball, SELTEZA_Obj("Walker", "walk") };

			Adder adder = Kit.Obj("Adder").AddComponent<Adder>();
			adder.CloneObj = Kit.Prefab(Kit.Obj("Clone_B"));
			Kit.Anim(adder.CloneObj, Kit.Clip("run", 0.5f)).wrapMode = WrapMode.Loop;
			adder.CloneSELTEZA = SELTEZA_Obj("Jumper", "jump");
			adder.CloneSELTEZA_2 = Kit.Prefab(Kit.Obj("Sparks"));
			adder.CloneSELTEZA_2.AddComponent<ParticleSystem>();
			adder.X_amt = 4;
			adder.Y_amt = 2;
			adder.SELTEZA_X_amt = 2;
			adder.SELTEZA_Y_amt = 1;
			adder.P_X_amt = 2;
			adder.P_Y_amt = 1;

			Kit.Button<stdReset_Button>("Reset", null, new Vector3(12, 3, 0), new Vector3(3, 1.5f, 1), null, null);
			Kit.Obj("G_Test").AddComponent<cG_Test>();
		}

		/// <summary>A prefab that plays one motion of the test SELTEZA file in a loop with the old player.</summary>
		static GameObject SELTEZA_Obj(string name, string motion)
		{
			GameObject go = Kit.Prefab(Kit.Obj(name));
			cSELTEZA_Player player = go.AddComponent<cSELTEZA_Player>();
			player.SELTEZA_File = Kit.Asset("Test_SELTEZA.xml");
			player.PI_File = Kit.Asset("Test_PI.xml");
			player.Image = new Texture2D(128, 64);
			player.SELTEZA_Material = new Material(Shader.Find("SELTEZA"));
			player.SELTEZA_Name = motion;
			player.Auto_Play = true;
			player.Loop = true;
			return go;
		}
	}
}
