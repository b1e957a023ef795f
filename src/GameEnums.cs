/*
 * Serializable enums naming the audio source kinds, popup appearance styles, game modes and the
 * player's special shield or invincibility states.
 */
using UnityEngine;

[System.Serializable]
public enum AudioSourceTypes {
  SoundEffect = 0,
  Music = 1
}

[System.Serializable]
public enum popUpValues {
  PopUp = 0,
  FadeIn = 1
}

[System.Serializable]
public enum possibleGameModes {
  Normal = 0,
  EndScreen = 1,
  Paused = 2,
  Loading = 3,
  CountDown = 4
}

[System.Serializable]
public enum specialStates {
  NORMAL = 0,
  BLUESHIELD = 1,
  REDSHIELD = 2,
  INVINCIBLE = 3
}
