/*
 * Drives the Factory level through the Play base class, with the same steps each time. Start loads
 * the scene, Run feeds host commands such as "step N", and Step_Until steps until its condition
 * holds within the given limit. The tests write shared static state (cash, score, hook weights)
 * and skull or spawner fields directly, to push the waves and spawners into the case under test.
 * Results are read back through shown texts, saved values and component fields. The jobs tests
 * follow a whole play path; the rule tests below them pin single behaviours the jobs rely on.
 */
using System;
using System.Linq;
using MAG_Host;
using UnityEngine;
using Xunit;

public class FactoryTests : Play
{
	/// <summary>
	/// The seed is set before Start so the level's first random draws repeat on every run; xUnit
	/// builds a new instance per test, so each test gets its own freshly started level.
	/// </summary>
	public FactoryTests() { UnityEngine.Random.seed = 7; Start("Factory"); }

	/// <summary>Aims the crosshair at the object, pumps once (Amoeba fills the AP) and fires.</summary>
	static void Shoot(GameObject target)
	{
		// Aims at the centre of the collider's bounds rather than the transform's origin, so the
		// shot lands on the collider itself.
		Aim(target.collider.bounds.center);
		cCrosshair crosshair = Game.Object_Named("Crosshair").GetComponent<cCrosshair>();
		crosshair.Increase_AP();
		crosshair.Fire();
	}

	/// <summary>Only rat hooks; the first one rides the line until the line stops it over the grinder.</summary>
	static cH_Rat Rat_Stopped_Over_Grinder()
	{
		// Only the fourth of the five weights is non-zero, so every later spawn is that kind;
		// assigning the static array replaces whatever weights the current wave set.
		cHook_Spawner.Hook_Weight_Array = new int[] { 0, 0, 0, 1, 0 };
		Assert.True(Step_Until(() => All<cHook>().Length > 0, 180));
		cH_Rat rat = All<cHook>()[0].GetComponentInChildren<cH_Rat>();
		Assert.NotNull(rat);
		// A hook's position only reaches x >= 0 once the line has carried it to the grinder; the
		// 240-step limit fails the test if the line never gets there.
		Assert.True(Step_Until(() => rat.transform.position.x >= 0, 240));
		// Three more steps give the line time to come to rest, so callers can compare positions
		// from here on.
		Game.Step(3);
		return rat;
	}

	// ---- jobs ----------------------------------------------------------------------------------

	[Fact]
	public void Waves_Show_Their_Goal_Advance_On_Cash_And_End_In_The_End_Dialog()
	{
		// At 140 steps no target text exists yet; 20 steps later the first wave's goal is shown,
		// and after 90 more the label shows only the amount.
		Run("step 140");
		Assert.Null(Game.Texts().FirstOrDefault(t => t.StartsWith("Factory_Wave: Target")));
		Run("step 20");
		Assert.Equal("Target 100.00", Text("Factory_Wave"));
		Run("step 90");
		Assert.Equal("100.00", Text("Factory_Wave"));

		// Adding exactly the first goal of 100 advances the wave: the next goal reads 300 and the
		// register's "num" text shows the cash.
		cCash_Register.Cash += 100;
		Run("step 5");
		Assert.Equal("Target 300.00", Text("Factory_Wave"));
		Assert.Equal("100.00", Text("num"));
		Run("step 90");
		// Cash now totals 300, which meets the second goal, so the third wave starts and shows its
		// sudden-death text instead of a target.
		cCash_Register.Cash += 200;
		Run("step 5");
		Assert.Equal("Sudden death!", Text("Factory_Wave"));

		// Sets a score, then drains far more than the 1000 HP so the player dies; the end dialog
		// must move to local y 0 and the level's best must be saved.
		cScore.Change_Score_Num(42);
		Player.ChangeHP(-3000);
		Assert.Equal("You died!", Text("Dead_Text"));
		Assert.Equal(0, Game.Object_Named("End_Dialog").transform.localPosition.y);
		Assert.Equal("12", Saved("factory"));
	}

	[Fact]
	public void Hook_Line_Runs_Stops_And_Restarts_And_A_Shot_Creature_Drops_And_Scores()
	{
		cH_Rat rat = Rat_Stopped_Over_Grinder();
		Transform head = rat.transform.parent;
		// The head's x is recorded while the line is stopped; it must not change during the next
		// 15 steps.
		float x = head.position.x;
		Run("step 15");
		Assert.Equal(x, head.position.x);

		Shoot(rat.gameObject);
		Run("step 20");
		// A hit creature is unparented from its hook and falls below 3.5; its score is (int)(20 *
		// 0.3f) = 6.
		Assert.Null(rat.transform.parent);
		Assert.True(rat.transform.position.y < 3.5f, rat.transform.position.ToString());
		Assert.Equal((int)(20 * 0.3f), cScore.Score);
		// Once the creature is gone the line restarts, and the head must move more than one unit
		// past where it stood.
		Assert.True(Step_Until(() => head.position.x > x + 1, 120));
	}

	[Fact]
	public void Grinder_Grinds_What_Falls_In_And_The_Checkout_Turns_Products_Into_Cash()
	{
		cSkull skull = Game.Object_Named("Skull").GetComponent<cSkull>();
		// A chance of 100 makes the skull's grinder remark certain, so the text check below never
		// depends on the dice.
		skull.Processor_Word_Chance = 100;
		cH_Rat rat = Rat_Stopped_Over_Grinder();
		Shoot(rat.gameObject);
		Assert.True(Step_Until(() => rat == null, 60));
		// Either of the two remarks may be picked; the test accepts both.
		Assert.Contains(Game.Texts(), t => t == "Trash_Word(Clone): Into the grinder!" || t == "Trash_Word(Clone): Fresh meat!");
		// Game.Show gives a text snapshot of the saw; a changed snapshot two steps later shows
		// that the saws are turning.
		string saw = Game.Show(Game.Object_Named("Saw_L"));
		Run("step 2");
		Assert.All(All<cRoundSaw>(), s => Assert.True(s.On_Off));
		Assert.NotEqual(saw, Game.Show(Game.Object_Named("Saw_L")));
		Assert.Empty(All<cProduct>());
		// Grinding runs in order: first no product, then a product, then a cash object carrying
		// the product's value.
		Assert.True(Step_Until(() => All<cProduct>().Length > 0, 30));
		Assert.True(Step_Until(() => All<cCash>().Length > 0, 30));
		Assert.Equal("¤12.50", All<cCash>()[0].transform.Find("Value").GetComponent<cBMP_Text>().Text);
		// The register only takes the 12.50 once the cash object reaches it, within 90 steps.
		Assert.True(Step_Until(() => cCash_Register.Cash == 12.5m, 90));
		Assert.Equal("12.50", Text("num"));
		// Score is the kill's (int)(20 * 0.3f) = 6 plus the sale's (int)(12 * 0.3f) = 3, which is
		// 9.
		Assert.Equal((int)(20 * 0.3f) + (int)(12 * 0.3f), cScore.Score);
		Run("step 5");
		// Five steps after the sale, every saw has switched off again.
		Assert.All(All<cRoundSaw>(), s => Assert.False(s.On_Off));
	}

	[Fact]
	public void Souls_Fly_Into_The_Skull_Which_Pukes_When_Full_Hurts_When_Shot_And_Taunts()
	{
		cSkull skull = Game.Object_Named("Skull").GetComponent<cSkull>();
		// With Max_Soul 1 a single soul fills the skull, and a chance of 100 forces the taunt.
		skull.Max_Soul = 1;
		skull.Asshole_Word_Chance = 100;
		Run("step 10");
		Transform mouth = skull.transform.Find("mouth");
		// The soul is drawn from a point in front of the skull; it must first rise, then reach
		// within 0.5 of the mouth.
		cSkull.Draw_Soul(new Vector3(0, 0, 5));
		cDrawSoul soul = All<cDrawSoul>().Single();
		Run("step 5");
		Assert.True(soul.transform.position.y > 0);
		Assert.True(Step_Until(() => Vector3.Distance(soul.transform.position, mouth.position) < 0.5f, 90));
		// A full skull plays its puke animation and spawns a hitable puke object.
		Assert.True(Step_Until(() => skull.animation.IsPlaying("skull_puke"), 60));
		Assert.True(Step_Until(() => All<cHitable>().Any(h => h.name == "Puke(Clone)"), 30));

		Run("step 90");
		// Shooting the skull hurts the player: 1000 - (int)(13 * 0.4f) = 1000 - 5 = 995.
		Shoot(skull.gameObject);
		Assert.True(Step_Until(() => Player.HP < 1000, 30));
		Assert.Equal(1000 - (int)(13 * 0.4f), Player.HP);
		Assert.Contains(Game.Texts(), t => t.StartsWith("Trash_Word(Clone): ") && t.Length > 12);
	}

	[Fact]
	public void Rats_Walk_Wait_And_Die_Zombies_Jump_And_Strike_And_Bodies_Sink_In_The_Water()
	{
		// Rats may take up to 270 steps to appear; the first one must walk more than one unit
		// before entering its wait phase.
		Assert.True(Step_Until(() => All<cRat>().Length > 0, 270));
		cRat rat = All<cRat>()[0];
		Vector3 start = rat.transform.position;
		Assert.True(Step_Until(() => rat.AI_MainPhase.Current_Sub_Phase_Key == (int)cRat.cRat_AI.PhaseEnum.Wait_Phase, 90));
		Assert.True(Vector3.Distance(start, rat.transform.position) > 1);
		Assert.True(rat.transform.Find("mesh").animation.IsPlaying("rat_wait"));
		Shoot(rat.gameObject);
		// After the shot the rat's HP falls to zero or below, and its mesh keeps an Animation
		// component.
		Assert.True(Step_Until(() => rat.HP <= 0, 30));
		Assert.True(rat.transform.Find("mesh").GetComponent<Animation>() != null);
		// A drag of 5 marks the body as sunk in the water; a splash, one corrosion effect bound to
		// this rat and one soul must exist by then.
		Assert.True(Step_Until(() => rat.rigidbody.drag == 5, 90));
		Assert.NotEmpty(All<cWater_Splash>());
		Assert.Same(rat.transform, All<cCorrosion>().Single().Bind_Obj_Trans);
		Assert.Single(All<cDrawSoul>());

		cZhou_Spawner spawner = Game.Object_Named("Zhou_Spawner").GetComponent<cZhou_Spawner>();
		// The zombie spawner starts switched off; it is turned on and its timer drawn by hand so a
		// zombie comes within 180 steps.
		spawner.OnOff = true;
		spawner.Random_Timer();
		Assert.True(Step_Until(() => All<cZhou>().Length > 0, 180));
		cZhou zhou = All<cZhou>()[0];
		Assert.True(Step_Until(() => zhou.AI_MainPhase.Current_Sub_Phase_Key == (int)cZhou.cZhou_AI.PhaseEnum.Jump, 150));
		// The jump uses an angle of 50 and lands within 0.5 of (0, -0.5, -6); its strike then
		// costs 80 HP.
		Assert.Equal(50, zhou.Angle);
		Assert.True(Step_Until(() => zhou.AI_MainPhase.Current_Sub_Phase_Key == (int)cZhou.cZhou_AI.PhaseEnum.Landing, 120));
		Assert.True(Vector3.Distance(zhou.transform.position, new Vector3(0, -0.5f, -6)) < 0.5f);
		Assert.True(Step_Until(() => Player.HP < 1000, 60));
		Assert.Equal(1000 - 80, Player.HP);
	}

	// ---- rules the jobs rest on ----------------------------------------------------------------

	[Fact]
	public void A_Comma_Decimal_Culture_Reads_Fractional_Revenues_And_Speeds_As_Written()
	{
		// The whole body runs under a comma-decimal culture, so the XML's "12.5" and "2.5" must
		// still be read with a point as the decimal separator.
		In_Comma_Culture(() =>
		{
			cCash_Register register = Game.Object_Named("Cash_Register").GetComponent<cCash_Register>();
			// A replacement document with two waves: the first needs 12.5 and spawns rat hooks at
			// speed 2.5, the second has a revenue of -1.
			register.Factory_Doc = new TextAsset("Factory", "<factory><wave><revenue>12.5</revenue>"
				+ "<hook onoff=\"true\" speed=\"2.5\" fly=\"0\" cock=\"0\" pig=\"0\" rat=\"1\" stool=\"0\"/></wave>"
				+ "<wave><revenue>-1</revenue></wave></factory>");
			Run("step 160");
			Assert.Equal(2.5f, Game.Object_Named("Hook_Spawner").GetComponent<cHook_Spawner>().Speed);
			cCash_Register.Cash += 12.5m;
			// Adding exactly 12.5 advances the register from the first wave to index 2.
			Assert.Equal(2, register.Wave_Index);
		});
	}

	[Fact]
	public void Endless_Wave_Never_Advances_And_Hook_Weights_Come_From_The_Wave()
	{
		Run("step 160");
		// The first wave's hook weights come from the level's own document.
		Assert.Equal(new int[] { 3, 1, 0, 2, 1 }, cHook_Spawner.Hook_Weight_Array);
		cCash_Register.Cash += 300;
		Assert.Equal(2, Game.Object_Named("Cash_Register").GetComponent<cCash_Register>().Wave_Index);
		cCash_Register.Cash += 300;
		// Two payments of 300 take the index from 1 to 3, the last wave, whose weights are all 2.
		Assert.Equal(3, Game.Object_Named("Cash_Register").GetComponent<cCash_Register>().Wave_Index);
		Assert.Equal(new int[] { 2, 2, 2, 2, 2 }, cHook_Spawner.Hook_Weight_Array);
		Assert.True(Step_Until(() => One<cNinja_Cat>() != null, 400)); // the last wave lets the cats out
		Assert.True(Step_Until(() => One<cTarget_Timer>() != null, 450)); // and the power-ups
		// Even a huge payment leaves the last wave at index 3, and the end dialog stays away from
		// y 0.
		cCash_Register.Cash += 100000;
		Assert.Equal(3, Game.Object_Named("Cash_Register").GetComponent<cCash_Register>().Wave_Index);
		Assert.NotEqual(0, Game.Object_Named("End_Dialog").transform.localPosition.y);
	}

	[Fact]
	public void Full_Skull_Sends_Souls_Away_And_Grinder_Shoots_Queued_Batches_In_Turn()
	{
		cSkull skull = Game.Object_Named("Skull").GetComponent<cSkull>();
		skull.Max_Soul = 1;
		Run("step");
		// With room for one soul, the second soul drawn gets no skull (Bind_Skull stays null) and
		// flies up past y 15 within 90 steps.
		cSkull.Draw_Soul(new Vector3(0, 0, 5));
		cSkull.Draw_Soul(new Vector3(4, 0, 5));
		cDrawSoul away = All<cDrawSoul>().Single(s => s.Bind_Skull == null);
		Run("step 90");
		Assert.True(away.transform.position.y > 15, away.transform.position.ToString());

		cProcessor grinder = Game.Object_Named("Processor").GetComponent<cProcessor>();
		// The product is the first product prefab of the rat's raw-food component, queued as two
		// batches: three, then one.
		GameObject product = Game.Object_Named("Rat_Spawner").GetComponent<cRat_Spawner>().Rat_Prefab.GetComponent<cRawFood>().Product_Prefab[0];
		grinder.Add_Produce(new GameObject[] { product, product, product });
		grinder.Add_Produce(new GameObject[] { product });
		// After 15 steps nothing has come out; by 25 the first batch of three has, counted with
		// cash since products turn into cash.
		Run("step 15");
		Assert.Empty(All<cProduct>());
		Run("step 10");
		Assert.Equal(3, All<cProduct>().Length + All<cCash>().Length);
		Run("step 20");
		// The second batch only comes out after the first, bringing the total to four.
		Assert.Equal(4, All<cProduct>().Length + All<cCash>().Length);
	}
}
