/*
 * HoneyDropsProgressBar shows collected honey against a total on an existing set of UI elements.
 * Each Count assignment goes through setNewValue, which redraws four things. It sets the liquid
 * fill, moves and scales the top-line container between y -400 and -150, updates the label, and
 * lights a matching share of circle indicators. The total starts at DefaultRebornCost.
 * OnHigherRebornPrice switches the total to CurrentRebornCost and resyncs Count from
 * RunnerConfig.CollectedHoneyDrops.
 */
using UnityEngine;

public class HoneyDropsProgressBar
{
	private const float _bottomHoneyLinePos = -400f; 
	private const float _topHoneyLinePos = -150f;

	private int _count;
	public int Count
	{
		get
		{
			return _count;
		}
		set
		{
			_count = value;
			setNewValue();
		}
	}

	private int _totalCount;

	private Transform _honeyDropTopLinesContainer;
	private UISprite[] _honeyTopLineSprites;
	private Vector3 _honeyTopLineLocalPos;
	private Vector3 _honeyTopLineLocalScale;

	private UISprite _honeyLiquid;
	private Transform _circleIndicatorContainer;
	private GameObject[] _circleIndicators;
	private UILabel _honeyCountText;

	public HoneyDropsProgressBar (UISprite honeyLiquid, UILabel honeyCountText, Transform honeyTopLineContainer, Transform circleItemsContainer)
	{
		_totalCount = RunnerConfig.DefaultRebornCost;

		_honeyLiquid = honeyLiquid;
		_honeyCountText = honeyCountText;

		_honeyDropTopLinesContainer = honeyTopLineContainer;
		_honeyTopLineLocalPos = _honeyDropTopLinesContainer.localPosition;
		_honeyTopLineLocalScale = _honeyDropTopLinesContainer.localScale;

		// The indicators are the container's children in sibling order, and index 0 lights first.
		_circleIndicators = new GameObject[circleItemsContainer.childCount];

		_honeyDropTopLinesContainer.gameObject.SetActive(false);

		for (int i = 0; i < _circleIndicators.Length; i++) 
		{
			_circleIndicators[i] = circleItemsContainer.GetChild(i).gameObject;
		}

		_count = 0;
		setNewValue();
	}

	private void setNewValue()
	{
		setHoneyLiquid();
		setHoneyTopLine();
		setText();
		setCircleIndicator();
	}

	public void OnHigherRebornPrice()
	{
		_totalCount = RunnerConfig.CurrentRebornCost;
		Count = RunnerConfig.CollectedHoneyDrops;
	}

	private void setHoneyLiquid()
	{
		// The fill is the fraction of the total that was collected, for example 50 of 100 gives
		// 0.5.
		_honeyLiquid.fillAmount = 1f / _totalCount * _count;
	}

	private void setText()
	{
		_honeyCountText.text = _count.ToString();
	}

	private void setHoneyTopLine()
	{
		_honeyDropTopLinesContainer.gameObject.SetActive(_count > 0 ? true : false);

		// 250 is the span between the bottom and top positions. Example: 50 of 100 gives -400 +
		// 125 = -275.
		_honeyTopLineLocalPos.y = _bottomHoneyLinePos + (250f / _totalCount * _count);
		_honeyDropTopLinesContainer.localPosition = _honeyTopLineLocalPos;

		float perc = (_honeyTopLineLocalPos.y - _bottomHoneyLinePos) / 250f;

		// Below 35% the line grows from a small base at twice the fraction, so at perc 0.2 x is
		// 0.85 and y is 0.65. At 0.3, x would be 1.05 and is clamped to 1 below. Above 0.45 the
		// width is widened to 1.1.
		_honeyTopLineLocalScale.x = perc < 0.35f ? 0.45f + perc * 2f : 1f;
		_honeyTopLineLocalScale.y = perc < 0.35f ? 0.25f + perc * 2f : 1f;

		if ( _honeyTopLineLocalScale.x > 1f )
		{
			_honeyTopLineLocalScale.x = 1f;
		}

		if ( _honeyTopLineLocalScale.y > 1f )
		{
			_honeyTopLineLocalScale.y = 1f;
		}

		if ( perc > 0.45f )
		{
			_honeyTopLineLocalScale.x = 1.1f;
		}

		_honeyDropTopLinesContainer.localScale = _honeyTopLineLocalScale;
	}

	private void setCircleIndicator()
	{
		float perc = (float)_count / _totalCount;
		// Rounding up lights at least one indicator for any nonzero count. Example: with 5
		// indicators and 30 of 100 collected, ceil(1.5) = 2 indicators are active.
		int count = Mathf.CeilToInt(_circleIndicators.Length * perc);

		for (int i = _circleIndicators.Length - 1; i >= 0; i--)
		{
			_circleIndicators[i].SetActive(i < count ? true : false);
		}
	}
}
