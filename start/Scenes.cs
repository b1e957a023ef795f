// The scenes the start builds. Unity scene files are not written: each builder creates the scene's
// objects in code, adds the real scripts and sets their public fields the way the scene would.
using UnityEngine;

public static partial class Scenes
{
    public const string First = "start";
    public static bool Lite;

    public static void Register(bool lite)
    {
        Lite = lite;
        Engine.RegisterScene(First, BuildFirst);
        Engine.RegisterScene("title_menu", BuildTitleMenu);
        Engine.RegisterScene("main_level", BuildMainLevel);
        Engine.RegisterScene("lite_end_screen", BuildLiteEndScreen);
        Engine.RegisterScene("buy_screen", BuildBuyScreen);
    }

    /// <summary>The entry scene: one object that loads the title menu.</summary>
    static void BuildFirst()
    {
        new GameObject("auto_loader").AddComponent<auto_loader_Script>();
    }
}
