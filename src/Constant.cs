/*
 * Central static store for the game's tunable numbers, per-level lookup tables and saved progress,
 * plus helpers that turn levels, byte-sized scores and second counts into display strings. Init is
 * the entry point. It fills every table from PlayerPrefs, falling back to hard-coded defaults,
 * then normalizes the shared GMDataMngr.GameProgress and reads the counters that depend on it. The
 * Save methods write the same PlayerPrefs keys back, taking board state from Grid.Instance and
 * prices and availability from the arrays Init built. The Convert methods read no static state,
 * while the timer helpers read GameProgress and reach5level, which Init loads.
 */
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Timers;

/// <summary>
/// Every member is static, so all callers share one copy of this state for the whole process.
/// Calling Init again rebuilds the arrays and reloads the stored counters.
/// </summary>
public static class Constant
{
	/// <summary>
	/// Each axis has an upper bound of 20, next to the current 4 by 4 size in curGridx and
	/// curGridy. Because these are const, their values are compiled into every caller.
	/// </summary>
	public const int maxGridx = 20;
	public const int maxGridy = 20;
	public const int curGridx = 4;
	public const int curGridy = 4;
	public static float bundleVersion = 4.6f;
	public static string bundleId = "com.jalnotia.sio2048";
	public static string CellPrefabName = "Cell_ipad";
	public const float scaleInsideCell = 0.85f;
	public const int startElementsNumber = 4;
	public const int maxFontSize = 500;
	public const int maxTextLenght = 8;
	public static float fontcoef = 0.09f;

	public static string fuseBoxxUserID;

	public static int curMaxLevel;

	/// <summary>
	/// initVariables sets this to 120, which is ten levels past 110, where ConvertLevel starts its
	/// βB band.
	/// </summary>
	public static int maxCellLevel;
	public static Vector2 outerEdgeSize;
	public static float gridOfset;
	public static float cellHeightCoef;
	public static float curScore;
	public static float startCapacity;

	public static int hintTypeNumber;
	public static int maxBackMovesNumber;

	public static string ViewName;

	public static int endGameCooldownTime = 3600 * 24; //day
	public static int endGameTimerId;

	public static float timeSpent;

	public static int sessionNum;

	/// <summary>
	/// (-1, -1) lies outside any non-negative coordinate, and initVariables resets it to the same
	/// value on each Init.
	/// </summary>
	public static Vector2 tmpPos = new Vector2(-1f, -1f);

	/// <summary>
	/// Indexed by cell level. Entry 0 is fully transparent white, and entries 1 to 13 are opaque
	/// colors written as 0-255 channel values divided by 255, for 14 entries in all; a level past
	/// 13 would index out of range.
	/// </summary>
	public static Color[] colors = new[]
	{
		new Color(1, 1, 1, 0), //0 FIRST
		new Color(252 / 255f, 219 / 255f, 100 / 255f), //1
		new Color(255 / 255f, 146 / 255f, 85 / 255f), //2
		new Color(246 / 255f, 99 / 255f, 102 / 255f), //3
		new Color(200 / 255f, 83 / 255f, 185 / 255f), //4
		new Color(132 / 255f, 114 / 255f, 214 / 255f), //5
		new Color(85 / 255f, 137 / 255f, 239 / 255f), //6
		new Color(55 / 255f, 185 / 255f, 232 / 255f), //7
		new Color(81 / 255f, 227 / 255f, 198 / 255f), //8
		new Color(97 / 255f, 219 / 255f, 175 / 255f), //9
		new Color(139 / 255f, 205 / 255f, 129 / 255f), //10
		new Color(205 / 255f, 185 / 255f, 143 / 255f), //11
		new Color(214 / 255f, 59 / 255f, 181 / 255f),
		new Color(211 / 255f, 56 / 255f, 60 / 255f)
	};

	/// <summary>
	/// The field initializer already reads the stored text colors when the class is first touched,
	/// and initTextColors builds the same array again during Init. Any change to a default must be
	/// made in both places to keep them consistent.
	/// </summary>
	public static Color[] textColors = new[]
	{
		new Color(PlayerPrefs.GetFloat("textColor_r_0", 1), PlayerPrefs.GetFloat("textColor_g_0", 1),
			PlayerPrefs.GetFloat("textColor_b_0", 1), PlayerPrefs.GetFloat("textColor_a_0", 1)), //0

		new Color(PlayerPrefs.GetFloat("textColor_r_1", 0.258f), PlayerPrefs.GetFloat("textColor_g_1", 0.258f),
			PlayerPrefs.GetFloat("textColor_b_1", 0.258f), PlayerPrefs.GetFloat("textColor_a_1", 1)), //1

		new Color(PlayerPrefs.GetFloat("textColor_r_2", 0.258f), PlayerPrefs.GetFloat("textColor_g_2", 0.258f),
			PlayerPrefs.GetFloat("textColor_b_2", 0.258f), PlayerPrefs.GetFloat("textColor_a_2", 1)), //2

		new Color(PlayerPrefs.GetFloat("textColor_r_3", 1), PlayerPrefs.GetFloat("textColor_g_3", 1),
			PlayerPrefs.GetFloat("textColor_b_3", 1), PlayerPrefs.GetFloat("textColor_a_3", 1)), //3

		new Color(PlayerPrefs.GetFloat("textColor_r_4", 1), PlayerPrefs.GetFloat("textColor_g_4", 1),
			PlayerPrefs.GetFloat("textColor_b_4", 1), PlayerPrefs.GetFloat("textColor_a_4", 1)), //4

		new Color(PlayerPrefs.GetFloat("textColor_r_5", 1), PlayerPrefs.GetFloat("textColor_g_5", 1),
			PlayerPrefs.GetFloat("textColor_b_5", 1), PlayerPrefs.GetFloat("textColor_a_5", 1)), //5

		new Color(PlayerPrefs.GetFloat("textColor_r_6", 1), PlayerPrefs.GetFloat("textColor_g_6", 1),
			PlayerPrefs.GetFloat("textColor_b_6", 1), PlayerPrefs.GetFloat("textColor_a_6", 1)), //6

		new Color(PlayerPrefs.GetFloat("textColor_r_7", 1), PlayerPrefs.GetFloat("textColor_g_7", 1),
			PlayerPrefs.GetFloat("textColor_b_7", 1), PlayerPrefs.GetFloat("textColor_a_7", 1)), //7

		new Color(PlayerPrefs.GetFloat("textColor_r_8", 1), PlayerPrefs.GetFloat("textColor_g_8", 1),
			PlayerPrefs.GetFloat("textColor_b_8", 1), PlayerPrefs.GetFloat("textColor_a_8", 1)), //8

		new Color(PlayerPrefs.GetFloat("textColor_r_9", 1), PlayerPrefs.GetFloat("textColor_g_9", 1),
			PlayerPrefs.GetFloat("textColor_b_9", 1), PlayerPrefs.GetFloat("textColor_a_9", 1)), //9

		new Color(PlayerPrefs.GetFloat("textColor_r_10", 1), PlayerPrefs.GetFloat("textColor_g_10", 1),
			PlayerPrefs.GetFloat("textColor_b_10", 1), PlayerPrefs.GetFloat("textColor_a_10", 1)), //10

		new Color(PlayerPrefs.GetFloat("textColor_r_11", 1), PlayerPrefs.GetFloat("textColor_g_11", 1),
			PlayerPrefs.GetFloat("textColor_b_11", 1), PlayerPrefs.GetFloat("textColor_a_11", 1)), //11

		new Color(PlayerPrefs.GetFloat("textColor_r_12", 1), PlayerPrefs.GetFloat("textColor_g_12", 1),
			PlayerPrefs.GetFloat("textColor_b_12", 1), PlayerPrefs.GetFloat("textColor_a_12", 1)), //12

		new Color(PlayerPrefs.GetFloat("textColor_r_12", 1), PlayerPrefs.GetFloat("textColor_g_12", 1),
			PlayerPrefs.GetFloat("textColor_b_12", 1), PlayerPrefs.GetFloat("textColor_a_12", 1)) //13
	};

	/// <summary>
	/// Indexed by level, with 14 entries matching colors. Entry 0 is empty, and entry n carries 2^n
	/// in its name; for example, level 5 gives f_32.
	/// </summary>
	public static string[] Figures = new[] { "", "f_2", "f_4", "f_8", "f_16", "f_32", "f_64", "f_128", "f_256", "f_512", "f_1024", "f_2048", "f_4096", "f_8192" };

	public static string[] texts;

	public static float[] textSizeCoefs;
	public static float[] Score;

	public static float[] recomendedFontSize;

	public static float[] Modifier = new[] { 0f, 0.001f, 0.007f, 0.005f, 0.009f, 0.15f, 0.7f, 3f, 5f, 40f, 60f, 80f, 320f, 640f, 1153f, 1601f, 2001f, 7273f, 4031f, 999f };

	/// <summary>
	/// Init sizes all four hint arrays to 8. Index 0 holds the level-up entry fed from
	/// GameProgress.startLevelUpPrice, and indices 1 to 7 follow the hint numbering listed above
	/// Init.
	/// </summary>
	public static float[] HintsStartPrice;

	public static float[] HintsPrice;

	public static int[] HintsAvailability;

	public static long[] HintsCoolDown;

	private static Timer aTimer;

	public static int capacityTutorialCount;
	public static int reach5level;

	public static int curRank;
	public static int collected2048;
	public static int collected4096;
	public static int endGameCount;
	public static int preLevel;
	public static float preCapacity;

	public static int ComboCounter;
	/// <summary>
	/// Init replaces this with the stored ComboMax, which also falls back to 5, so this initializer
	/// only matters before Init runs.
	/// </summary>
	public static int ComboMax = 5;

	public static int hintDuobleId = 77;
	public static int hintDuobleTime = 60;
	public static int saveFeildPrice = 10;

	public static float byteEnergySpeed = 60f;
	private static float _byteEnergyCurValue;

	private static Dictionary<string, int> kb;

	/// <summary>
	/// Backed by PlayerPrefs rather than memory. The getter reloads the saved value on every read
	/// and refreshes the field, and the setter writes through at once, so even reads made before
	/// Init see the last saved value.
	/// </summary>
	public static float byteEnergyCurValue
	{
		get
		{
			_byteEnergyCurValue = PlayerPrefs.GetFloat("byteEnergyCurValue", 0f);
			return _byteEnergyCurValue;
		}
		set
		{
			PlayerPrefs.SetFloat("byteEnergyCurValue", value);
			_byteEnergyCurValue = value;
		}
	}

	//hints numbers
	//1 - UNDO
	//2 - CREATE
	//3 - DELETE
	//4 - DRIP CELL
	//5 - SWAP
	//6 - LEVEL UP
	//7 - BOOSTER

	public static void Init()
	{
		// initVariables must run first because it sets startCapacity, which the Level/Capacity
		// reset below depends on.
		initVariables();

		initTextColors();
		initTexts();

		initTextSizeKoefs();
		initScore();
		initRecomendedSize();

		// Start prices must exist before initHintPrice runs, because its PlayerPrefs fallbacks
		// read HintsStartPrice[1..7]. Both methods copy GameProgress.startLevelUpPrice into index
		// 0 as it stands at this moment.
		initHintStartPrice();
		initHintPrice();
		initHintAvailability();
		initHintsCooldown();

		// A zero level or zero capacity is treated as no saved game, and play starts over at level
		// 1 with startCapacity, which is 1024 from initVariables. Both fields are reset together
		// even if only one was zero.
		if (GMDataMngr.GameProgress.Level == 0 || GMDataMngr.GameProgress.Capacity == 0f)
		{
			GMDataMngr.GameProgress.Level = 1;
			GMDataMngr.GameProgress.Capacity = startCapacity;
		}

		fuseBoxxUserID = null;
		// These progress fields are overwritten on every Init, whatever values were saved.
		GMDataMngr.GameProgress.maxLevel = 99;
		GMDataMngr.GameProgress.nextLevelUpCoef = 2.15f;
		GMDataMngr.GameProgress.nextLevelUpCoef2 = 2.15f;

		GMDataMngr.GameProgress.marketIdAndroid = "com.jalnotia.sio2048";

		curRank = PlayerPrefs.GetInt("curRank", 0);
		collected2048 = PlayerPrefs.GetInt("collected2048", 0);
		collected4096 = PlayerPrefs.GetInt("collected4096", 0);

		endGameCount = PlayerPrefs.GetInt("endGameCount", 0);
		// These fallbacks use Level and Capacity after the reset above, so on a first run preLevel
		// becomes 1 and preCapacity becomes 1024.
		preLevel = PlayerPrefs.GetInt("preLevel", GMDataMngr.GameProgress.Level);
		preCapacity = PlayerPrefs.GetFloat("preCapacity", GMDataMngr.GameProgress.Capacity);

		ComboMax = PlayerPrefs.GetInt("ComboMax", 5);
	}

	/// <summary>
	/// Maps a HintType value to its display label. GetHintNumber below is the exact inverse for the
	/// seven known labels, so a label changed here must change there too. Any other number returns
	/// NotDeffined.
	/// </summary>
	public static string GetHintName(int hintType)
	{
		switch (hintType)
		{
			case (int) HintType.Undo:
				return "UNDO";
			case (int) HintType.Create:
				return "CREATE";
			case (int) HintType.Delete:
				return "DELETE";
			case (int) HintType.Drip:
				return "DRIP CELL";
			case (int) HintType.Swap:
				return "SWAP";
			case (int) HintType.LevelUp:
				return "LVL-UP CELL";
			case (int) HintType.Booster:
				return "BOOSTER";
			default:
				return "NotDeffined";
		}
	}

	/// <summary>
	/// Matching is exact and case-sensitive, as in any C# string switch. Unknown input, including
	/// null, falls to the default and returns 0.
	/// </summary>
	public static int GetHintNumber(string hintName)
	{
		switch (hintName)
		{
			case "UNDO":
				return (int) HintType.Undo;
			case "CREATE":
				return (int) HintType.Create;
			case "DELETE":
				return (int) HintType.Delete;
			case "DRIP CELL":
				return (int) HintType.Drip;
			case "SWAP":
				return (int) HintType.Swap;
			case "LVL-UP CELL":
				return (int) HintType.LevelUp;
			case "BOOSTER":
				return (int) HintType.Booster;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Saves the score first, then the board, then the hints. SaveScore and SaveHints both write
	/// levelUp_price from HintsPrice[0], so the value ends up stored either way.
	/// </summary>
	public static void SaveAll()
	{
		SaveScore();
		SaveGrid();
		SaveHints();
	}

	/// <summary>
	/// Writes one int key per cell, cellLevel_i_j, using the row and column indices of Grid.Cells.
	/// This needs Grid.Instance to exist, because a null instance throws at the first Cells access.
	/// </summary>
	public static void SaveGrid()
	{
		Grid grid = Grid.Instance;

		for (int i = 0; i < grid.Cells.Count; i++)
		{
			for (int j = 0; j < grid.Cells[i].Count; j++)
			{
				PlayerPrefs.SetInt("cellLevel_" + i + "_" + j, grid.Cells[i][j].level);
			}
		}

		// LevelQueue is an array of lists of level lists, and each value is saved with all three
		// indices in its key; for example, LevelQueue[0][2][1] goes to backLevel_0_2_1.
		for (int i = 0; i < grid.LevelQueue.Length; i++)
		{
			for (int j = 0; j < grid.LevelQueue[i].Count; j++)
			{
				for (int k = 0; k < grid.LevelQueue[i][j].Count; k++)
				{
					PlayerPrefs.SetInt("backLevel_" + i + "_" + j + "_" + k, grid.LevelQueue[i][j][k]);
				}
			}
		}

		PlayerPrefs.SetInt("backMoveCounter", grid.backMovesCounter);
	}

	/// <summary>
	/// HintsPrice[0] is saved under levelUp_price, the same key SaveScore writes. initHintPrice
	/// fills index 0 from GameProgress.startLevelUpPrice, not from this key.
	/// </summary>
	public static void SaveHints()
	{
		PlayerPrefs.SetInt("hintAvail_0", HintsAvailability[0]);
		PlayerPrefs.SetInt("hintAvail_1", HintsAvailability[1]);
		PlayerPrefs.SetInt("hintAvail_2", HintsAvailability[2]);
		PlayerPrefs.SetInt("hintAvail_3", HintsAvailability[3]);
		PlayerPrefs.SetInt("hintAvail_4", HintsAvailability[4]);
		PlayerPrefs.SetInt("hintAvail_5", HintsAvailability[5]);
		PlayerPrefs.SetInt("hintAvail_6", HintsAvailability[6]);
		PlayerPrefs.SetInt("hintAvail_7", HintsAvailability[7]);

		PlayerPrefs.SetFloat("levelUp_price", HintsPrice[0]);
		PlayerPrefs.SetFloat("hintPrice_1", HintsPrice[1]);
		PlayerPrefs.SetFloat("hintPrice_2", HintsPrice[2]);
		PlayerPrefs.SetFloat("hintPrice_3", HintsPrice[3]);
		PlayerPrefs.SetFloat("hintPrice_4", HintsPrice[4]);
		PlayerPrefs.SetFloat("hintPrice_5", HintsPrice[5]);
		PlayerPrefs.SetFloat("hintPrice_6", HintsPrice[6]);
		PlayerPrefs.SetFloat("hintPrice_7", HintsPrice[7]);
	}

	/// <summary>
	/// Requires Init to have built HintsPrice, because indexing a null array throws. The current
	/// level-up price is saved together with the score.
	/// </summary>
	public static void SaveScore()
	{
		PlayerPrefs.SetFloat("curScore", curScore);
		PlayerPrefs.SetInt("curMaxLevel", curMaxLevel);
		PlayerPrefs.SetFloat("levelUp_price", HintsPrice[0]);
	}

	/// <summary>
	/// Every hint defaults to 1 when no key is stored. SaveHints writes the same hintAvail_n keys
	/// back, so the two key names must stay matched.
	/// </summary>
	private static void initHintAvailability()
	{
		HintsAvailability = new int[8];

		HintsAvailability[0] = PlayerPrefs.GetInt("hintAvail_0", 1);

		HintsAvailability[1] = PlayerPrefs.GetInt("hintAvail_1", 1);
		HintsAvailability[2] = PlayerPrefs.GetInt("hintAvail_2", 1);
		HintsAvailability[3] = PlayerPrefs.GetInt("hintAvail_3", 1);
		HintsAvailability[4] = PlayerPrefs.GetInt("hintAvail_4", 1);
		HintsAvailability[5] = PlayerPrefs.GetInt("hintAvail_5", 1);
		HintsAvailability[6] = PlayerPrefs.GetInt("hintAvail_6", 1);
		HintsAvailability[7] = PlayerPrefs.GetInt("hintAvail_7", 1);
	}

	/// <summary>
	/// Index 0 is not read from PlayerPrefs; Init resets it to startLevelUpPrice each time. Indices
	/// 1 to 7 prefer the saved price and fall back to the start price, so with nothing saved,
	/// HintsPrice[3] is 10.
	/// </summary>
	private static void initHintPrice()
	{
		HintsPrice = new float[8];

		HintsPrice[0] = GMDataMngr.GameProgress.startLevelUpPrice;
		HintsPrice[1] = PlayerPrefs.GetFloat("hintPrice_1", HintsStartPrice[1]);
		HintsPrice[2] = PlayerPrefs.GetFloat("hintPrice_2", HintsStartPrice[2]);
		HintsPrice[3] = PlayerPrefs.GetFloat("hintPrice_3", HintsStartPrice[3]);
		HintsPrice[4] = PlayerPrefs.GetFloat("hintPrice_4", HintsStartPrice[4]);
		HintsPrice[5] = PlayerPrefs.GetFloat("hintPrice_5", HintsStartPrice[5]);
		HintsPrice[6] = PlayerPrefs.GetFloat("hintPrice_6", HintsStartPrice[6]);
		HintsPrice[7] = PlayerPrefs.GetFloat("hintPrice_7", HintsStartPrice[7]);
	}

	/// <summary>
	/// Start prices rise with the hint index, from 2 at index 1 to 50 at index 7, while index 0
	/// copies the level-up price from GameProgress.
	/// </summary>
	private static void initHintStartPrice()
	{
		HintsStartPrice = new float[8];
		HintsStartPrice[0] = GMDataMngr.GameProgress.startLevelUpPrice;
		HintsStartPrice[1] = 2;
		HintsStartPrice[2] = 5;
		HintsStartPrice[3] = 10;
		HintsStartPrice[4] = 20;
		HintsStartPrice[5] = 30;
		HintsStartPrice[6] = 40;
		HintsStartPrice[7] = 50;
	}

	/// <summary>
	/// These cooldowns are constants and are not read from PlayerPrefs. They rise with the index
	/// from 18000 to 108000, and index 0 has none.
	/// </summary>
	private static void initHintsCooldown()
	{
		HintsCoolDown = new long[8];
		HintsCoolDown[0] = 0;
		HintsCoolDown[1] = 18000;
		HintsCoolDown[2] = 32400;
		HintsCoolDown[3] = 43200;
		HintsCoolDown[4] = 54000;
		HintsCoolDown[5] = 68400;
		HintsCoolDown[6] = 86400;
		HintsCoolDown[7] = 108000;
	}

	/// <summary>
	/// Nine entries cover indices 0 through 8, the same top index as maxTextLenght. Values fall
	/// from 1.5 at index 1 to 0.57 at index 8, and index 0 is 1.
	/// </summary>
	private static void initRecomendedSize()
	{
		recomendedFontSize = new float[9];
		{
			recomendedFontSize[0] = 1f;
			recomendedFontSize[1] = 1.5f;
			recomendedFontSize[2] = 1.25f;
			recomendedFontSize[3] = 1f;
			recomendedFontSize[4] = 0.9f;
			recomendedFontSize[5] = 0.8f;
			recomendedFontSize[6] = 0.72f;
			recomendedFontSize[7] = 0.65f;
			recomendedFontSize[8] = 0.57f;
		}
	}

	/// <summary>
	/// The default score for level n is 2^n, so level 7 gives 128. A stored score_n value overrides
	/// each entry, and the thirteen entries cover levels 0 to 12.
	/// </summary>
	private static void initScore()
	{
		Score = new float[13];
		{
			Score[0] = PlayerPrefs.GetFloat("score_0", 0); //0
			Score[1] = PlayerPrefs.GetFloat("score_1", 2); //1
			Score[2] = PlayerPrefs.GetFloat("score_2", 4); //2
			Score[3] = PlayerPrefs.GetFloat("score_3", 8); //3
			Score[4] = PlayerPrefs.GetFloat("score_4", 16); //4
			Score[5] = PlayerPrefs.GetFloat("score_5", 32); //5
			Score[6] = PlayerPrefs.GetFloat("score_6", 64); //6
			Score[7] = PlayerPrefs.GetFloat("score_7", 128); //7
			Score[8] = PlayerPrefs.GetFloat("score_8", 256); //8
			Score[9] = PlayerPrefs.GetFloat("score_9", 512); //9
			Score[10] = PlayerPrefs.GetFloat("score_10", 1024); //10
			Score[11] = PlayerPrefs.GetFloat("score_11", 2048); //11
			Score[12] = PlayerPrefs.GetFloat("score_12", 4096); //12
		}
	}

	/// <summary>
	/// Rebuilds the array the field initializer created, reading every stored channel again so that
	/// values saved after class load are picked up. A missing channel defaults to 1, except the RGB
	/// channels of levels 1 and 2, which default to 0.258, a dark grey.
	/// </summary>
	private static void initTextColors()
	{
		textColors = new[]
		{
		new Color(PlayerPrefs.GetFloat("textColor_r_0", 1f), PlayerPrefs.GetFloat("textColor_g_0", 1f),
			PlayerPrefs.GetFloat("textColor_b_0", 1f), PlayerPrefs.GetFloat("textColor_a_0", 1f)), //0
		new Color(PlayerPrefs.GetFloat("textColor_r_1", 0.258f), PlayerPrefs.GetFloat("textColor_g_1", 0.258f),
			PlayerPrefs.GetFloat("textColor_b_1", 0.258f), PlayerPrefs.GetFloat("textColor_a_1", 1)), //1
		new Color(PlayerPrefs.GetFloat("textColor_r_2", 0.258f), PlayerPrefs.GetFloat("textColor_g_2", 0.258f),
			PlayerPrefs.GetFloat("textColor_b_2", 0.258f), PlayerPrefs.GetFloat("textColor_a_2", 1)), //2

		new Color(PlayerPrefs.GetFloat("textColor_r_3", 1), PlayerPrefs.GetFloat("textColor_g_3", 1),
			PlayerPrefs.GetFloat("textColor_b_3", 1), PlayerPrefs.GetFloat("textColor_a_3", 1)), //3
		new Color(PlayerPrefs.GetFloat("textColor_r_4", 1), PlayerPrefs.GetFloat("textColor_g_4", 1),
			PlayerPrefs.GetFloat("textColor_b_4", 1), PlayerPrefs.GetFloat("textColor_a_4", 1)), //4
		new Color(PlayerPrefs.GetFloat("textColor_r_5", 1), PlayerPrefs.GetFloat("textColor_g_5", 1),
			PlayerPrefs.GetFloat("textColor_b_5", 1), PlayerPrefs.GetFloat("textColor_a_5", 1)), //5
		new Color(PlayerPrefs.GetFloat("textColor_r_6", 1), PlayerPrefs.GetFloat("textColor_g_6", 1),
			PlayerPrefs.GetFloat("textColor_b_6", 1), PlayerPrefs.GetFloat("textColor_a_6", 1)), //6
		new Color(PlayerPrefs.GetFloat("textColor_r_7", 1), PlayerPrefs.GetFloat("textColor_g_7", 1),
			PlayerPrefs.GetFloat("textColor_b_7", 1), PlayerPrefs.GetFloat("textColor_a_7", 1)), //7
		new Color(PlayerPrefs.GetFloat("textColor_r_8", 1), PlayerPrefs.GetFloat("textColor_g_8", 1),
			PlayerPrefs.GetFloat("textColor_b_8", 1), PlayerPrefs.GetFloat("textColor_a_8", 1)), //8
		new Color(PlayerPrefs.GetFloat("textColor_r_9", 1), PlayerPrefs.GetFloat("textColor_g_9", 1),
			PlayerPrefs.GetFloat("textColor_b_9", 1), PlayerPrefs.GetFloat("textColor_a_9", 1)), //9
		new Color(PlayerPrefs.GetFloat("textColor_r_10", 1), PlayerPrefs.GetFloat("textColor_g_10", 1),
			PlayerPrefs.GetFloat("textColor_b_10", 1), PlayerPrefs.GetFloat("textColor_a_10", 1)), //10

		new Color(PlayerPrefs.GetFloat("textColor_r_11", 1), PlayerPrefs.GetFloat("textColor_g_11", 1),
			PlayerPrefs.GetFloat("textColor_b_11", 1), PlayerPrefs.GetFloat("textColor_a_11", 1)), //11
		new Color(PlayerPrefs.GetFloat("textColor_r_12", 1), PlayerPrefs.GetFloat("textColor_g_12", 1),
			PlayerPrefs.GetFloat("textColor_b_12", 1), PlayerPrefs.GetFloat("textColor_a_12", 1)), //12
		new Color(PlayerPrefs.GetFloat("textColor_r_12", 1), PlayerPrefs.GetFloat("textColor_g_12", 1),
			PlayerPrefs.GetFloat("textColor_b_12", 1), PlayerPrefs.GetFloat("textColor_a_12", 1)) //13
	};
	}

	/// <summary>
	/// Per-level scale factors, 13 entries for levels 0 to 12. The defaults are 1.25 for levels 1
	/// to 3, 0.9 for levels 10 to 12 and 1 elsewhere, and each can be overridden by textSize_n.
	/// </summary>
	private static void initTextSizeKoefs()
	{
		textSizeCoefs = new float[13];

		textSizeCoefs[0] = PlayerPrefs.GetFloat("textSize_0", 1f); //0
		textSizeCoefs[1] = PlayerPrefs.GetFloat("textSize_1", 1.25f); //1
		textSizeCoefs[2] = PlayerPrefs.GetFloat("textSize_2", 1.25f); //2
		textSizeCoefs[3] = PlayerPrefs.GetFloat("textSize_3", 1.25f); //3
		textSizeCoefs[4] = PlayerPrefs.GetFloat("textSize_4", 1f); //4
		textSizeCoefs[5] = PlayerPrefs.GetFloat("textSize_5", 1f); //5
		textSizeCoefs[6] = PlayerPrefs.GetFloat("textSize_6", 1f); //6
		textSizeCoefs[7] = PlayerPrefs.GetFloat("textSize_7", 1f); //7
		textSizeCoefs[8] = PlayerPrefs.GetFloat("textSize_8", 1f); //8
		textSizeCoefs[9] = PlayerPrefs.GetFloat("textSize_9", 1f); //9
		textSizeCoefs[10] = PlayerPrefs.GetFloat("textSize_10", 0.9f); //10
		textSizeCoefs[11] = PlayerPrefs.GetFloat("textSize_11", 0.9f); //11
		textSizeCoefs[12] = PlayerPrefs.GetFloat("textSize_12", 0.9f); //12
	}

	/// <summary>
	/// The default label for level n is 2^n in decimal, and level 0 is blank. A stored text_n
	/// replaces the default, so a label can differ from the Score value of the same level.
	/// </summary>
	private static void initTexts()
	{
		texts = new[]
		{
			PlayerPrefs.GetString("text_0", string.Empty), //0 Empty
            PlayerPrefs.GetString("text_1", "2"), //1
            PlayerPrefs.GetString("text_2", "4"), //2
            PlayerPrefs.GetString("text_3", "8"), //3
            PlayerPrefs.GetString("text_4", "16"), //4
            PlayerPrefs.GetString("text_5", "32"), //5
            PlayerPrefs.GetString("text_6", "64"), //6
            PlayerPrefs.GetString("text_7", "128"), //7
            PlayerPrefs.GetString("text_8", "256"), //8
            PlayerPrefs.GetString("text_9", "512"), //9
            PlayerPrefs.GetString("text_10", "1024"), //10
            PlayerPrefs.GetString("text_11", "2048"), //11
            PlayerPrefs.GetString("text_12", "4096") //12
		};
	}

	private static int arrowCounter;

	public static float ratio;

	/// <summary>
	/// Resets the in-memory defaults and loads the session counters. Init calls it before any other
	/// step.
	/// </summary>
	private static void initVariables()
	{
		tmpPos = new Vector2(-1f, -1f);
		maxCellLevel = 120;

		cellHeightCoef = 1;
		startCapacity = 1024;

		hintTypeNumber = 0;
		maxBackMovesNumber = 5;

		// With nothing saved, curMaxLevel starts at 2 and curScore at 0. timeSpent is stored as an
		// int and widened to float here.
		curMaxLevel = PlayerPrefs.GetInt("curMaxLevel", 2);
		curScore = PlayerPrefs.GetFloat("curScore", 0);
		timeSpent = PlayerPrefs.GetInt("timeSpent", 0);
		sessionNum = PlayerPrefs.GetInt("sessionNum", 0);
		// The session count is raised in memory only; this class never writes sessionNum to
		// PlayerPrefs.
		sessionNum++;
		reach5level = PlayerPrefs.GetInt("reach5level", 0);
		capacityTutorialCount = PlayerPrefs.GetInt("capacityTutorialCount", 0);
		Debug.Log("Game session start! SessionNum=" + sessionNum);
	}

	/// <summary>
	/// Only the last decimal digit of the level picks the number, so the same label repeats every
	/// ten levels: level 12 gives 2^2 = 4, and level 3 gives 8. A negative level gives an empty
	/// string.
	/// </summary>
	public static string ConvertLevelToText(int level)
	{
		if (level < 0)
		{
			return string.Empty;
		}
		return ((int) Mathf.Pow(2, level % 10)).ToString();
	}

	/// <summary>
	/// Combines the repeating number with a unit chosen by the level's decade, so level 10 gives
	/// 1KB, 23 gives 8MB and 115 gives 32βB. The checks run from the highest threshold down and the
	/// first match wins, so levels of 120 or more still take βB.
	/// </summary>
	public static string ConvertLevel(int level, bool bytes) 
	{
		if (level < 0)
		{
			return string.Empty;
		}
		int number = (int)Mathf.Pow(2, level % 10);
		if (level >= 110)
		{
			return number + "βB";
		}
		if (level >= 100)
		{
			return number + "αB";
		}
		if (level >= 90)
		{
			return number + "XB";
		}
		if (level >= 80)
		{
			return number + "YB";
		}
		if (level >= 70)
		{
			return number + "ZB";
		}
		if (level >= 60)
		{
			return number + "EB";
		}
		if (level >= 50)
		{
			return number + "PB";
		}
		if (level >= 40)
		{
			return number + "TB";
		}
		if (level >= 30)
		{
			return number + "GB";
		}
		if (level >= 20)
		{
			return number + "MB";
		}
		if (level >= 10)
		{
			return number + "KB";
		}
		return number.ToString();
	}

	/// <summary>
	/// Uses the same decade thresholds as ConvertLevel but returns only the unit. Levels 0 to 9
	/// give Byte, and negative levels give an empty string.
	/// </summary>
	public static string ConvertLevelToBytes(int level)
	{
		if (level >= 110)
		{
			return "βB";
		}
		if (level >= 100)
		{
			return "αB";
		}
		if (level >= 90)
		{
			return "XB";
		}
		if (level >= 80)
		{
			return "YB";
		}
		if (level >= 70)
		{
			return "ZB";
		}
		if (level >= 60)
		{
			return "EB";
		}
		if (level >= 50)
		{
			return "PB";
		}
		if (level >= 40)
		{
			return "TB";
		}
		if (level >= 30)
		{
			return "GB";
		}
		if (level >= 20)
		{
			return "MB";
		}
		if (level >= 10)
		{
			return "KB";
		}
		if (level >= 0)
		{
			return "Byte";
		}
		return string.Empty;
	}

	/// <summary>
	/// Divides the score by the largest power of 1024 it reaches and keeps two decimals. 1536
	/// becomes 1.5 KB, and 150000 gives 146.48, which the trimming step below rounds to 146.5 KB.
	/// Scores under 1024 round up to whole bytes, so 3.2 shows as 4 Bytes.
	/// </summary>
	public static string ConvertNumberToStringByte(float score)
	{
		float res = 0;
		string sufix = string.Empty;

		// Mathf.Pow returns a float. 2^110 lies well inside float range, and powers of two are
		// exact there, so each threshold is an exact power of two.
		if (score >= Mathf.Pow(2, 110))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 110)) / 100;
			sufix = " βB";
		}
		else if (score >= Mathf.Pow(2, 100))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 100)) / 100;
			sufix = " αB";
		}
		else if (score >= Mathf.Pow(2, 90))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 90)) / 100;
			sufix = " XB";
		}
		else if (score >= Mathf.Pow(2, 80))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 80)) / 100;
			sufix = " YB";
		}
		else if (score >= Mathf.Pow(2, 70))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 70)) / 100;
			sufix = " ZB";
		}
		else if (score >= Mathf.Pow(2, 60))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 60)) / 100;
			sufix = " EB";
		}
		else if (score >= Mathf.Pow(2, 50))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 50)) / 100;
			sufix = " PB";
		}
		else if (score >= Mathf.Pow(2, 40))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 40)) / 100;
			sufix = " TB";
		}
		else if (score >= Mathf.Pow(2, 30))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 30)) / 100;
			sufix = " GB";
		}
		else if (score >= 1048576)
		{
			// 1048576 is 2^20, the same kind of step as the Mathf.Pow thresholds, written as a
			// literal.
			res = Mathf.Round(score * 100 / 1048576) / 100;
			sufix = " MB";
		}
		else if (score >= 1024)
		{
			res = Mathf.Round(score * 100 / 1024) / 100;
			sufix = " KB";
		}
		else
		{
			res = Mathf.Ceil(score);
			sufix = " Bytes";
		}

		// Three-digit results keep one decimal and four-digit results keep none. For example,
		// 1048000 gives 1023.44, which is rounded to 1023 KB.
		if (res >= 1000)
		{
			res = Mathf.Round(res);
		}
		else if (res >= 100)
		{
			res = Mathf.Round(res * 10) / 10;
		}

		return res + sufix;
	}

	/// <summary>
	/// Uses the same scaling and trimming as ConvertNumberToStringByte; only the case below 1024
	/// differs. There the value keeps two decimals, rounded up, with a B suffix, so 3.201 shows as
	/// 3.21 B.
	/// </summary>
	public static string ConvertNumberToStringByteForShop(float score)
	{
		float res = 0;
		string sufix = string.Empty;

		if (score >= Mathf.Pow(2, 110))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 110)) / 100;
			sufix = " βB";
		}
		else if (score >= Mathf.Pow(2, 100))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 100)) / 100;
			sufix = " αB";
		}
		else if (score >= Mathf.Pow(2, 90))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 90)) / 100;
			sufix = " XB";
		}
		else if (score >= Mathf.Pow(2, 80))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 80)) / 100;
			sufix = " YB";
		}
		else if (score >= Mathf.Pow(2, 70))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 70)) / 100;
			sufix = " ZB";
		}
		else if (score >= Mathf.Pow(2, 60))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 60)) / 100;
			sufix = " EB";
		}
		else if (score >= Mathf.Pow(2, 50))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 50)) / 100;
			sufix = " PB";
		}
		else if (score >= Mathf.Pow(2, 40))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 40)) / 100;
			sufix = " TB";
		}
		else if (score >= Mathf.Pow(2, 30))
		{
			res = Mathf.Round(score * 100 / Mathf.Pow(2, 30)) / 100;
			sufix = " GB";
		}
		else if (score >= 1048576)
		{
			res = Mathf.Round(score * 100 / 1048576) / 100;
			sufix = " MB";
		}
		else if (score >= 1024)
		{
			res = Mathf.Round(score * 100 / 1024) / 100;
			sufix = " KB";
		}
		else
		{
			res = Mathf.Ceil(score*100)/100;
			sufix = " B";
		}

		if (res >= 1000)
		{
			res = Mathf.Round(res);
		}
		else if (res >= 100)
		{
			res = Mathf.Round(res * 10) / 10;
		}

		return res + sufix;
	}

	/// <summary>
	/// Large scores are truncated to a multiple of a power of 1024 before the multiply, so the
	/// result is coarse. Example: 2^45 gives units = 2^25, times 2^20 = 2^45.
	/// </summary>
	public static long ConvertFloatToLong(float score)
	{
		int units = 0;
		long res = 0;

		// Each band divides by the power of 1024 two steps below its own threshold. For example,
		// 2^55 gives units 2^25, and multiplying by 2^30 restores 2^55, with any part below 2^30
		// dropped.
		if (score >= Mathf.Pow(2, 30))
		{
			// In float arithmetic, 2^63 minus 1 rounds back to 2^63, so this branch takes scores
			// from 2^63 upward and caps them at long.MaxValue.
			if (score >= Mathf.Pow(2, 63) - 1)
			{
                res = long.MaxValue; // 9223372036854775807
				return res;
			}
			else if (score >= Mathf.Pow(2, 60))
			{
				// units is an int. For scores below 2^63 the quotient stays under 2^23, so the cast
				// fits.
				units =  (int)(score/1099511627776);
                res = units * 1024L * 1024L * 1024L * 1024L;
				return res;
			}
			else if (score >= Mathf.Pow(2, 50))
			{
				units = (int)(score/1073741824);
				res = units * 1024L * 1024L * 1024L;
				return res;
			}
			else if (score >= Mathf.Pow(2, 40))
			{
				units = (int)(score/1048576);
				res = units * 1024L * 1024L;
				return res;
			}
			else if (score >= Mathf.Pow(2, 30))
			{
				units = (int)(score/1024);
				res = units * 1024L;
				return res;
			}
			return res;
		}
		else
		{
			// Below 2^30 the cast truncates toward zero, so 5.9 gives 5 and -1.5 gives -1.
			units = (int) (score);
			res = units;
			return res;
		}
	}

	/// <summary>
	/// Splits a count of seconds into hours, minutes and seconds by integer division and pads
	/// minutes and seconds to two digits. 3725 gives 1h:02m:05s, and 65 gives 0h:01m:05s. Hours are
	/// neither padded nor capped, so 90000 gives 25h:00m:00s.
	/// </summary>
	public static string ConvertTimeHHMMSS(long time)
	{
		long hours = Mathf.FloorToInt(time / 3600);
		long mins = Mathf.FloorToInt((time - hours * 3600) / 60);
		long secs = time - hours * 3600 - mins * 60;

		string hoursText = hours.ToString();
		string minsText = mins.ToString();
		string secsText = secs.ToString();

		if (mins < 10)
		{
			minsText = "0" + mins;
		}
		if (secs < 10)
		{
			secsText = "0" + secs;
		}

		if (hours > 0)
		{
			return hoursText + "h:" + minsText + "m:" + secsText + "s";
		}
		return "0h:" + minsText + "m:" + secsText + "s";
	}

    /// <summary>
    /// Uses the same split and padding as ConvertTimeHHMMSS but drops the seconds without rounding,
    /// so 3659 shows as 1h:00m.
    /// </summary>
    public static string ConvertTimeHHMM(long time)
    {
        long hours = Mathf.FloorToInt(time / 3600);
        long mins = Mathf.FloorToInt((time - hours * 3600) / 60);
        long secs = time - hours * 3600 - mins * 60;

        string hoursText = hours.ToString();
        string minsText = mins.ToString();
        string secsText = secs.ToString();

        if (mins < 10)
        {
            minsText = "0" + mins;
        }
        if (secs < 10)
        {
            secsText = "0" + secs;
        }

        if (hours > 0)
        {
            return hoursText + "h:" + minsText + "m";
        }
        return "0h:" + minsText + "m";
    }

    //if reach5 then time begins at 3600 sec
    public static int GetBannerReduceTimeValue()
	{
		// Level 35 is the cap; from that level on, the value stops falling.
		int level_stopper = 35;
		if (reach5level == 1)
		{
			if (GMDataMngr.GameProgress.Level < level_stopper)
			{
				// Subtracts 60 × reduceTimerCoef for each level beyond 5. With a coefficient of 1,
				// level 15 gives 3600 − 600 = 3000. The result is truncated to int, and levels
				// below 5 would push it above 3600.
				return (int) (3600f - 60f*GMDataMngr.GameProgress.reduceTimerCoef*(GMDataMngr.GameProgress.Level - 5));
			}
			else
			{
				// Applies the same formula fixed at level 35, so with a coefficient of 1 the value
				// stays at 3600 − 1800 = 1800 for every higher level.
				return (int) (3600f - 60f * GMDataMngr.GameProgress.reduceTimerCoef * (level_stopper - 5));
			}

		}
		else
		{
			// Until reach5level is exactly 1, the value stays at a flat 3600 whatever the level.
			return 3600;
		}
	}

	/// <summary>
	/// Returns three times the banner value, so 3000 becomes 9000, and it follows the same level-35
	/// cap.
	/// </summary>
	public static int GetVideoReduceTimeValue()
	{
		return GetBannerReduceTimeValue()*3;
	}

	/// <summary>
	/// Application.ExternalCall calls the JavaScript function setMoney on the page hosting a web
	/// build, passing money as its argument.
	/// </summary>
	public static void ShowMoneyOnWeb(int money)
	{
		Application.ExternalCall("setMoney", money);
	}
}
