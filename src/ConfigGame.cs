/// <summary>
/// Holds build-wide constants and a few mutable static settings for the game: store target, table
/// source, network endpoints, battle numbers and tutorial switches. Every readonly value is fixed
/// at type initialization; battleSpeed, creatureSound, _turnCount and ChatserverAddress are plain
/// statics that any code can change and all readers share.
/// </summary>
public class ConfigGame {
    public enum en_loadCsv
    {
        resource,
        patch,
        amazon
    }

    public enum en_store
    {
        googleplay,
        tstore,
        appstore
    }

    public static readonly ConfigGame.en_store STORE = ConfigGame.en_store.googleplay;
	public static readonly string buildDate = string.Empty;

    public static readonly int MAJOR_VSERSION = 1;
    public static readonly int MINOR_VSERSION = 29;

    public static readonly ConfigGame.en_loadCsv TABLE_LOAD_FROM = ConfigGame.en_loadCsv.patch;

    public static readonly string MY_TOKEN = "YOUR_TOKEN_HERE";
    /// <summary>
    /// Each endpoint reads its environment variable once at type initialization and falls back to
    /// the built-in default when the variable is unset.
    /// </summary>
    public static readonly string SERVER_ADDRESS = System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "ws://game.example:9005";
    public static readonly string URL_VERSION = System.Environment.GetEnvironmentVariable("VERSION_URL") ?? "http://version.example/app/serverInfo.php";
    public static readonly string URL_NOTICE = System.Environment.GetEnvironmentVariable("NOTICE_URL") ?? "http://notice.example/notice_test.html";
    public static readonly int DEV_REAL = 2;
    public static readonly string URL_DLC = "http://dlc.example/real/Android/DLCListAndroid";
    
    public static readonly string DLC_NAME = "DLCListAndroid";

    public static readonly int HANDZONE_QUANTITY = 5;
    public static readonly int LIMITMANA = 10;
    /// <summary>
    /// The three HP constants each hold 30 separately, so changing DEFAULT_HP alone leaves both
    /// start values unchanged.
    /// </summary>
    public static readonly int DEFAULT_HP = 30;
    public static readonly int MY_START_HP = 30;
    public static readonly int OPPONENT_START_HP = 30;
    public static readonly int _START_MANA;
    public static float battleSpeed = 1.4f;
    public static bool creatureSound = true;

	public static readonly bool SKIP_TUTORIAL = false;
    public static readonly bool REMOVE_TOKEN_WIN = false;
    public static readonly bool REMOVE_TOKEN_EDITOR = false;
    public static readonly bool USE_MY_TOKEN = false;

    public static int _turnCount = 0;
    public static readonly float LIMITTIME = 90.0f;

    public static string ChatserverAddress = System.Environment.GetEnvironmentVariable("CHAT_SERVER") ?? "http://chat.example:20090";
	
}
