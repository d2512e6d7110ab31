/*
 * Loads runner tuning values and comics slide delays from two XML files into static config classes
 * when a RunnerConfigParser is constructed, running parseConfig and then parseComicsDelay. Both
 * methods share the _xDoc field, each replacing it with a fresh document. Each reads a file under
 * Application.dataPath on the Windows player, or a TextAsset under Resources/Xml elsewhere. A load
 * failure plays the Failed sound, logs the error and leaves the static values as they were. Errors
 * while reading the loaded XML are not caught and propagate out of the constructor, which also
 * skips parseComicsDelay if parseConfig throws.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using UnityEngine;

public class RunnerConfigParser
{
    #region PRIVATE_MEMBERS
    private XmlDocument _xDoc;

    #endregion

    #region CONSTRUCTORS

    public RunnerConfigParser()
    {
        parseConfig();
        parseComicsDelay();
    }
    #endregion

    #region PRIVATE_METHODS

    private void parseComicsDelay()
    {
        _xDoc = new XmlDocument();
        // With no resolver, the document cannot fetch external resources such as DTDs or external
        // entities while loading.
        _xDoc.XmlResolver = null;
        try
        {

            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                _xDoc.Load(Application.dataPath + "/Delay.xml");
            }
            else
            {
                // Resources.Load returns null for a missing asset, so bindata.text then throws and
                // the catch below handles it like a missing file.
                TextAsset bindata = Resources.Load("Xml/Delay") as TextAsset;
                _xDoc.InnerXml = bindata.text;
            }
        }
        catch (System.Exception ex)
        {
            MainApp.SoundManager.PlaySound(Enumerators.SoundCode.Failed, 1f);
            Debug.LogError(ex.Message);
            return;
        }

        // Takes the first delay element anywhere in the document and enumerates its child nodes.
        // Without such an element, SelectSingleNode returns null and this line throws.
        IEnumerator xConfigs = _xDoc.SelectSingleNode("//delay").GetEnumerator();

        int currCount = 0;

        while (xConfigs.MoveNext())
        {
            XmlNode node = xConfigs.Current as XmlNode;

            // Fills SlideDelays from index 0 and stops at its length. With 4 slots and 6 children
            // only the first 4 are read; with fewer children, the remaining slots keep their old
            // values.
            if (ComicsConfig.SlideDelays.Length > currCount)
            {
                // The invariant culture makes "1.5" parse as 1.5 even on devices whose locale uses
                // a comma as the decimal separator.
                ComicsConfig.SlideDelays[currCount] = float.Parse(node.InnerText, CultureInfo.InvariantCulture);
            }
            else
            {
                break;
            }

            currCount++;
        }
    }

    private void parseConfig()
    {
        _xDoc = new XmlDocument();
        _xDoc.XmlResolver = null;
        try
        {

            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                _xDoc.Load(Application.dataPath + "/RunnerConfig.xml");
            }
            else
            {
                TextAsset bindata = Resources.Load("Xml/RunnerConfig") as TextAsset;
                _xDoc.InnerXml = bindata.text;
            }
        }
        catch (System.Exception ex)
        {
            MainApp.SoundManager.PlaySound(Enumerators.SoundCode.Failed, 1f);
            Debug.LogError(ex.Message);
            return;
        }

        // Each child of the first config element is one setting keyed by its name attribute. A
        // child without that attribute, including a text node, makes the lookup null and throws.
        IEnumerator xConfigs = _xDoc.SelectSingleNode("//config").GetEnumerator();

        while (xConfigs.MoveNext())
        {
            XmlNode node = xConfigs.Current as XmlNode;

            // Names must match the XML text exactly, and several differ from the field they set:
            // resurge_rune_cost fills ReincarnationRuneCost and candy_drop_decrease_per_sec fills
            // HoneyDropDecrementPerSec. Unlisted names are ignored, and a repeated name overwrites
            // the earlier value.
            switch (node.Attributes["name"].Value)
            {
                case "start_player_speed":
                    RunnerConfig.PlayerStartSpeed = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "player_down_length":
                    RunnerConfig.DefaultPlayerDownLength = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "player_jump_length":
                    RunnerConfig.DefaultPlayerJumpLength = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;
                case "player_speed_scale_table":
                    // Table entries are the node's children in order, written to
                    // PlayerSpeedMultipliers from index 0. More children than the array holds
                    // throws IndexOutOfRangeException, and fewer leave the tail unchanged. The
                    // three tables below follow the same pattern.
                    IEnumerator multipliers = node.GetEnumerator();

                    int count = 0;

                    while (multipliers.MoveNext())
                    {
                        XmlNode multiplyXMLNode = multipliers.Current as XmlNode;
                        RunnerConfig.PlayerSpeedMultipliers[count] = float.Parse(multiplyXMLNode.InnerText, CultureInfo.InvariantCulture);
                        count += 1;
                    }

                    break;
                case "tiles_count_between_same_obstacle":
                    IEnumerator obsIntervals = node.GetEnumerator();

                    int count1 = 0;

                    while (obsIntervals.MoveNext())
                    {
                        XmlNode obIntervalsNode = obsIntervals.Current as XmlNode;
                        // int.Parse throws FormatException on text such as "2.0", which would
                        // abort the rest of the parse.
                        RunnerConfig.ObstaclesMinimumIntervals[count1] = int.Parse(obIntervalsNode.InnerText);
                        count1 += 1;
                    }

                    break;

                case "tiles_count_before_obstacle_can_appear": 
                    IEnumerator obsSpawns = node.GetEnumerator();

                    int count2 = 0;

                    while (obsSpawns.MoveNext())
                    {
                        XmlNode obSpawnNode = obsSpawns.Current as XmlNode;
                        RunnerConfig.ObstaclesFirstAppearIntervals[count2] =  int.Parse(obSpawnNode.InnerText);
                        count2 += 1;
                    }
                    break;

                case "tiles_count_between_same_bonus":
                    IEnumerator bonIntervals = node.GetEnumerator();
                    
                    int count3 = 0;
                    
                    while (bonIntervals.MoveNext())
                    {
                        XmlNode bonIntervalNode = bonIntervals.Current as XmlNode;
                        RunnerConfig.BonusesMinimumIntervals[count3] = int.Parse(bonIntervalNode.InnerText);
                        count3 += 1;
                    }
                    break;

                case "sections_without_obstacles_count_after_start":
                    // Integer settings read the value attribute. If that attribute is missing,
                    // Attributes["value"] is null and reading .Value throws.
                    RunnerConfig.NoObstacleSectionsCountOnStart = int.Parse(node.Attributes["value"].Value);
                    break;

                case "sections_without_bonuses_count_after_start":
                    RunnerConfig.NoBonusSectionsCountOnStart = int.Parse(node.Attributes["value"].Value);
                    break;

                case "fireball_rune_cost":
                    RunnerConfig.FireBallRuneCost = int.Parse(node.Attributes["value"].Value);
                    break;

                case "resurge_rune_cost":
                    RunnerConfig.ReincarnationRuneCost = int.Parse(node.Attributes["value"].Value);
                    break;

                case "magnet_rune_cost":
                    RunnerConfig.MagnetRuneCost = int.Parse(node.Attributes["value"].Value);
                    break;

                case "candypack_rune_cost":
                    RunnerConfig.CandyPackRuneCost = int.Parse(node.Attributes["value"].Value);
                    break;

                case "candle_rune_cost":
                    RunnerConfig.CandleRuneCost = int.Parse(node.Attributes["value"].Value);
                    break;

                case "exterminatus_rune_cost":
                    RunnerConfig.ExterminatusRuneCost = int.Parse(node.Attributes["value"].Value);
                    break;

                case "player_down_speed_multiplier":
                    RunnerConfig.PlayerDownSpeedMultiplier = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "max_length_of_hole":
                    RunnerConfig.LongHoleSectionsCount = int.Parse(node.Attributes["value"].Value);
                    break;

                case "honey_drop_interval":
                    RunnerConfig.HoneyDropInterval = int.Parse(node.Attributes["value"].Value);
                    break;

                // The key is matched as spelled here, exterminatus_destoy_range, so the XML must
                // use the same spelling.
                case "exterminatus_destoy_range":
                    RunnerConfig.ExterminatusDistance = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "reincarnation_time":
                    RunnerConfig.ReincarnationTime = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "speed_penalty_multiplier_decrease_by_step":
                    RunnerConfig.SpeedPenaltyMultiplier = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "speed_penalty_max_multiplier":
                    RunnerConfig.SpeedPenaltyMaxMultiplier = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "candy_drop_decrease_per_sec":
                    RunnerConfig.HoneyDropDecrementPerSec = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "player_change_line_speed":
                    RunnerConfig.ChangeMoveLineSpeed = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "animation_delay_before_player_change_line":
                    RunnerConfig.DelayBeforeMoveLine = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "meters_in_tile":
                    RunnerConfig.MetersInTile = float.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                    break;

                case "meters_in_mile":
                    RunnerConfig.MetersInMile = int.Parse(node.Attributes["value"].Value);
                    break;

                case "develop":
                    // On Android, developer mode is always off whatever the XML says. Elsewhere,
                    // bool.Parse accepts true or false in any letter case and throws
                    // FormatException on other text.
                    Config.IsDevelop = Application.platform == RuntimePlatform.Android ? false :bool.Parse(node.Attributes["value"].Value);
                    break;
            }
        }
    }
    #endregion
}
