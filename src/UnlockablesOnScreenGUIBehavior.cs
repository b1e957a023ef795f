/*
 * Fills in the unlockables screen once at start. It reads the unlock thresholds and item count
 * from preferences, reads each item's unlocked flag, and for six items writes the requirement text
 * and colours the label and status dark when unlocked or light when locked. A seventh row shows
 * the golden nut count from GoldenNutsHandler, and a separate label shows the rounded high score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnlockablesOnScreenGUIBehavior : MonoBehaviour {
  
  public GUIText[] unlockedText;
  public GUIText[] unlockedDesc;
  public GUIText[] unlockedStatus;
  
  
  public EvButton goldenInfoButton;
  
  public Color lightFontColor;
  public Color darkFontColor;
  
  
  ///////// CONSTANTS FOR UNLOCKABLE_NUMBER ///////////////
  int item_Trampoline = 0;
  /// <summary>
  /// Row indices 0 to 5 index both unlockedItems and the three text arrays. Index 6, for golden
  /// nuts, is used only in the text arrays, so those need at least seven entries.
  /// </summary>
  float unlockHeight_Trampoline;
  int item_RedShieldNut = 1;
  float unlockHeight_RedShieldNut;
  int item_BlueShieldNut = 2;
  float unlockHeight_BlueShieldNut;
  int item_InvincibleNut = 3;
  float unlockHeight_InvincibleNut;
  int item_LightningNut = 4;
  float unlockNumberEnemiesKilled_LightningNut;
  int item_Spring = 5;
  float unlockNumberNuts_Spring;
  int item_GoldenNuts = 6;
  int foundGoldenNuts;
  
  int numberOfUnlockableItems;
  
  /// <summary>
  /// Filled from the keys unlockable0, unlockable1 and so on. Any stored value above zero counts as
  /// unlocked, and a missing key as locked.
  /// </summary>
  bool[] unlockedItems;

  int i;
  
  public GUIText highScoreGUIText;
  
  public GoldenNutsHandler goldenNutsScript;
  
  void Start() {
    goldenInfoButton.Enable();
    
    // Written by the title screen's Awake. The fixed row indices reach 5, so this must be at least
    // 6 or the lookups below throw.
    numberOfUnlockableItems = PlayerPrefs.GetInt("numberOfUnlockableItems");
    
    // Thresholds are stored as ints and held as floats. A whole float prints without decimals, so
    // 150 shows as Reach height of 150.
    unlockHeight_Trampoline = PlayerPrefs.GetInt("unlockHeight_Trampoline");
    unlockHeight_RedShieldNut = PlayerPrefs.GetInt("unlockHeight_RedShieldNut");
    unlockHeight_BlueShieldNut = PlayerPrefs.GetInt("unlockHeight_BlueShieldNut");
    unlockHeight_InvincibleNut = PlayerPrefs.GetInt("unlockHeight_InvincibleNut");
    unlockNumberEnemiesKilled_LightningNut = PlayerPrefs.GetInt("unlockNumberEnemiesKilled_LightningNut");
    unlockNumberNuts_Spring = PlayerPrefs.GetInt("unlockNumberNuts_Spring");
    
    foundGoldenNuts = goldenNutsScript.GetNumberOfGoldenNuts();
    
    // The high score is stored as a float and rounded for display, so 1234.6 shows as 1235.
    highScoreGUIText.text = "High Score: " + Mathf.RoundToInt(PlayerPrefs.GetFloat("high_score"));
    
    // The array size comes from the stored count, while the loop fills every slot from preferences
    // before any row reads it.
    unlockedItems = new bool[numberOfUnlockableItems];
    
    for (i = 0; i < numberOfUnlockableItems; i++) {
      if (PlayerPrefs.GetInt("unlockable" + i) > 0) {
        unlockedItems[i] = true;
      } else {
        unlockedItems[i] = false;
      }
    }
    
    // The description is the same whether the item is locked or not; only the label and status
    // colours and the status word change.
    if (unlockedItems[item_Trampoline]) {
      unlockedText[item_Trampoline].material.color = darkFontColor;
      unlockedDesc[item_Trampoline].text = "Reach height of " + unlockHeight_Trampoline;
      unlockedStatus[item_Trampoline].text = "UNLOCKED";
      unlockedStatus[item_Trampoline].material.color = darkFontColor;
    } else {
      unlockedText[item_Trampoline].material.color = lightFontColor;
      unlockedDesc[item_Trampoline].text = "Reach height of " + unlockHeight_Trampoline;
      unlockedStatus[item_Trampoline].text = "LOCKED";
      unlockedStatus[item_Trampoline].material.color = lightFontColor;
    }
    
    if (unlockedItems[item_RedShieldNut]) {
      unlockedText[item_RedShieldNut].material.color = darkFontColor;
      unlockedDesc[item_RedShieldNut].text = "Reach height of " + unlockHeight_RedShieldNut;
      unlockedStatus[item_RedShieldNut].text = "UNLOCKED";
      unlockedStatus[item_RedShieldNut].material.color = darkFontColor;
    } else {
      unlockedText[item_RedShieldNut].material.color = lightFontColor;
      unlockedDesc[item_RedShieldNut].text = "Reach height of " + unlockHeight_RedShieldNut;
      unlockedStatus[item_RedShieldNut].text = "LOCKED";
      unlockedStatus[item_RedShieldNut].material.color = lightFontColor;
    }
    
    if (unlockedItems[item_BlueShieldNut]) {
      unlockedText[item_BlueShieldNut].material.color = darkFontColor;
      unlockedDesc[item_BlueShieldNut].text = "Reach height of " + unlockHeight_BlueShieldNut;
      unlockedStatus[item_BlueShieldNut].text = "UNLOCKED";
      unlockedStatus[item_BlueShieldNut].material.color = darkFontColor;
    } else {
      unlockedText[item_BlueShieldNut].material.color = lightFontColor;
      unlockedDesc[item_BlueShieldNut].text = "Reach height of " + unlockHeight_BlueShieldNut;
      unlockedStatus[item_BlueShieldNut].text = "LOCKED";
      unlockedStatus[item_BlueShieldNut].material.color = lightFontColor;
    }
    
    if (unlockedItems[item_InvincibleNut]) {
      unlockedText[item_InvincibleNut].material.color = darkFontColor;
      unlockedDesc[item_InvincibleNut].text = "Reach height of " + unlockHeight_InvincibleNut;
      unlockedStatus[item_InvincibleNut].text = "UNLOCKED";
      unlockedStatus[item_InvincibleNut].material.color = darkFontColor;
    } else {
      unlockedText[item_InvincibleNut].material.color = lightFontColor;
      unlockedDesc[item_InvincibleNut].text = "Reach height of " + unlockHeight_InvincibleNut;
      unlockedStatus[item_InvincibleNut].text = "LOCKED";
      unlockedStatus[item_InvincibleNut].material.color = lightFontColor;
    }
    
    // This row and the next show a count instead of a height, built from the enemy and nut
    // thresholds read above.
    if (unlockedItems[item_LightningNut]) {
      unlockedText[item_LightningNut].material.color = darkFontColor;
      unlockedDesc[item_LightningNut].text = "Destroy " + unlockNumberEnemiesKilled_LightningNut +" enemies";
      unlockedStatus[item_LightningNut].text = "UNLOCKED";
      unlockedStatus[item_LightningNut].material.color = darkFontColor;
    } else {
      unlockedText[item_LightningNut].material.color = lightFontColor;
      unlockedDesc[item_LightningNut].text = "Destroy " + unlockNumberEnemiesKilled_LightningNut +" enemies";
      unlockedStatus[item_LightningNut].text = "LOCKED";
      unlockedStatus[item_LightningNut].material.color = lightFontColor;
    }
    
    if (unlockedItems[item_Spring]) {
      unlockedText[item_Spring].material.color = darkFontColor;
      unlockedDesc[item_Spring].text = "Collect " + unlockNumberNuts_Spring +" nuts";
      unlockedStatus[item_Spring].text = "UNLOCKED";
      unlockedStatus[item_Spring].material.color = darkFontColor;
    } else {
      unlockedText[item_Spring].material.color = lightFontColor;
      unlockedDesc[item_Spring].text = "Collect " + unlockNumberNuts_Spring +" nuts";
      unlockedStatus[item_Spring].text = "LOCKED";
      unlockedStatus[item_Spring].material.color = lightFontColor;
    }
    
    // Golden nuts have no lock flag. The row turns dark once at least one is found, for example 3
    // Found, and with zero it reads 0 Found in the light colour.
    unlockedStatus[item_GoldenNuts].text = foundGoldenNuts + " Found";
    if (foundGoldenNuts > 0) {
      unlockedText[item_GoldenNuts].material.color = darkFontColor;
      unlockedStatus[item_GoldenNuts].material.color = darkFontColor;
    } else {
      unlockedText[item_GoldenNuts].material.color = lightFontColor;
      unlockedStatus[item_GoldenNuts].material.color = lightFontColor;
    }
  }
  
  void OnGUI () {
    
  }

}
