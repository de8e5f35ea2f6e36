using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Counts a Text's number toward a target by 0.2 per frame, e.g. going from 40 to 50 takes about 50
/// frames.
/// </summary>
public class Text_ChangeNum : MonoBehaviour
{
	private Text mText;

	private float curNum;
	private int toNum;
	private bool inChange;

	private delegate void ChangeOne();

	private ChangeOne changeOne;

	private float step = 0.2f;

	void Awake()
	{
		mText = GetComponent<Text>();
	}

	public void Change(int num)
	{
		// Compared by whole part, so a target equal to the shown number is ignored unless a count
		// toward another target is running.
		if (num == (int)curNum && !inChange)
		{
			return;
		}

		// The first value, given while the count is at 0, is shown at once instead of counted up.
		if ((int)curNum == 0)
		{
			mText.text = num.ToString();
			curNum = num;
		}

		toNum = num;
		inChange = true;
		if (num > curNum)
		{
			changeOne = Add;
		}
		else
		{
			changeOne = Reduce;
		}
	}

	void Add()
	{
		curNum += step;
		// Clamped so the text never passes the target even when the last step overshoots.
		mText.text = ((int)Mathf.Min(curNum, toNum)).ToString();
	}

	void Reduce()
	{
		curNum -= step;
		mText.text = ((int)Mathf.Max(curNum, toNum)).ToString();
	}

	void Update()
	{
		if (inChange)
		{
			if ((int)curNum == toNum)
			{
				inChange = false;
				return;
			}

			changeOne();
		}
	}
}
