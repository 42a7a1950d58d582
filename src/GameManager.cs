using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Lives in the first scene and is kept across scene loads. Holds the options, the player's
/// stats for the game being played, the best results, the local score tables and the Twitter
/// settings, and sends the first scene on to the demo screen or the title.
/// </summary>
[Serializable]
public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public static GameLogic GameLogic;

	public static string version = "1.0.0";

	public static bool demo = true;

	public static bool beta = false;

	public static bool steam = false;

	public static string userid = string.Empty;

	public static string uname = string.Empty;

	// options, stored by MenuGUI under their own names
	public static int opt_sound = 3;

	public static int opt_quality = 1;

	public static bool opt_canShadow = true;

	public static bool opt_rightHanded = true;

	public static bool opt_fps = false;

	public static int opt_turnSensitivity = 1;

	public static int opt_input = 0;

	public static int opt_gameMode = 0;

	public static int opt_gameDifficulty = 1;

	public static int opt_tankSelection = 0;

	public static int opt_levelSelection = 0;

	public static int opt_areaSelection = 99;

	public static bool opt_saveGlobalScore = true;

	public static int opt_filterGT = 0;

	public static bool opt_filterHS = false;

	// state of the game being played
	public static bool campaignMode = false;

	public static bool paused = false;

	public static bool gameOver = false;

	public static bool shouldSaveScore = false;

	public static bool showTrophy = false;

	public static float gameTime = 0f;

	public static int numPackages = 0;

	public static int playerHealth = 100;

	public static int playerLives = 3;

	public static int playerAmmo = 30;

	public static int playerRockets = 2;

	public static int playerScore = 0;

	public static float playerShots = 0f;

	public static float playerHits = 0f;

	public static float playerShootAccuracy = 0f;

	public static int killsTanks = 0;

	public static int killsTowers = 0;

	public static int killsLasers = 0;

	public static int killsMines = 0;

	public static int killsBarrels = 0;

	public static int killsFlags = 0;

	// menu pages and score saving
	public static bool globalscores = false;

	public static bool localscores = false;

	public static bool help = false;

	public static bool settings = false;

	public static bool ranks = false;

	public static bool quiting = false;

	public static bool savingScore = false;

	public static bool scoreError = false;

	public static string errorMessage = string.Empty;

	public static string savedScores = string.Empty;

	public static bool savedScoresAvailable = false;

	public static string[] rankStr = new string[0];

	// set in the scene
	public GUISkin guiSkin;

	public AudioList AudioList;

	public Transform AudioListT;

	public AudioSource music;

	// arena N of a level is open when its array holds true at index N
	public bool[] valley_unlocked = new bool[6];

	public bool[] ice_unlocked = new bool[6];

	public bool[] desert_unlocked = new bool[6];

	public bool twitter_enabled = false;

	public bool twitter_message_start = false;

	public bool twitter_message_unlock = false;

	public bool twitter_message_bt = false;

	public bool twitter_message_bs = false;

	public string twitter_name = string.Empty;

	public string twitter_password = string.Empty;

	// local top 10 of each level: value, name (_n), arena (_a), tank (_t), difficulty (_d)
	public float[] local_valley_time = new float[10], local_ice_time = new float[10], local_desert_time = new float[10], local_bunker_time = new float[10];

	public int[] local_valley_score = new int[10], local_ice_score = new int[10], local_desert_score = new int[10], local_bunker_score = new int[10];

	public string[] local_valley_time_n = new string[10], local_ice_time_n = new string[10], local_desert_time_n = new string[10], local_bunker_time_n = new string[10];

	public string[] local_valley_score_n = new string[10], local_ice_score_n = new string[10], local_desert_score_n = new string[10], local_bunker_score_n = new string[10];

	public int[] local_valley_time_a = new int[10], local_ice_time_a = new int[10], local_desert_time_a = new int[10];

	public int[] local_valley_score_a = new int[10], local_ice_score_a = new int[10], local_desert_score_a = new int[10];

	public int[] local_valley_time_t = new int[10], local_ice_time_t = new int[10], local_desert_time_t = new int[10], local_bunker_time_t = new int[10];

	public int[] local_valley_score_t = new int[10], local_ice_score_t = new int[10], local_desert_score_t = new int[10], local_bunker_score_t = new int[10];

	public int[] local_valley_time_d = new int[10], local_ice_time_d = new int[10], local_desert_time_d = new int[10], local_bunker_time_d = new int[10];

	public int[] local_valley_score_d = new int[10], local_ice_score_d = new int[10], local_desert_score_d = new int[10], local_bunker_score_d = new int[10];

	private string[] tables = new string[] {
		"valley",
		"ice",
		"desert",
		"bunker"
	};

	private string[] columns = new string[] {
		"",
		"_n",
		"_a",
		"_t",
		"_d"
	};

	private string[] levels = new string[] {
		"Valley Arena",
		"Ice Arena",
		"Desert Arena",
		"The Bunker"
	};

	public void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		demo = !CheckHS.DoCheckHS();
		userid = PlayerPrefs.GetString("userid", userid);
		uname = PlayerPrefs.GetString("uname", uname);
		savedScores = PlayerPrefs.GetString("savedScores", savedScores);
		savedScoresAvailable = savedScores != string.Empty;
		opt_sound = PlayerPrefs.GetInt("opt_sound", opt_sound);
		opt_quality = PlayerPrefs.GetInt("opt_quality", opt_quality);
		opt_canShadow = PlayerPrefs.GetInt("opt_canShadow", opt_canShadow ? 1 : 0) == 1;
		opt_rightHanded = PlayerPrefs.GetInt("opt_rightHanded", opt_rightHanded ? 1 : 0) == 1;
		opt_fps = PlayerPrefs.GetInt("opt_fps", opt_fps ? 1 : 0) == 1;
		opt_turnSensitivity = PlayerPrefs.GetInt("opt_turnSensitivity", opt_turnSensitivity);
		opt_input = PlayerPrefs.GetInt("opt_input", opt_input);
		opt_gameMode = PlayerPrefs.GetInt("opt_gameMode", opt_gameMode);
		opt_gameDifficulty = PlayerPrefs.GetInt("opt_gameDifficulty", opt_gameDifficulty);
		opt_tankSelection = PlayerPrefs.GetInt("opt_tankSelection", opt_tankSelection);
		opt_levelSelection = PlayerPrefs.GetInt("opt_levelSelection", opt_levelSelection);
		twitter_enabled = PlayerPrefs.GetInt("twitter_enabled", twitter_enabled ? 1 : 0) == 1;
		twitter_message_start = PlayerPrefs.GetInt("twitter_message_start", twitter_message_start ? 1 : 0) == 1;
		twitter_message_unlock = PlayerPrefs.GetInt("twitter_message_unlock", twitter_message_unlock ? 1 : 0) == 1;
		twitter_message_bt = PlayerPrefs.GetInt("twitter_message_bt", twitter_message_bt ? 1 : 0) == 1;
		twitter_message_bs = PlayerPrefs.GetInt("twitter_message_bs", twitter_message_bs ? 1 : 0) == 1;
		twitter_name = PlayerPrefs.GetString("twitter_name", twitter_name);
		twitter_password = PlayerPrefs.GetString("twitter_password", twitter_password);
		for (int i = 1; i < 6; i++)
		{
			valley_unlocked[i] = PlayerPrefs.GetInt("valley_unlocked_" + i, 0) == 1;
			ice_unlocked[i] = PlayerPrefs.GetInt("ice_unlocked_" + i, 0) == 1;
			desert_unlocked[i] = PlayerPrefs.GetInt("desert_unlocked_" + i, 0) == 1;
		}
		// Arena 1 of every level is always open.
		valley_unlocked[1] = ice_unlocked[1] = desert_unlocked[1] = true;
		// The demo keeps its local scores for the session only.
		if (!demo)
		{
			foreach (string table in tables)
			{
				foreach (string column in columns)
				{
					prefsArray("local_" + table + "_time" + column, false);
					prefsArray("local_" + table + "_score" + column, false);
				}
			}
		}
		QualitySettings.currentLevel = new QualityLevel[] { QualityLevel.Simple, QualityLevel.Good, QualityLevel.Fantastic }[opt_quality];
		setSound();
		Application.LoadLevel(demo ? "_Demo" : "_Title");
	}

	/// <summary>
	/// Reads (store false) or writes (store true) the named local score column, one key per row:
	/// name_0 ... name_9. Columns that do not exist (the bunker has no arena) are skipped.
	/// </summary>
	private void prefsArray(string name, bool store)
	{
		System.Reflection.FieldInfo field = GetType().GetField(name);
		if (field == null)
		{
			return;
		}
		object column = field.GetValue(this);
		for (int i = 0; i < 10; i++)
		{
			string key = name + "_" + i;
			if (column is float[] f)
			{
				if (store) PlayerPrefs.SetFloat(key, f[i]);
				else f[i] = PlayerPrefs.GetFloat(key, f[i]);
			}
			else if (column is int[] n)
			{
				if (store) PlayerPrefs.SetInt(key, n[i]);
				else n[i] = PlayerPrefs.GetInt(key, n[i]);
			}
			else if (column is string[] s)
			{
				if (store) PlayerPrefs.SetString(key, s[i]);
				else s[i] = PlayerPrefs.GetString(key, string.Empty);
			}
		}
	}

	/// <summary>
	/// Sound option: 0 No Sound, 1 Just SFX, 2 Just Music, 3 SFX & Music.
	/// </summary>
	public bool can_sfx()
	{
		return opt_sound == 1 || opt_sound == 3;
	}

	public void setSound()
	{
		if (opt_sound == 2 || opt_sound == 3)
		{
			if (!music.isPlaying)
			{
				music.Play();
			}
		}
		else
		{
			music.Stop();
		}
	}

	/// <summary>
	/// Best time ("bt", 9999.9 when none) or best score ("bs", 0 when none) of a level's arena.
	/// </summary>
	public float getResult(string kind, int level, int area)
	{
		return PlayerPrefs.GetFloat(kind + "_" + level + "_" + area, kind == "bt" ? 9999.9f : 0f);
	}

	/// <summary>
	/// Stores the value and returns true only when it beats the stored one: a lower time or a
	/// higher score.
	/// </summary>
	public bool setResult(string kind, int level, int area, float value)
	{
		float best = getResult(kind, level, area);
		if (kind == "bt" ? value >= best : value <= best)
		{
			return false;
		}
		PlayerPrefs.SetFloat(kind + "_" + level + "_" + area, value);
		if (canTwitter(kind))
		{
			string where = level == 3 ? levels[level] : levels[level] + " " + area;
			if (kind == "bt")
			{
				StartCoroutine(sendTweet(string.Format("New best time in {0}: {1:0.0} sec!", where, value)));
			}
			else
			{
				StartCoroutine(sendTweet(string.Format("New best score in {0}: {1:0}!", where, value)));
			}
		}
		return true;
	}

	/// <summary>
	/// Enters the finished game in its level's local top 10 (times in Best Time mode, scores in
	/// Best Score mode) and returns its place, 1 to 10, or 99 when it is not entered.
	/// </summary>
	public int updateLocalScores()
	{
		if (!shouldSaveScore)
		{
			return 99;
		}
		string table = "local_" + tables[opt_levelSelection] + (opt_gameMode == 0 ? "_time" : "_score");
		int place = 0;
		if (opt_gameMode == 0)
		{
			float[] times = (float[])GetType().GetField(table).GetValue(this);
			while (place < 10 && times[place] > 0f && times[place] <= gameTime)
			{
				place++;
			}
		}
		else
		{
			int[] scores = (int[])GetType().GetField(table).GetValue(this);
			while (place < 10 && scores[place] >= playerScore)
			{
				place++;
			}
		}
		if (place > 9)
		{
			return 99;
		}
		object[] row = new object[] {
			opt_gameMode == 0 ? (object)gameTime : (object)playerScore,
			uname,
			opt_areaSelection,
			opt_tankSelection,
			opt_gameDifficulty
		};
		for (int c = 0; c < columns.Length; c++)
		{
			System.Reflection.FieldInfo field = GetType().GetField(table + columns[c]);
			if (field == null)
			{
				continue;
			}
			System.Array column = (System.Array)field.GetValue(this);
			System.Array.Copy(column, place, column, place + 1, 9 - place);
			column.SetValue(row[c], place);
			if (!demo)
			{
				prefsArray(table + columns[c], true);
			}
		}
		return place + 1;
	}

	/// <summary>
	/// Asks the server for the player's ranks: 19 values separated by '|' (kills and rank for
	/// tanks, towers, lasers, mines and flags, then shots, hits, accuracy, games, total, highest
	/// and average score, overall rank and number of players).
	/// </summary>
	public IEnumerator GettingRanks()
	{
		WWW www = new WWW("http://games.example/tankz/get_ranks_desktop_10.asp?userid=" + userid);
		yield return www;
		string[] values = www.error == null && www.data != null ? www.data.Split('|') : new string[0];
		if (values.Length >= 19)
		{
			rankStr = values;
		}
		else
		{
			rankStr = new string[] { "Unable to connect to the server" };
		}
	}

	/// <summary>
	/// Whether a message of that kind ("start", "unlock", "bt", "bs") is to be posted.
	/// </summary>
	public bool canTwitter(string kind)
	{
		if (!twitter_enabled)
		{
			return false;
		}
		switch (kind)
		{
			case "start":
				return twitter_message_start;
			case "unlock":
				return twitter_message_unlock;
			case "bt":
				return twitter_message_bt;
			case "bs":
				return twitter_message_bs;
		}
		return false;
	}

	public IEnumerator sendStartTweet(string text)
	{
		return sendTweet(text);
	}

	/// <summary>
	/// Called after finishing arena <paramref name="area"/> opened the next one.
	/// </summary>
	public void tweetArenaUnlock(int level, int area)
	{
		if (canTwitter("unlock"))
		{
			StartCoroutine(sendTweet(string.Format("Just unlocked {0} {1}!", levels[level], area + 1)));
		}
	}

	/// <summary>
	/// Posts the status with the stored Twitter name and password (HTTP Basic).
	/// </summary>
	private IEnumerator sendTweet(string status)
	{
		WWWForm form = new WWWForm();
		form.AddField("status", status);
		Hashtable headers = form.headers;
		headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(twitter_name + ":" + twitter_password));
		WWW www = new WWW("http://twitter.com/statuses/update.xml", form.data, headers);
		yield return www;
	}
}
