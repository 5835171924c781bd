/*
 * Drives the main menu through the Play base class, with no settings file at first unless
 * Write_Settings supplies one. Touch commands press the option, layout, level-select and credits
 * controls; the tests read the shown labels, the values Saved reads from settings and the loaded
 * level name. Restarting with Start("Main") checks that choices come back from the saved settings.
 * One test starts a second host process to check that the system language is taken from the
 * environment.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using MAG_Host;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void Start_Without_Settings_Picks_The_System_Language_And_Starts_The_Music()
	{
		// Without a settings file the system language picks the labels, and starting the menu must
		// not write the file.
		Application.systemLanguage = SystemLanguage.ChineseTraditional;
		Start("Main");
		Run("step 2");
		Assert.Equal("開始", Text("start_Label"));
		Assert.True(Game.Object_Named("/BGM").GetComponent<AudioSource>().isPlaying);
		Assert.False(File.Exists(Settings_Path));

		// Started from the shell, the system language is the machine's.
		ProcessStartInfo host = new ProcessStartInfo("dotnet", "host.dll") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8, WorkingDirectory = System.AppContext.BaseDirectory };
		// LC_ALL and LC_MESSAGES are removed so LANG alone sets the locale, and HOME points the
		// child at the test data directory.
		host.Environment.Remove("LC_ALL");
		host.Environment.Remove("LC_MESSAGES");
		host.Environment["LANG"] = "zh_TW.UTF-8";
		host.Environment["HOME"] = Data_Path;
		using (Process run = Process.Start(host))
		{
			// The child is sent three commands and its whole output is read until it quits.
			run.StandardInput.Write("step 2\ntexts\nquit\n");
			Assert.Contains("start_Label: 開始", run.StandardOutput.ReadToEnd());
		}
	}

	[Fact]
	public void Start_Reads_The_Settings_File()
	{
		Application.systemLanguage = SystemLanguage.ChineseTraditional;
		// A Language_Index of 0 in the file overrides the system language; the saved difficulty
		// name is shown with a space for its underscore.
		Write_Settings("<Language_Index>0</Language_Index><Sensitivity>2.5</Sensitivity><Difficulty>Border_Collie</Difficulty><desk score=\"120\"/>");
		Start("Main");
		Run("step", "touch Go_Option_Page");
		Assert.Equal("Start", Text("start_Label"));
		Assert.Equal("2.5", Text("Sensitivity_Num"));
		Assert.Equal("Border Collie", Text("Difficulty_Text"));
		Assert.Equal("120", Text("Desk_Score"));
	}

	[Fact]
	public void Options_Change_Show_Save_And_Come_Back_After_A_Restart()
	{
		Start("Main");
		Run("touch Go_Option_Page", "touch Sensitivity_Up", "touch Sound_Down", "touch BGM_Down", "touch BGM_Down", "touch Difficulty_Up", "touch Play_Style_Up");
		// One press from the default moves sensitivity to 4.0, while two BGM presses down reach
		// 0.8.
		Assert.Equal("4.0", Text("Sensitivity_Num"));
		Assert.Equal("0.9", Text("Sound_Num"));
		Assert.Equal("0.8", Text("BGM_Num"));
		Assert.Equal("Homo sapiens", Text("Difficulty_Text"));
		Assert.Equal("Instinct", Text("Style_Text"));
		Assert.Equal("Homo_sapiens", Saved("Difficulty"));
		// The BGM source plays at the 0.8 setting scaled by 0.5, which is 0.4, compared to three
		// decimals.
		Assert.Equal(0.5f * 0.8f, Game.Object_Named("/BGM").GetComponent<AudioSource>().volume, 3);

		// A second Start reads the saved settings, so the changed values come back.
		Start("Main");
		Run("touch Go_Option_Page");
		Assert.Equal("4.0", Text("Sensitivity_Num"));
		Assert.Equal("0.8", Text("BGM_Num"));
		Assert.Equal("Instinct", Text("Style_Text"));

		Run("touch Default");
		// Default restores sensitivity 3.7, sound 0.5 and the FPS style, and saves the style.
		Assert.Equal("3.7", Text("Sensitivity_Num"));
		Assert.Equal("0.5", Text("Sound_Num"));
		Assert.Equal("FPS", Text("Style_Text"));
		Assert.Equal("FPS", Saved("Style"));
	}

	[Fact]
	public void Options_Stop_At_Their_Ends()
	{
		Start("Main");
		Run("touch Go_Option_Page");
		// Twelve rounds of presses push every option past its top so that each stops at its end.
		for (int i = 0; i < 12; i++) Run("touch Sensitivity_Up", "touch Sound_Up", "touch Difficulty_Up", "touch Play_Style_Up", "touch Next_Language");
		Assert.Equal("5.0", Text("Sensitivity_Num"));
		// The label shows one decimal, so the saved 4.98 reads as 5.0.
		Assert.Equal("4.98", Saved("Sensitivity"));
		Assert.Equal("1.0", Text("Sound_Num"));
		Assert.Equal("邊境牧羊犬", Text("Difficulty_Text"));
		Assert.Equal("直覺模式", Text("Style_Text"));
		Assert.Equal("1", Saved("Language_Index"));
		for (int i = 0; i < 20; i++) Run("touch Sensitivity_Down", "touch Sound_Down", "touch Difficulty_Down", "touch Play_Style_Down", "touch Last_Language");
		// Twenty rounds down reach the lower ends: sensitivity 1.68, sound 0, the first
		// difficulty, FPS and language 0.
		Assert.Equal("1.68", Saved("Sensitivity"));
		Assert.Equal("0", Saved("SoundVolume"));
		Assert.Equal("Amoeba", Text("Difficulty_Text"));
		Assert.Equal("FPS", Text("Style_Text"));
		Assert.Equal("0", Saved("Language_Index"));
	}

	[Fact]
	public void Button_Layout_Page_Drags_And_Saves_On_Escape()
	{
		Start("Main");
		Run("touch Go_Option_Page", "touch Go_AB_Page");
		Assert.DoesNotContain("sensitivity_Label: Sensitivity", Game.Texts());
		Vector2 pump = Game.Screen_Point(Game.Object_Named("Pump_Button"));
		// Drags the pump button 100 pixels left and 50 pixels up on screen, then Escape leaves the
		// layout page.
		Run("down Pump_Button", "move " + (pump.x - 100) + " " + (pump.y + 50), "up", "key Escape");
		// Escape saves the dragged position; the shot button's position is saved along with it.
		Assert.Equal("413.00", Saved("Pump_ButtonX"));
		Assert.Equal("32.00", Saved("Pump_ButtonY"));
		Assert.Equal("420.00", Saved("Shot_ButtonX"));
		// After Escape the options page is shown again.
		Assert.Contains("sensitivity_Label: Sensitivity", Game.Texts());
	}

	[Fact]
	public void Level_Select_Shows_Best_Scores_And_Plays_The_Selected_Level()
	{
		Write_Settings("<desk score=\"50\"/><kitchen score=\"70\"/><factory score=\"90\"/>");
		Start("Main");
		Run("touch Go_Start_Page");
		Assert.Equal("70", Text("Kitchen_Score"));
		// Right, right, left leaves Kitchen selected; 20 steps let the stander arrive within 0.01
		// of it.
		Run("touch Right_Button", "touch Right_Button", "touch Left_Button", "step 20");
		Vector3 stander = Game.Object_Named("Stander").transform.position;
		Assert.True(Vector3.Distance(stander, Game.Object_Named("Kitchen").transform.position) < 0.01f);
		Run("touch Play");
		// The first play goes to the First scene, where picking a style saves it and clears
		// first_time.
		Assert.Equal("First", Application.loadedLevelName);
		Run("touch Instinct", "step");
		Assert.Equal("Instinct", Saved("Style"));
		Assert.Equal("False", Saved("first_time"));
		Assert.True(Printed("Loaded scene Loading"));
		Assert.Equal("Kitchen", Application.loadedLevelName);

		// Back at the menu the selection starts at Desk, and with first_time false Play loads Desk
		// through the loading scene.
		Run("load Main", "touch Go_Start_Page", "touch Play", "step");
		Assert.True(Printed("Loaded scene Loading"));
		Assert.Equal("Desk", Application.loadedLevelName);
	}

	[Fact]
	public void Credits_Return_To_Main_And_Quit_Saves_And_Ends()
	{
		Start("Main");
		Run("touch Go_Credits");
		Assert.Equal("credits", Application.loadedLevelName);
		Run("key Escape");
		Assert.Equal("Main", Application.loadedLevelName);
		// The credits stay up through 899 steps and return to Main within two more.
		Run("touch Go_Credits", "step 899");
		Assert.Equal("credits", Application.loadedLevelName);
		Run("step 2");
		Assert.Equal("Main", Application.loadedLevelName);
		// After going back and forth, only one GM exists.
		Assert.Single(Object.FindObjectsOfType<GM>());

		Run("touch Quit_Game");
		// Quitting ends the game and writes the settings file.
		Assert.True(Game.Ended);
		Assert.True(File.Exists(Settings_Path));
	}

	[Fact]
	public void Changing_Language_Relabels_Every_Shown_Text()
	{
		Start("Main");
		Run("touch Go_Option_Page", "touch Next_Language");
		// One language change relabels every shown text, not only the options page.
		Assert.Contains("Difficulty_Text: 阿米巴原蟲", Game.Texts());
		Assert.Contains("Desk_Label: 書桌", Game.Texts());
		Run("touch Last_Language");
		Assert.Contains("Difficulty_Text: Amoeba", Game.Texts());
		Assert.Contains("play_Label: Play", Game.Texts());
	}
}
