// The lite variant's scenes: the lite end screen, which leads to the store or the buy screen, and
// the buy screen with its ad and its main-menu, play-again and download buttons.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// One Android store address, shared by the end screen's download button and the buy screen.
    /// </summary>
    const string StoreAddress = "https://store.example/android/tree-climber";

    static void BuildLiteEndScreen()
    {
        Text("LiteEndText", null, 0.5f, 0.7f, "You reached the top of the lite tree!\nGet the full game to keep climbing.");
        var download = Tex("LiteDownloadButton", null, 0.5f, 0.45f, 0.4f, 0.08f).gameObject.AddComponent<button_general_behavior>();
        download.levelToLoad = string.Empty;
        download.iOSURLToLoad = "https://store.example/ios/tree-climber";
        download.AndroidURLToLoad = StoreAddress;
        // The continue button notifies this loader object with DoAction; its levelLoaderScript
        // holds buy_screen as the level to load.
        var loader = Obj("BuyScreenLoader");
        loader.AddComponent<levelLoaderScript>().levelToLoad = "buy_screen";
        Button("LiteContinueButton", null, 0.5f, 0.3f, 0.4f, 0.08f, loader, "DoAction");
    }

    static void BuildBuyScreen()
    {
        var screen = Obj("BuyScreen");
        // The three buttons notify this object, where buy_screen_behavior sits, naming
        // LoadMainMenu, ReloadLevel and ClickBuyButton.
        var buy = screen.AddComponent<buy_screen_behavior>();
        // A full-screen loading texture at z 10, above every other element on this screen.
        buy.loadingGUI = Tex("BuyLoading", null, 0.5f, 0.5f, 1, 1, 10);
        buy.statusGUIText = Text("BuyStatus", null, 0.5f, 0.6f);
        buy.iOSURLToLoad = "https://store.example/ios/tree-climber";
        buy.AndroidURLToLoad = StoreAddress;
        buy.defaultURLToLoad = "https://studio.example/tree-climber";
        buy.mainMenuButton = Button("BuyMainMenuButton", null, 0.25f, 0.25f, 0.3f, 0.07f, screen, "LoadMainMenu").gameObject;
        buy.playAgainButton = Button("BuyPlayAgainButton", null, 0.75f, 0.25f, 0.3f, 0.07f, screen, "ReloadLevel").gameObject;
        buy.downloadButton = Button("BuyDownloadButton", null, 0.5f, 0.4f, 0.4f, 0.08f, screen, "ClickBuyButton").gameObject;
        foreach (var button in new[] { buy.mainMenuButton, buy.playAgainButton, buy.downloadButton })
            button.AddComponent<guiPopOnBehavior>();
        buy.adTestMode = true;
    }
}
