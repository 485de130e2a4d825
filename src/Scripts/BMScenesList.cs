/*
 * Each constant's text matches its name, and callers such as UpgradeMenu pass these to
 * SceneManager.LoadScene instead of typing the scene name again, so a renamed scene needs only its
 * value changed here.
 */
namespace GalleNo.FoodTruck {

  // Names of the game's scenes.
  public static class BMScenesList {
    public const string Achievements = "Achievements";
    public const string Congratulations = "Congratulations";
    public const string Console = "Console";
    public const string Decoration = "Decoration";
    public const string Encyklopedia = "Encyklopedia";
    public const string FoodUpgrade = "FoodUpgrade";
    public const string Gameplay = "Gameplay";
    public const string Goal = "Goal";
    public const string Init = "Init";
    public const string LevelSelect = "LevelSelect";
    public const string Loading = "Loading";
    public const string MainMenu = "MainMenu";
    public const string MenuBar = "MenuBar";
    public const string Pause = "Pause";
    public const string Score = "Score";
    public const string Settings = "Settings";
    public const string Statistics = "Statistics";
    public const string YesNo = "YesNo";
  }
}
