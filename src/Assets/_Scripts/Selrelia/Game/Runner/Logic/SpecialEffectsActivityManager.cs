/*
 * Tracks rune effects counted by time or distance, updating their GUI progress each frame and
 * removing them when they run out. SpecialEffect sets Finish to its starting Counter plus a
 * rune-dependent duration. UpdateEffects then adds elapsed time or copies the current distance and
 * compares. On expiry the GUI rune and buff effect are removed, and ending Invulnerability also
 * runs a fade sequence that turns the candle condition off. SceneGUIManager must be assigned
 * before effects are updated, deleted or cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solvilor.UI;
using UnityEngine;


public class SpecialEffectsActivityManager
{
    #region PrivateMembers
    private List<SpecialEffect> effectList;
    #endregion

    #region PublicMembers
    public RunnerSceneGUIManager SceneGUIManager;

    public static SpecialEffectsActivityManager Instance;
    #endregion

    #region ClassLifeCycles
    public SpecialEffectsActivityManager()
    {
        effectList = new List<SpecialEffect>();
        // Each new manager replaces the static Instance, so the most recently built one is the one
        // reached through it.
        Instance = this;
    }
    #endregion

    #region API
    public void UpdateEffects()
    {
        // Walking backwards lets RemoveAt drop entries without skipping the next one.
        for(int i = effectList.Count - 1; i >= 0; i--)
        {
            // RemoveOnCall effects neither count nor expire here. Only DeleteEffect, AddEffect
            // with the same effect and counter type, or RemoveAllEffects removes them.
            if(effectList[i].CounterType == Enumerators.SpecialEffectCounterType.RemoveOnCall)
            {
                continue;
            }

            if(effectList[i].CounterType == Enumerators.SpecialEffectCounterType.Distance)
            {
                // Distance counters hold the absolute distance. For example, an effect added at
                // distance 500 with duration 200 has Finish 700 and expires once the run reaches
                // 700.
                effectList[i].Counter = RunnerConfig.CurrentDistance;
            }
            else if(effectList[i].CounterType == Enumerators.SpecialEffectCounterType.Time)
            {
                effectList[i].Counter += Time.deltaTime;
            }

            if(effectList[i].Counter >= effectList[i].Finish)
            {
                SceneGUIManager.RemovePickableRune(effectList[i].BonusType);
                RunnerEffectManager.Instance.RemoveBuffEffect(effectList[i].BonusType);

                if(effectList[i].EffectType == Enumerators.SpecialEffectType.Invulnerability)
                    MainApp.Instance.StartCoroutine(cancelCandleCondition());

                effectList.RemoveAt(i);
            }

            else
            {
                SceneGUIManager.UpdatePickableRune(effectList[i].BonusType, effectList[i].Progress());
            }
        }
    }

    private IEnumerator cancelCandleCondition()
    {
        Section.CandleCondition = false;
        // The candle flag drops first, and the scene changes run while the white fade covers the
        // screen. The randomizer is told only after the fade out.
        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeInOverEverything", new FadeTextureParams { Color = Color.white, Time = 0.3f, Alpha = 1.0f });
        SceneResourcesHolder.Instance.GetObject("Gradient").SetActive(false);
        (MainApp.AppUIManager.currentScreen as RunnerGameUI).RunnerPlayerManager.OnCandleConditionCancel();
        yield return MainApp.Instance.GlobalGUIManager.StartCoroutine("FadeOutOverEverything", new FadeTextureParams { Color = Color.white, Time = 0.3f, Alpha = 1.0f });
        RunnerRandomizer.Instance.SetCandleCondition(false);
    }

    public void AddEffect(Enumerators.SpecialEffectType _effectType, Enumerators.SpecialEffectCounterType _counterType)
    {
        for(int i = effectList.Count - 1; i >= 0; i--)
        {
            // Re-adding an effect with the same effect and counter type replaces the old entry, so
            // its duration restarts.
            if(effectList[i].EffectType == _effectType && effectList[i].CounterType == _counterType)
            {
                effectList.RemoveAt(i);
            }
        }
        effectList.Add(new SpecialEffect(_effectType, _counterType));
    }

    public void DeleteEffect(Enumerators.SpecialEffectType _effectType)
    {
        // Removes at most one entry, the most recently added of that effect type, whatever its
        // counter type.
        for(int i = effectList.Count - 1; i >= 0; i--)
        {
            if(effectList[i].EffectType == _effectType)
            {
                SceneGUIManager.RemovePickableRune(effectList[i].BonusType);
                effectList.RemoveAt(i);
                break;
            }
        }
    }

    public bool CheckEffectActivity(Enumerators.SpecialEffectType _effectType)
    {
        foreach(var effect in effectList)
        {
            if(effect.EffectType == _effectType)
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveAllEffects()
    {
        // Entries are dropped without the per-effect expiry steps of UpdateEffects; the GUI runes
        // and speed state are reset directly.
        effectList.Clear();
        SceneGUIManager.RemoveAllPickedRunes();
        (MainApp.AppUIManager.currentScreen as RunnerGameUI).RunnerPlayerManager.SpeedState = Enumerators.SpeedState.Standart;
    }
    #endregion
}

/// <summary>
/// One active effect: Counter moves toward Finish, and Progress reports the remaining share of the
/// duration.
/// </summary>
public class SpecialEffect
{
    public Enumerators.BonusType BonusType;
    public Enumerators.SpecialEffectType EffectType;
    public Enumerators.SpecialEffectCounterType CounterType;
    public float Counter;
    public float Finish;
    private float duration;

    #region ClassLifeCycles
    public SpecialEffect(Enumerators.SpecialEffectType _effectType, Enumerators.SpecialEffectCounterType _counterType)
    {
        EffectType = _effectType;
        CounterType = _counterType;

        // RemoveOnCall leaves Counter at its default 0.
        switch(CounterType)
        {
            case Enumerators.SpecialEffectCounterType.Distance:
                Counter = RunnerConfig.CurrentDistance;
                break;

            case Enumerators.SpecialEffectCounterType.Time:
                Counter = 0;
                break;
        }

        // Effects given no duration keep -1, putting Finish one below the starting Counter, so a
        // Time effect then expires on its next update.
        duration = -1;

        switch(EffectType)
        {
            case Enumerators.SpecialEffectType.Invulnerability:
                BonusType = Enumerators.BonusType.CandleRune;
                duration = RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.CandleRune);
                break;

            case Enumerators.SpecialEffectType.CloudInvul:
                if(CounterType == Enumerators.SpecialEffectCounterType.Time)
                    duration = RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.CloudRune);
                else
                    duration = RunnerConfig.InvulDistanceOnStart;
                BonusType = Enumerators.BonusType.CloudRune;
                break;

            case Enumerators.SpecialEffectType.WingsInvul:
                duration = RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.WingsRune);
                BonusType = Enumerators.BonusType.WingsRune;
                (MainApp.AppUIManager.currentScreen as RunnerGameUI).RunnerPlayerManager.SpeedState = Enumerators.SpeedState.Up;
                break;

            case Enumerators.SpecialEffectType.Magnet:
                duration = RunesUpgradeValues.GetCurrentRuneValue(Enumerators.BuyableRuneType.MagnetRune);
                BonusType = Enumerators.BonusType.MagnetRune;
                break;

            // SpeedPenalty sets no BonusType, so the field keeps its enum default.
            case Enumerators.SpecialEffectType.SpeedPenalty:
                (MainApp.AppUIManager.currentScreen as RunnerGameUI).RunnerPlayerManager.SpeedState = Enumerators.SpeedState.Down;
                break;

            default:
                BonusType = Enumerators.BonusType.None;
                break;
        }

        Finish = Counter + duration;
        // A buff effect is added for every effect type, including those mapped to BonusType.None.
        RunnerEffectManager.Instance.AddBuffEffect(BonusType);
    }
    #endregion

    #region API
    public float Progress()
    {
        // Remaining share of the duration, falling from 1 to 0. For example, a 10-second Time
        // effect after 7.5 seconds gives 0.25, and for WingsRune every call below 0.3 sets speed
        // back to Standart.
        float progress = (Finish - Counter) / duration;
        if(BonusType == Enumerators.BonusType.WingsRune && progress < 0.3f)
            (MainApp.AppUIManager.currentScreen as RunnerGameUI).RunnerPlayerManager.SpeedState = Enumerators.SpeedState.Standart;
        return progress;
    }
    #endregion
}
