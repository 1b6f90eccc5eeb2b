/*
 * Owns the saved game: one SaveFile object stored as JSON with System.Text.Json under
 * Application.persistentDataPath. Awake loads the file if it exists, measures how long the game
 * was closed from the saved UTC time, links the active planet definition to the saved planet data,
 * and sets the frame rate. SaveData writes the whole object back. Pausing saves and records real
 * time, and resuming raises OnApplicationResumed with the seconds spent paused. The remaining
 * members read and change saved values, flags and stats, and Prestige banks fossils and resets the
 * current run.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

//##########################################################

public class PlayerDataManager : Singleton<PlayerDataManager> {
    private const string SAVE_FILE_NAME = "save.json";
    private const int ACTIVE_PLANET_DEF_ID = 0;

    public delegate void ApplicationResumed(float elapsedSeconds, System.DateTime now);
    public static event ApplicationResumed OnApplicationResumed;

    [System.Serializable]
    private class SaveFile {
        public System.DateTime savedAtUtc;
        public List<FlagType> flags = new List<FlagType>();
        public Dictionary<GameStatType, double> stats = new Dictionary<GameStatType, double>();
        public double playTimeSeconds;
        public double coins;
        public double diamonds;
        public double pendingFossils;
        public double fossils;
        public double coreSamples;
        public double pendingAwayCoins;
        public bool turboTapperPackPurchased;
        public bool noAdsPackPurchased;
        /// <summary>
        /// Field initializers run before loading, so sound and music are on for a new save and for
        /// saved JSON that lacks these fields.
        /// </summary>
        public bool musicEnabled = true;
        public bool soundEnabled = true;
        public bool useScientificNotation;
        public bool highPerformance;
        public LocLanguageType currentLanguage;
        /// <summary>
        /// A new save starts with a fresh planet record at layer 0.
        /// </summary>
        public DataPlanet activePlanet = new DataPlanet();
    }

    /// <summary>
    /// IncludeFields is needed because SaveFile keeps its data in public fields, which
    /// System.Text.Json skips by default.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions JSON_OPTIONS = new System.Text.Json.JsonSerializerOptions() { IncludeFields = true };

    private SaveFile mData = new SaveFile();
    private DefPlanet mActivePlanetDef;
    private float mSecondsElapsedWhileGameClosed;
    private float mPausedAtRealtimeS;

    //##########################################################
    public override void Awake() {
        base.Awake();
        string path = savePath;
        // Without a file, the default SaveFile is kept and the closed time stays 0.
        if (File.Exists(path)) {
            mData = System.Text.Json.JsonSerializer.Deserialize<SaveFile>(File.ReadAllText(path), JSON_OPTIONS);
            // Measured from the last SaveData; a save written 10 minutes before startup gives 600
            // seconds.
            mSecondsElapsedWhileGameClosed = (float)(System.DateTime.UtcNow - mData.savedAtUtc).TotalSeconds;
        }
        mActivePlanetDef = Singleton<DefDataManager>.Instance.GetPlanetDef(ACTIVE_PLANET_DEF_ID);
        // The definition and the save now share one DataPlanet, so changes made through
        // activePlanetData go straight into what SaveData writes.
        mActivePlanetDef.planetData = mData.activePlanet;
        // Must come after loading so the saved performance choice is the one used.
        Application.targetFrameRate = highPerformance ? 60 : 30;
    }

    //##########################################################
    public void SaveData(bool important) {
        // Every save, important (before a prestige) or not (the autosave), is written at once.
        mData.savedAtUtc = System.DateTime.UtcNow;
        // Overwrites the whole file with the current state, including the time just stamped, which
        // the next Awake measures from.
        File.WriteAllText(savePath, System.Text.Json.JsonSerializer.Serialize(mData, JSON_OPTIONS));
    }

    //##########################################################
    // A pause saves; the resume after it reports how long the game was away.
    private void OnApplicationPause(bool paused) {
        if (paused) {
            // Real time keeps counting while paused, so on resume the difference is the time away.
            mPausedAtRealtimeS = Time.realtimeSinceStartup;
            SaveData(false);
        }
        else if (OnApplicationResumed != null) {
            OnApplicationResumed(Time.realtimeSinceStartup - mPausedAtRealtimeS, System.DateTime.UtcNow);
        }
    }

    //##########################################################
    // Pending fossils (doubled when asked) are banked; coins and the current game's stats start again at 0,
    // and so does the planet.
    public void Prestige(bool giveDoubleFossils) {
        // For example, 30 pending fossils bank 60 with doubling and 30 without.
        mData.fossils += giveDoubleFossils ? mData.pendingFossils * 2d : mData.pendingFossils;
        mData.pendingFossils = 0d;
        mData.coins = 0d;
        // Only stats whose enum name starts with CUR_GAME_ are zeroed; all other stats, diamonds
        // and banked fossils carry over.
        foreach (GameStatType statType in System.Enum.GetValues(typeof(GameStatType))) {
            if (statType.ToString().StartsWith("CUR_GAME_")) {
                mData.stats[statType] = 0d;
            }
        }
        mData.activePlanet.curLayerId = 0;
        mData.activePlanet.currentlyComplete = false;
        // Nothing is written to disk here; the reset is kept once SaveData next runs.
        ModifyStat(GameStatType.NUM_TIMES_PRESTIGED, 1d);
    }

    //##########################################################
    public bool FlagIsSet(FlagType flag) { return mData.flags.Contains(flag); }

    public void SetFlag(FlagType flag) {
        // Each flag is stored at most once.
        if (!FlagIsSet(flag)) {
            mData.flags.Add(flag);
        }
    }

    //##########################################################
    public double ReadStat(GameStatType statType) {
        double value;
        // A stat that was never written reads as 0, so ModifyStat can start any stat from nothing.
        return mData.stats.TryGetValue(statType, out value) ? value : 0d;
    }

    public void ModifyStat(GameStatType statType, double amount) {
        mData.stats[statType] = ReadStat(statType) + amount;
    }

    public void ModifyStatIfLarger(GameStatType statType, double value) {
        // Keeps a running maximum: with 5 stored, a value of 3 is ignored and a value of 8
        // replaces it.
        if (value > ReadStat(statType)) {
            mData.stats[statType] = value;
        }
    }

    public void ModifyPlayTime(float seconds) {
        mData.playTimeSeconds += seconds;
    }

    //##########################################################
    public void AddPendingAwayCoins(double amount) {
        mData.pendingAwayCoins += amount;
    }

    public void CollectPendingAwayCoins() {
        // Moves the whole pending amount into coins and zeroes it, so a second call adds nothing.
        mData.coins += mData.pendingAwayCoins;
        mData.pendingAwayCoins = 0d;
    }

    //##########################################################
    public void SetUseScientificNotation(bool useScientificNotation) {
        mData.useScientificNotation = useScientificNotation;
    }

    public void SetLanguage(LocLanguageType language) {
        mData.currentLanguage = language;
    }

    /// <summary>
    /// Built on every use from Application.persistentDataPath.
    /// </summary>
    private string savePath { get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); } }
    public float secondsElapsedWhileGameClosed { get { return mSecondsElapsedWhileGameClosed; } }
    public DefPlanet activePlanetDef { get { return mActivePlanetDef; } }
    public DataPlanet activePlanetData { get { return mActivePlanetDef.planetData; } }
    public double playTimeSeconds { get { return mData.playTimeSeconds; } }
    public double coins { get { return mData.coins; } set { mData.coins = value; } }
    public double diamonds { get { return mData.diamonds; } set { mData.diamonds = value; } }
    public double pendingFossils { get { return mData.pendingFossils; } set { mData.pendingFossils = value; } }
    /// <summary>
    /// There is no setter; within this class only Prestige adds to banked fossils.
    /// </summary>
    public double fossils { get { return mData.fossils; } }
    public double coreSamples { get { return mData.coreSamples; } set { mData.coreSamples = value; } }
    /// <summary>
    /// Read-only here; AddPendingAwayCoins and CollectPendingAwayCoins change it.
    /// </summary>
    public double pendingAwayCoins { get { return mData.pendingAwayCoins; } }
    public bool turboTapperPackPurchased { get { return mData.turboTapperPackPurchased; } set { mData.turboTapperPackPurchased = value; } }
    public bool noAdsPackPurchased { get { return mData.noAdsPackPurchased; } set { mData.noAdsPackPurchased = value; } }
    public bool musicEnabled { get { return mData.musicEnabled; } set { mData.musicEnabled = value; } }
    public bool soundEnabled { get { return mData.soundEnabled; } set { mData.soundEnabled = value; } }
    /// <summary>
    /// Changed through SetUseScientificNotation; SpecialFormat reads it on every call.
    /// </summary>
    public bool useScientificNotation { get { return mData.useScientificNotation; } }
    public bool highPerformance { get { return mData.highPerformance; } set { mData.highPerformance = value; } }
    public LocLanguageType currentLanguage { get { return mData.currentLanguage; } }
}
