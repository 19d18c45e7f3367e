/// <summary>
/// Shared callback delegates that take a file name and a success flag, plus enums for game state,
/// purchases, music and sounds; each Noof entry is one past the last value.
/// </summary>
public delegate void DownloadCallback(string file, bool success);

public delegate void LoadCallback(string file, bool success);

public enum EGameState
{
    Invalid = 0,
    Loading,
    Title,
    Ingame,
    LevelEnd,
    Shop,
    DramemexGames
}

public enum EIAPProducts
{
    Invalid = -1,
    NoAds = 0,

    Noof
}

public enum EMusic
{
    None = 0,
    TitleMusic,
    IngameMusic,
    StartupMusic
}

public enum ESound
{
    Click = 0,
    CollectToken,

    Noof
}
