/*
 * Global static settings: a develop flag that RunnerConfigParser sets from XML, timer,
 * double-click and fade delays, and a comics toggle.
 */
using UnityEngine;

/// <summary>
/// Тестовые настройки проекта
/// </summary>
public static class Config
{
    public static bool IsDevelop;

    #region PUBLIC_MEMBERS
    public static float timerDelay = 0.05f;
    public static float doubleClickDelay = 0.5f;
    public static float FadeTime = 0.5f;

    public static bool _comicsPlay = true;
    #endregion
}
