using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Class is responsible for generate data about sections
/// Just generating! Not apply generation results
/// </summary>
public class RunnerRandomizer
{
	protected static RunnerRandomizer _instance;

	#region obstacle params
	protected List<Enumerators.SectionObstacleType> _waitingObstacleTypes;
	protected int[] _sectionsPassedFromEachObstacleType;
	#endregion

	#region bonus params
	protected List<Enumerators.BonusType> _waitingBonusTypes;
	protected int[] _sectionsPassedFromEachBonusType;
	#endregion

	#region  special obstacle params
	protected bool _cryingJimmiCondition = false;
	protected int _cryingJimmiRunSectionsCount = 0;
	protected int _obstaclesNeedOnSection;

	protected int _longHoleLength = 0;
	protected int _longHoleIndex = 0;
	protected int _longHoleSize = 1;
	protected int _longHoleLine = 0;

	protected int _finishHoleIndex = 0;
	#endregion

	#region  horror
	protected int[] _horrorSectionNumbers;
	protected int _horrorIndex;
	protected Enumerators.RunnerHorrorElement _lastHorrorType;
	#endregion

	#region other params
	protected int _sectionCount;
	protected int _sectionsSinceLastObstacle;
	protected int _sectionsSinceLastBonus = 0;
	protected bool _firstRuneAppeared = false;
	protected int _minimumBonusInterval;

	public bool GenerateEmptySections = false;

	protected int _minIntevalIndex;
	protected int _minInterval;
	protected bool _fullInterval;
	protected int _jumpAndDownLengthIndex;
	protected bool _maxJumpAndDownLength;
	#endregion

	protected RunnerRandomizer()
	{
		_minIntevalIndex = 0;
		_minInterval = RunnerConfig.DefaultInterval;

		RunnerConfig.NextTheme = Enumerators.SectionTheme.Forest;
		RunnerConfig.PreviousTheme = Enumerators.SectionTheme.Forest;
		RunnerConfig.CurrentTheme = Enumerators.SectionTheme.Forest;
		
		RunnerConfig.ThemeChangeIndex = -2;

		_waitingObstacleTypes = new List<Enumerators.SectionObstacleType>();
		_sectionsPassedFromEachObstacleType = new int[RunnerConfig.ObstaclesMinimumIntervals.Length];
		for (int i = 0; i < _sectionsPassedFromEachObstacleType.Length; i++)
		{
			_sectionsPassedFromEachObstacleType[i] = RunnerConfig.ObstaclesMinimumIntervals[i];
			_sectionsPassedFromEachObstacleType[i] -= RunnerConfig.ObstaclesFirstAppearIntervals[i];
		}

		_minimumBonusInterval = 100500;
		_waitingBonusTypes = new List<Enumerators.BonusType>();
		_sectionsPassedFromEachBonusType = new int[RunnerConfig.BonusesMinimumIntervals.Length];
		for (int i = 0; i < _sectionsPassedFromEachBonusType.Length; i++)
		{
			_sectionsPassedFromEachBonusType[i] = RunnerConfig.BonusesMinimumIntervals[i];
			if (RunnerConfig.BonusesMinimumIntervals[i] < _minimumBonusInterval)
				_minimumBonusInterval = RunnerConfig.BonusesMinimumIntervals[i];
		}
		
		_horrorSectionNumbers = new int[RunnerConfig.HorrorSoundsInterval * 10];
		int sectionNumber = 0;
		for (int i = 0; i < _horrorSectionNumbers.Length; i++)
		{
			sectionNumber = RunnerConfig.SectionsMaxCount + sectionNumber + UnityEngine.Random.Range(1, RunnerConfig.HorrorSoundsInterval);
			_horrorSectionNumbers[i] = sectionNumber;
		}
		_horrorIndex = 0;
		
		switch (MainApp.DataManager.PlayerStats.ChaptersCompletedTimes[0])
		{
			case 0:
				_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.ThousandEyes - 1] = -100000;
				_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.Buried - 1] = -100000;
				_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.Web - 1] = -100000;
				_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.Jaw - 1] = -100000;
				break;
			case 1:
				_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.Web - 1] = -100000;
				_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.Jaw - 1] = -100000;
				break;			
		}

		obstacleWaitingListRefill();
		bonusesWaitingListRefill();

		_longHoleIndex = 0;
		_longHoleLength = -1;
		_longHoleSize = 1;
		_longHoleLine = 0;
	}

	public static RunnerRandomizer Instance
	{
		get
		{
			return _instance;
		}
	}

	public static void Init()
	{
		if(MainApp.DataManager.PlayerStats.TutorialCompleted)
			_instance = new RunnerRandomizer();
		else
			_instance = new TutorialRunnerRandomizer();
			
	}

	public static void DeInit()
	{
		_instance = null;
	}
	
	public void SetCandleCondition(bool enable)
	{
		GenerateEmptySections = enable;
		if(enable)
		{
			_cryingJimmiCondition = false;
			_cryingJimmiRunSectionsCount = 0;
			_longHoleIndex = 0;
			int index = UnityEngine.Random.Range(0, 3);
			RunnerConfig.NextTheme = (Enumerators.SectionTheme)index;
			RunnerConfig.CurrentTheme = (Enumerators.SectionTheme)index;
			RunnerConfig.PreviousTheme = (Enumerators.SectionTheme)index;
			
			RunnerConfig.ThemeChangeIndex = -3;			
		}
	}
	
	public virtual void IncrementParams()
	{
		_sectionCount++;
		_sectionsSinceLastObstacle++;
		_sectionsSinceLastBonus++;

		if (!_maxJumpAndDownLength && _sectionCount == RunnerConfig.SectionsToChangeJumpLength[_jumpAndDownLengthIndex])
		{
			RunnerConfig.CurrentPlayerJumpLength = RunnerConfig.JumpAndDownLength[_jumpAndDownLengthIndex];
			RunnerConfig.CurrentPlayerDownLength = RunnerConfig.JumpAndDownLength[_jumpAndDownLengthIndex];
			_jumpAndDownLengthIndex++;
			if (_jumpAndDownLengthIndex >= RunnerConfig.JumpAndDownLength.Length)
				_maxJumpAndDownLength = true;
		}
		if (!_fullInterval && _sectionCount > (int)RunnerConfig.ObstacleIntervalsAndDistances[_minIntevalIndex].y)
		{
			_minInterval = (int)RunnerConfig.ObstacleIntervalsAndDistances[_minIntevalIndex].x;
			_minIntevalIndex++;
			if (_minIntevalIndex >= RunnerConfig.ObstacleIntervalsAndDistances.Length)
				_fullInterval = true;
		}
		
		if (_finishHoleIndex > 0)
			_finishHoleIndex++;

		if(MainApp.DataManager.PlayerStats.HorrorMode)
			makeRandomHorror();
	//Естественная смена тем
		if(_sectionCount % 2 == 0
			&& _sectionCount % RunnerConfig.ThemeChangeSectionsCount == 0
			&& UnityEngine.Random.Range(1,101) <= RunnerConfig.ThemeChangePossibility
			&& _longHoleIndex == 0
			&& !(this is TutorialRunnerRandomizer))
		{
			RunnerConfig.NextTheme = (Enumerators.SectionTheme)UnityEngine.Random.Range(0, 3);
			
			if(RunnerConfig.NextTheme !=  RunnerConfig.CurrentTheme)
			{
				RunnerConfig.CurrentTheme = Enumerators.ToSectionTheme(RunnerConfig.PreviousTheme.ToString() + "To" + RunnerConfig.NextTheme.ToString());
				RunnerConfig.ThemeChangeIndex = -1;
			}
			
		}
		if(RunnerConfig.ThemeChangeIndex >= -1)
		{
			RunnerConfig.ThemeChangeIndex++;
			if(RunnerConfig.ThemeChangeIndex > 1)
			{
				RunnerConfig.PreviousTheme = RunnerConfig.CurrentTheme = RunnerConfig.NextTheme;
				RunnerConfig.ThemeChangeIndex = -3;
			}
		}

		if(_sectionCount % RunnerConfig.RandomRuneInterval == 0)
		{
		}

		if (_sectionCount > RunnerConfig.NoObstacleSectionsCountOnStart)
		{
			if(_cryingJimmiCondition)
				_cryingJimmiRunSectionsCount++;

			if(_longHoleIndex != 0)
				_longHoleIndex++;

			for (int i = 0; i < _sectionsPassedFromEachObstacleType.Length; i++)
			{
				_sectionsPassedFromEachObstacleType[i]++;
			}

			obstacleWaitingListRefill();
		}

		if (_sectionCount > RunnerConfig.NoBonusSectionsCountOnStart)
		{
			for (int i = 0; i < _sectionsPassedFromEachBonusType.Length; i++)
			{
				_sectionsPassedFromEachBonusType[i]++;
			}

			bonusesWaitingListRefill();
		}
	}

	public void MakeFinishHole()
	{
		_finishHoleIndex++;
	}
	
	public int GetCurrentSectionIndex()
	{
		return _sectionCount;
	}
	
	public virtual List<ObstacleInfo> GetNextObstaclesInfoList()
	{
		List<ObstacleInfo> result = new List<ObstacleInfo>();
		ObstacleInfo box = new ObstacleInfo();
		result.Add(box);

		if (_finishHoleIndex > 0)
		{
			return new List<ObstacleInfo>() { new ObstacleInfo() { Type = Enumerators.SectionObstacleType.FinishHole } };
		}

		if (_sectionCount < RunnerConfig.NoObstacleSectionsCountOnStart || GenerateEmptySections)
			return result;

		ObstacleInfo toAdd;
	//Плачущий Джимми
		if(_cryingJimmiCondition)
		{
			if(_cryingJimmiRunSectionsCount >= RunnerConfig.CryingJimmiRunSectionsCount)
			{
				_cryingJimmiCondition = false;
				_cryingJimmiRunSectionsCount = 0;
				return new List<ObstacleInfo>() {new ObstacleInfo(){ Type = Enumerators.SectionObstacleType.CryingJimmi, Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount/2 + 1), Size = 1 } };
			}

			return result;
		}
	//Длинная дырка
		if(_longHoleIndex != 0)
		{
			if(_longHoleIndex <= _longHoleLength)
			{
				box.Type = Enumerators.SectionObstacleType.Hole;
				box.Size = _longHoleSize; 
				box.Line = _longHoleLine;
				toAdd = addObstacle(box);
				
				if( _longHoleLength == 2)
				{
					if(toAdd.Type == Enumerators.SectionObstacleType.Branches)
						return result;
				}

				if(toAdd.Type != Enumerators.SectionObstacleType.None)
				{
					result.Add(toAdd);
					_sectionsPassedFromEachObstacleType[(int)toAdd.Type - 1] = 0;
				}
								
				return result;
			}
			
			_longHoleIndex = 0;
			_longHoleLength = -1;
			_longHoleLine = 0;
			_longHoleSize = 1;
			_sectionsPassedFromEachObstacleType[(int)Enumerators.SectionObstacleType.Hole - 1] = 0;
			_sectionsSinceLastObstacle = 0;
		}

		if (_waitingObstacleTypes.Count == 0 || _sectionsSinceLastObstacle < _minInterval)
			return result;

		box = getRandomObstacleByMinimumAppearanceInterval();

		initObstacleInfo(box);
		result.Add(box);
		_sectionsPassedFromEachObstacleType[(int)box.Type - 1] = 0;

		if (box.Type == Enumerators.SectionObstacleType.Hole)
		{
			initLongHole(box);
		}
		else if (box.Type == Enumerators.SectionObstacleType.CryingJimmi)
		{
			box.Type = Enumerators.SectionObstacleType.None;
			_cryingJimmiCondition = true;
		}
		else
		{
			if(isLonelyObstacle(box.Type))
			{
				_sectionsSinceLastObstacle = 0;
				return result;
			}

			toAdd = addObstacle(box);

			if (toAdd.Type != Enumerators.SectionObstacleType.None)
			{
				result.Add(toAdd);
				_sectionsPassedFromEachObstacleType[(int)toAdd.Type - 1] = 0;
			}

			_sectionsSinceLastObstacle = 0;
		}

		return result;
	}

	public Enumerators.SectionRoadType GetRoadType()
	{
		if (_finishHoleIndex == 1)
			return Enumerators.SectionRoadType.FinalHoleStart;
		if (_finishHoleIndex == 2)
			return Enumerators.SectionRoadType.FinalHoleEnd;
		if (_longHoleIndex == 1)
			return Enumerators.SectionRoadType.HoleStart;
		if (_longHoleIndex > 1 && _longHoleIndex < _longHoleLength)
			return Enumerators.SectionRoadType.HoleMiddle;
		if (_longHoleIndex == _longHoleLength)
			return Enumerators.SectionRoadType.HoleEnd;
		return Enumerators.SectionRoadType.ByTheme;
	}
	
	public bool NeedBackPlane()
	{
		return _sectionCount % 2 == 0;
	}

	public virtual Enumerators.BonusType GetBonusType()
	{
		if (GenerateEmptySections || _sectionCount < RunnerConfig.NoBonusSectionsCountOnStart || _waitingBonusTypes.Count == 0 || _sectionsSinceLastBonus < _minimumBonusInterval)
			return Enumerators.BonusType.None;

		Enumerators.BonusType type;
		if (_firstRuneAppeared)
			type = _waitingBonusTypes[UnityEngine.Random.Range(0, _waitingBonusTypes.Count)];
		else
		{
			type = Enumerators.BonusType.FireRune;
			_firstRuneAppeared = true;
		}

		_sectionsPassedFromEachBonusType[(int)type - 1] = 0;
		_sectionsSinceLastBonus = 0;
		return type;
	}

	public virtual Enumerators.HoneyDropType GetHoneyDropType()
	{
		if (GenerateEmptySections)
			return Enumerators.HoneyDropType.None;
		
		if (_sectionCount % RunnerConfig.HoneyDropInterval == 0 && _sectionCount > RunnerConfig.NoObstacleSectionsCountOnStart)
		{
			float randomProbability = UnityEngine.Random.Range(0f, 1f);
			if (randomProbability <= RunnerConfig.ProbabilityHoneyDrop[0])
				return 	Enumerators.HoneyDropType.HoneyDrop;
			else if(randomProbability > RunnerConfig.ProbabilityHoneyDrop[0]  && randomProbability <= RunnerConfig.ProbabilityHoneyDrop[1])
				return 	Enumerators.HoneyDropType.HoneyDropSmall;
			else if(randomProbability > RunnerConfig.ProbabilityHoneyDrop[1]  && randomProbability <= RunnerConfig.ProbabilityHoneyDrop[2])
				return 	Enumerators.HoneyDropType.HoneyDropMiddle;
			else 
				return 	Enumerators.HoneyDropType.HoneyDropBig;
		}
		return Enumerators.HoneyDropType.None;
	}

	public bool IsHoleJumpable()
	{
		return _longHoleLength == 2;
	}

	#region protected api

	protected void initLongHole(ObstacleInfo holeInfo)
	{
		_longHoleLength = UnityEngine.Random.Range(2, RunnerConfig.LongHoleSectionsCount + 1);
		if (_longHoleLength == 2)
			holeInfo.Size = RunnerConfig.LineCount;
		else
			holeInfo.Size = UnityEngine.Random.Range(1, RunnerConfig.LineCount);
		_longHoleSize = holeInfo.Size;

		switch (holeInfo.Size)
		{
			case 1:
				_longHoleLine = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				break;
			case 2:
				_longHoleLine = (UnityEngine.Random.Range(0, 100) < 50) ? -RunnerConfig.LineCount / 2 : RunnerConfig.LineCount / 2;
				break;
			case 3:
				_longHoleLine = 0;
				break;
		}
		holeInfo.Line = _longHoleLine;
		_longHoleIndex = 1;
		switch (holeInfo.Size)
		{
			case 1:
				if (holeInfo.Line < 0)
					holeInfo.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left;
				else if (holeInfo.Line > 0)
					holeInfo.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Right;
				else
					holeInfo.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle;
				break;
			case 2:
				if (holeInfo.Line <= 0)
				{
					holeInfo.Line = -RunnerConfig.LineCount / 2;
					holeInfo.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle;
				}
				else
					holeInfo.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
				break;
			case 3:
				holeInfo.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
				break;
		}
	}
	
	protected void makeRandomHorror()
	{
		if (_sectionCount != _horrorSectionNumbers[_horrorIndex] || !MainApp.DataManager.PlayerStats.HorrorMode)
			return;
		
		var temp = _lastHorrorType;
		do 
		{
			temp = (Enumerators.RunnerHorrorElement)UnityEngine.Random.Range(0,(int)Enumerators.RunnerHorrorElement.Count);
		} while (temp == _lastHorrorType);
		
		switch (temp)
		{
			case Enumerators.RunnerHorrorElement.Werewolf:
			if (UnityEngine.Random.Range(1, 101) < 50)
					MainApp.SoundManager.PlaySound(Enumerators.SoundCode.WereWolfHowl1,1.0f);
				else
					MainApp.SoundManager.PlaySound(Enumerators.SoundCode.WereWolfHowl2,1.0f);

				MainApp.Instance.StartCoroutine(syncWerewolfAndVibration());
				break;
			case Enumerators.RunnerHorrorElement.Witch:
				MainApp.SoundManager.PlaySound((Enumerators.SoundCode)UnityEngine.Random.Range((int)Enumerators.SoundCode.WitchAttack1,(int)Enumerators.SoundCode.WitchAttack3 + 1),1.0f);
				break;
		}
		
		_lastHorrorType = temp;
		_horrorIndex++;
	}
	
	protected void Vibration()
	{
		#if UNITY_ANDROID
		Handheld.Vibrate();
		#elif UNITY_IOS
		Handheld.Vibrate();
		#endif
	}
	
	protected IEnumerator syncWerewolfAndVibration()
	{
		yield return new WaitForSeconds(0.4f);
		Vibration();
		yield return new WaitForSeconds(0.1f);
		Vibration();
		yield return new WaitForSeconds(0.1f);
		Vibration();
	}

	protected void obstacleWaitingListRefill()
	{
		_waitingObstacleTypes.Clear();
		for (int i = 0; i < _sectionsPassedFromEachObstacleType.Length; i++)
		{
			if (_sectionsPassedFromEachObstacleType[i] > RunnerConfig.ObstaclesMinimumIntervals[i])
				_waitingObstacleTypes.Add((Enumerators.SectionObstacleType)(i + 1));
		}
	}

	protected void bonusesWaitingListRefill()
	{
		_waitingBonusTypes.Clear();
		for (int i = 0; i < _sectionsPassedFromEachBonusType.Length; i++)
		{
			if (_sectionsPassedFromEachBonusType[i] > RunnerConfig.BonusesMinimumIntervals[i])
				_waitingBonusTypes.Add((Enumerators.BonusType)(i + 1));
		}
	}

	protected ObstacleInfo getRandomObstacleByMinimumAppearanceInterval()
	{
		ObstacleInfo info = new ObstacleInfo();
		info.Type = _waitingObstacleTypes[UnityEngine.Random.Range(0, _waitingObstacleTypes.Count)];
		_sectionsPassedFromEachObstacleType[(int)info.Type - 1] = 0;
		initObstacleInfo(info);
		return info;
	}

	protected void initObstacleInfo(ObstacleInfo info)
	{
		switch (info.Type)
		{
			case Enumerators.SectionObstacleType.Branches:
				info.Size = 2;
				info.Line = (UnityEngine.Random.Range(0, 100) < 50) ? -RunnerConfig.LineCount / 2 : RunnerConfig.LineCount / 2;
				switch (info.Size)
				{
					case 1:
						if (info.Line < 0)
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Up_Left;
						else
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Up_Right;
						break;
					case 2:
						if (info.Line < 0)
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Up_Left | Enumerators.ObstacleCompatibilityFlag.Up_Middle;
						else
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Up_Middle | Enumerators.ObstacleCompatibilityFlag.Up_Right;
						break;
				}
				break;
			case Enumerators.SectionObstacleType.Roots:
				info.Size = UnityEngine.Random.Range(2, RunnerConfig.LineCount + 1);
				if (info.Size == RunnerConfig.LineCount)
					info.Line = 0;
				else
					info.Line = (UnityEngine.Random.Range(0, 100) < 50) ? -RunnerConfig.LineCount / 2 : RunnerConfig.LineCount / 2;
				switch (info.Size)
				{
					case 1:
						if (info.Line < 0)
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left;
						else
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Right;
						break;
					case 2:
						if (info.Line < 0)
						{
							info.Line = 0;
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle;
						}
						else
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
						break;
					case 3:
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
						break;
				}
				break;
			case Enumerators.SectionObstacleType.Hole:
				info.Size = UnityEngine.Random.Range(1, RunnerConfig.LineCount + 1);
				if (info.Size == RunnerConfig.LineCount)
					info.Line = 0;
				else
					info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				switch (info.Size)
				{
					case 1:
						if (info.Line < 0)
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left;
						else if (info.Line > 0)
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Right;
						else
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle;
						break;
					case 2:
						if (info.Line <= 0)
						{
							info.Line = -RunnerConfig.LineCount / 2;
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle;
						}
						else
							info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
						break;
					case 3:
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
						break;
				}
				break;
			case Enumerators.SectionObstacleType.Darkness:
				info.Size = UnityEngine.Random.Range(1, RunnerConfig.LineCount);
				info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				if (info.Size == 1)
				{
					if (info.Line < 0)
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left;
					else if (info.Line > 0)
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Right;
					else
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle;
				}
				else if(info.Size == 2)
				{
					if (info.Line <= 0)
					{
						info.Line = -RunnerConfig.LineCount / 2;
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left | Enumerators.ObstacleCompatibilityFlag.Down_Middle;
					}
					else
						info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
				}

				break;
			case Enumerators.SectionObstacleType.Stick:
				info.Size = RunnerConfig.LineCount;
				info.Line = 0;
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Up_Left | Enumerators.ObstacleCompatibilityFlag.Up_Middle | Enumerators.ObstacleCompatibilityFlag.Up_Right;
				break;
			case Enumerators.SectionObstacleType.BlackCat:
				info.Size = RunnerConfig.LineCount;
				info.Line = 0;
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;
				break;
			case Enumerators.SectionObstacleType.CryingJimmi:
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;
				info.Size = 1;
				info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);				
				break;
			case Enumerators.SectionObstacleType.Fairies:
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;				
				break;
			case Enumerators.SectionObstacleType.Scarecrow:
				info.Size = 1;
				info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				
				if(info.Line == 0)
				{
					info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle
					| Enumerators.ObstacleCompatibilityFlag.Up_Left | Enumerators.ObstacleCompatibilityFlag.Up_Middle | Enumerators.ObstacleCompatibilityFlag.Up_Right;
				}
				else if(info.Line < 0)
				{
					info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left
					| Enumerators.ObstacleCompatibilityFlag.Up_Left | Enumerators.ObstacleCompatibilityFlag.Up_Middle;
				}
				else if(info.Line > 0)
				{
					info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Right
					| Enumerators.ObstacleCompatibilityFlag.Up_Middle | Enumerators.ObstacleCompatibilityFlag.Up_Right;
				}				
			
			break;
			case Enumerators.SectionObstacleType.SpiderClown:
				info.Size = 1;
				info.Line = (UnityEngine.Random.Range(0, 100) < 50) ? -RunnerConfig.LineCount / 2 : RunnerConfig.LineCount / 2;
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;
				break;
		case Enumerators.SectionObstacleType.Slug:
				info.Size = 1;
				info.Line = (UnityEngine.Random.Range(0, 100) < 50) ? -RunnerConfig.LineCount / 2 : RunnerConfig.LineCount / 2;
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;
			break;
		case Enumerators.SectionObstacleType.Buried:
				info.Size = 1;
				info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				

				if(info.Line == 0)
				{
					info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left
					| Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
				}
				else if(info.Line < 0)
				{
					info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left
					| Enumerators.ObstacleCompatibilityFlag.Down_Middle;
				}
				else if(info.Line > 0)
				{
					info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle
					| Enumerators.ObstacleCompatibilityFlag.Down_Right;
				}
			break;
		case Enumerators.SectionObstacleType.ThousandEyes:
			info.Size = 1;
				info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left
					| Enumerators.ObstacleCompatibilityFlag.Down_Middle | Enumerators.ObstacleCompatibilityFlag.Down_Right;
		break;
		case Enumerators.SectionObstacleType.Web:
			info.Size = 1;
			info.Line = (UnityEngine.Random.Range(0, 100) < 50) ? -RunnerConfig.LineCount / 2 : RunnerConfig.LineCount / 2;
			info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;
		break;

		case Enumerators.SectionObstacleType.Jaw:
			info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount/2, RunnerConfig.LineCount/2 + 1);
			info.Size = 1;
			if(info.Line == 0)
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Middle;
			else if(info.Line < 0)
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Left;
			else if(info.Line > 0)
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.Down_Right;
		break;
		default:
				info.TypeFlag = Enumerators.ObstacleCompatibilityFlag.None;
				info.Size = 1;
				info.Line = UnityEngine.Random.Range(-RunnerConfig.LineCount / 2, RunnerConfig.LineCount / 2 + 1);
				break;
		}
	}

	protected bool isLonelyObstacle(Enumerators.SectionObstacleType type)
	{
		return type == Enumerators.SectionObstacleType.Stick 
			|| type == Enumerators.SectionObstacleType.ThousandEyes
			|| type == Enumerators.SectionObstacleType.CryingJimmi
			|| type == Enumerators.SectionObstacleType.Buried
			|| type == Enumerators.SectionObstacleType.Slug
			|| type == Enumerators.SectionObstacleType.Scarecrow
			|| type == Enumerators.SectionObstacleType.BlackCat
			;
	}

	protected bool isCompatableByType(ObstacleInfo type1, ObstacleInfo type2)
	{
		if (type1.Type == type2.Type || type2.Type == Enumerators.SectionObstacleType.Hole)
			return false;
		if(type1.Type == Enumerators.SectionObstacleType.Web &&
		 (type2.Type != Enumerators.SectionObstacleType.Roots && type2.Type != Enumerators.SectionObstacleType.Branches))
		 	return false;
		 if(type2.Type == Enumerators.SectionObstacleType.Web &&
		 (type1.Type != Enumerators.SectionObstacleType.Roots && type1.Type != Enumerators.SectionObstacleType.Branches))
		 	return false;

		if(isLonelyObstacle(type1.Type) || isLonelyObstacle(type2.Type))
			return false;
		if (
		(type1.Type == Enumerators.SectionObstacleType.Roots && type2.Type == Enumerators.SectionObstacleType.Hole) ||
			 (type1.Type == Enumerators.SectionObstacleType.Hole && type2.Type == Enumerators.SectionObstacleType.Roots) ||
			 (type1.Type == Enumerators.SectionObstacleType.Roots && type2.Type == Enumerators.SectionObstacleType.Scarecrow) ||
			 (type1.Type == Enumerators.SectionObstacleType.Scarecrow && type2.Type == Enumerators.SectionObstacleType.Roots) ||
			 (type1.Type == Enumerators.SectionObstacleType.Darkness && type2.Type == Enumerators.SectionObstacleType.Hole) ||
			 (type1.Type == Enumerators.SectionObstacleType.Hole && type2.Type == Enumerators.SectionObstacleType.Darkness) ||
			 (type1.Type == Enumerators.SectionObstacleType.Roots && type2.Type == Enumerators.SectionObstacleType.Darkness) ||
			 (type1.Type == Enumerators.SectionObstacleType.Darkness && type2.Type == Enumerators.SectionObstacleType.Roots) ||
			 (type1.Type == Enumerators.SectionObstacleType.BlackCat && type2.Type == Enumerators.SectionObstacleType.Hole) ||
			 (type1.Type == Enumerators.SectionObstacleType.Hole && type2.Type == Enumerators.SectionObstacleType.BlackCat) ||
			 (type1.Type == Enumerators.SectionObstacleType.Scarecrow && type2.Type == Enumerators.SectionObstacleType.Hole) ||
			 (type1.Type == Enumerators.SectionObstacleType.Hole && type2.Type == Enumerators.SectionObstacleType.Scarecrow) ||
			 (type1.Type == Enumerators.SectionObstacleType.Scarecrow && type2.Type == Enumerators.SectionObstacleType.Branches) ||
			 (type1.Type == Enumerators.SectionObstacleType.Branches && type2.Type == Enumerators.SectionObstacleType.Scarecrow) ||
			 (type1.Type == Enumerators.SectionObstacleType.SpiderClown && type2.Type == Enumerators.SectionObstacleType.Fairies) ||
			 (type1.Type == Enumerators.SectionObstacleType.Fairies && type2.Type == Enumerators.SectionObstacleType.SpiderClown) ||
			 (type1.Type == Enumerators.SectionObstacleType.Hole && type2.Type == Enumerators.SectionObstacleType.Jaw) ||
			 (type1.Type == Enumerators.SectionObstacleType.Jaw && type2.Type == Enumerators.SectionObstacleType.Hole) ||
			 (type1.Type == Enumerators.SectionObstacleType.Roots && type2.Type == Enumerators.SectionObstacleType.Branches) ||
			 (type1.Type == Enumerators.SectionObstacleType.Branches && type2.Type == Enumerators.SectionObstacleType.Roots))

			return false;
		if((type1.Type == Enumerators.SectionObstacleType.Roots && type1.Size == 3 && type2.Type == Enumerators.SectionObstacleType.Jaw)
		|| ( type2.Type == Enumerators.SectionObstacleType.Roots && type2.Size == 3 && type1.Type == Enumerators.SectionObstacleType.Jaw))
			return false;
		if((type1.Type == Enumerators.SectionObstacleType.Scarecrow && type2.Type == Enumerators.SectionObstacleType.Jaw)
		|| ( type1.Type == Enumerators.SectionObstacleType.Jaw && type2.Type == Enumerators.SectionObstacleType.Scarecrow))
			return false;
		
		return true;
	}
	
	protected bool isCompatableByPassability(Enumerators.ObstacleCompatibilityFlag currentFlag, Enumerators.ObstacleCompatibilityFlag addingFlag)
	{
		if (addingFlag == Enumerators.ObstacleCompatibilityFlag.None)
			return true;
		if ((currentFlag & Enumerators.ObstacleCompatibilityFlag.Down_Left) == Enumerators.ObstacleCompatibilityFlag.Down_Left && 
			(addingFlag & Enumerators.ObstacleCompatibilityFlag.Down_Left) == Enumerators.ObstacleCompatibilityFlag.Down_Left)
			return false;
		if ((currentFlag & Enumerators.ObstacleCompatibilityFlag.Down_Middle) == Enumerators.ObstacleCompatibilityFlag.Down_Middle && 
			(addingFlag & Enumerators.ObstacleCompatibilityFlag.Down_Middle) == Enumerators.ObstacleCompatibilityFlag.Down_Middle)
			return false;
		if ((currentFlag & Enumerators.ObstacleCompatibilityFlag.Down_Right) == Enumerators.ObstacleCompatibilityFlag.Down_Right && 
			(addingFlag & Enumerators.ObstacleCompatibilityFlag.Down_Right) == Enumerators.ObstacleCompatibilityFlag.Down_Right)
			return false;
		if ((currentFlag & Enumerators.ObstacleCompatibilityFlag.Up_Left) == Enumerators.ObstacleCompatibilityFlag.Up_Left && 
			(addingFlag & Enumerators.ObstacleCompatibilityFlag.Up_Left) == Enumerators.ObstacleCompatibilityFlag.Up_Left)
			return false;
		if ((currentFlag & Enumerators.ObstacleCompatibilityFlag.Up_Middle) == Enumerators.ObstacleCompatibilityFlag.Up_Middle && 
			(addingFlag & Enumerators.ObstacleCompatibilityFlag.Up_Middle) == Enumerators.ObstacleCompatibilityFlag.Up_Middle)
			return false;
		if ((currentFlag & Enumerators.ObstacleCompatibilityFlag.Up_Right) == Enumerators.ObstacleCompatibilityFlag.Up_Right && 
			(addingFlag & Enumerators.ObstacleCompatibilityFlag.Up_Right) == Enumerators.ObstacleCompatibilityFlag.Up_Right)
			return false;
		
		return true;
	}

	protected bool enoughPassability(Enumerators.ObstacleCompatibilityFlag flag, int maxNoPassable)
	{
		int noPassable = 0;

		if ((flag & Enumerators.ObstacleCompatibilityFlag.Down_Left) == Enumerators.ObstacleCompatibilityFlag.Down_Left)
			noPassable++;
		if ((flag & Enumerators.ObstacleCompatibilityFlag.Down_Middle) == Enumerators.ObstacleCompatibilityFlag.Down_Middle)
			noPassable++;
		if ((flag & Enumerators.ObstacleCompatibilityFlag.Down_Right) == Enumerators.ObstacleCompatibilityFlag.Down_Right)
			noPassable++;
		if ((flag & Enumerators.ObstacleCompatibilityFlag.Up_Left) == Enumerators.ObstacleCompatibilityFlag.Up_Left)
			noPassable++;
		if ((flag & Enumerators.ObstacleCompatibilityFlag.Up_Middle) == Enumerators.ObstacleCompatibilityFlag.Up_Middle)
			noPassable++;
		if ((flag & Enumerators.ObstacleCompatibilityFlag.Up_Right) == Enumerators.ObstacleCompatibilityFlag.Up_Right)
			noPassable++;

		if (noPassable < maxNoPassable)
			return true;
		return false;
	}
	
	protected ObstacleInfo addObstacle(ObstacleInfo infoAlreadyThere)
	{
		ObstacleInfo box = new ObstacleInfo();
		List<Enumerators.SectionObstacleType> waitingListTypesBuffer = new List<Enumerators.SectionObstacleType>();
		for (int i = 0; i < _waitingObstacleTypes.Count; i++)
		{
			ObstacleInfo tBox = new ObstacleInfo();
			tBox.Type = _waitingObstacleTypes[i];
			if (isCompatableByType(infoAlreadyThere, tBox))
				waitingListTypesBuffer.Add(_waitingObstacleTypes[i]);
		}

		if (waitingListTypesBuffer.Count == 0)
		{
			box.Type = Enumerators.SectionObstacleType.None;
			return box;
		}

		int tCount = 0;
		while (true)
		{
			if (tCount++ > 10000)
			{
				box.Type = Enumerators.SectionObstacleType.None;
				return box;
			}

			box.Type = waitingListTypesBuffer[UnityEngine.Random.Range(0, waitingListTypesBuffer.Count)];

			if(infoAlreadyThere.Type == Enumerators.SectionObstacleType.Branches || 
			infoAlreadyThere.Type == Enumerators.SectionObstacleType.Roots)
			{
				if(box.Type == Enumerators.SectionObstacleType.Web)
				{
					initObstacleInfo(box);
					box.Line = infoAlreadyThere.Line;
					return box;
				}
			} 

			if(infoAlreadyThere.Type == Enumerators.SectionObstacleType.Web)
			{
				if(box.Type == Enumerators.SectionObstacleType.Branches || 
				box.Type == Enumerators.SectionObstacleType.Roots)
				{
					initObstacleInfo(box);
					infoAlreadyThere.Line = box.Line;
					return box;
				}
			}			

			initObstacleInfo(box);
			if (isCompatableByPassability(infoAlreadyThere.TypeFlag, box.TypeFlag) && enoughPassability(infoAlreadyThere.TypeFlag | box.TypeFlag, 6))
				break;
		}

		return box;
	}
	#endregion
}
