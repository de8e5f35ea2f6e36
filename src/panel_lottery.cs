/*
 * Runs a lottery ticket panel whose state lives in player_data. With no stored ticket numbers it
 * offers a purchase; with a bought ticket it only shows the numbers; otherwise it draws the
 * ticket. Buying costs 40, picks four ticket numbers from 1 to 30, and at once builds the winning
 * numbers. Drawing counts matches, pays a share of a 400 total, animates the winning numbers and
 * plays a chat line. It then closes and updates the button that opened it.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Lottery : MonoBehaviour {

    Dictionary<string, Text> mTexts;
    Dictionary<string, Image> mImages;

    int[] nums;
    int[] rewardNums;
    GameObject openButton;

    SkeletonGraphic rewardSpine;

    static int[] chatIdInts = { 1 };

    /// <summary>
    /// Bounds of the purchase roll: 1–2, 3–7, 8–14, 15–34 and 35–99 give reward_result 0 to 4.
    /// </summary>
    int[] reward_bands = new int[] { 1, 3, 8, 15, 35, 100 };

    /// <summary>
    /// Share of the 400 total paid per rank, where rank is 4 minus the number of matches.
    /// </summary>
    float[] reward_rank_value = new float[] { 1, 0.5f, 0.25f, 0.1f, 0 };

    /// <summary>
    /// Passed, per reward_result, to the generator that builds the winning numbers from the ticket
    /// numbers.
    /// </summary>
    int[] RewardNumCount = new int[] { 4, 3, 2, 1, 0 };

    int money;

    int reward_result;

	// Use this for initialization
	void Awake () {
        mTexts = UI.GetText(transform);
        mImages = UI.GetImage(transform);

        rewardSpine = mImages["Open"].transform.Find("RewardSpine").GetComponent<SkeletonGraphic>();
    }

    public void Init(GameObject button)
    {
        // Holding the saved arrays here keeps them available for the draw after player_data's
        // references are cleared below.
        nums = player_data.Player_data_instance.lotteryNum;
        rewardNums = player_data.Player_data_instance.lotteryRewardNum;
        if (nums == null)//第一次购买
        {
            mImages["UpBg"].gameObject.SetActive(true);
            EventTriggerListener.Get(mImages["Buy"].gameObject).onClick += OnBuy;
            mImages["Close"].gameObject.SetActive(true);
            print(ReadXml.GetString("Yuan"));
            mTexts["TotalNum"].text = GetTotalMoney() + ReadXml.GetString("Yuan");
            EventTriggerListener.Get(mImages["Close"].gameObject).onClick += OnClickClose;

        }
        else//非首次购买
        {
            if (player_data.Player_data_instance.lotteryBought)//已经购买
            {
                mImages["UpBg"].gameObject.SetActive(true);
                mImages["Buy"].gameObject.SetActive(false);
                mTexts["TotalNum"].text = GetTotalMoney() + ReadXml.GetString("Yuan");
                mImages["Close"].gameObject.SetActive(true);
                mImages["Brought"].gameObject.SetActive(true);
                EventTriggerListener.Get(mImages["Close"].gameObject).onClick += OnClickClose;
            }
            else//点击开奖
            {
                openButton = button;
                mImages["Open"].gameObject.SetActive(true);
                // Clearing the saved numbers and using up one draw before OpenAward means the next
                // Init starts at the purchase view.
                player_data.Player_data_instance.lotteryNum = null;
                player_data.Player_data_instance.lotteryRewardNum = null;
                player_data.Player_data_instance.lotteryCount--;
                OpenAward();
            }

            // Snaps the paper to its shown position with a zero-length tween.
            mImages["Paper"].transform.DOLocalMoveY(0, 0);

            for (int i = 0; i < 4; i++)
            {
                mTexts["Num" + (i + 1)].text = nums[i].ToString();
            }
        }
    }

    private int GetTotalMoney()
    {
        return 400;
    }

    private void OnBuy(GameObject go)
    {
        // The ticket price of 40 is checked and deducted here; with too little money nothing
        // changes.
        if (player_data.Player_data_instance.Money < 40)
        {
            TipsManager.instance.AddTips("彩票要40块呢！", 1);
            return;
        }
        player_data.Player_data_instance.Money -= 40;
        MessageCenter.sendMessage("refresh_ui_data");
        mImages["Buy"].gameObject.SetActive(false);
        CreateNums();
        CreateRewardNums();
        mImages["Paper"].transform.DOLocalMoveY(0, 2).OnComplete(() => { mImages["Brought"].gameObject.SetActive(true);});
        player_data.Player_data_instance.lotteryBought = true;
    }

    private void CreateNums()
    {
        nums = NumbercialDesigner.GetRandomSequence(1, 30, 4);
        for (int i = 0; i < 4; i++)
        {
            mTexts["Num"+(i+1)].text = nums[i].ToString();
        }
        player_data.Player_data_instance.lotteryNum = nums;
    }

    private void OnClickClose(GameObject go)
    {
        Destroy(this.gameObject);
    }

    private void OpenAward()
    {
        // Rank starts at 4 and drops once per ticket number found among the winning numbers. Three
        // matches give rank 1, paying ceil(400 × 0.5) = 200; four give rank 0, the full 400 and
        // the Lucky achievement.
        int rank = 4;

        // Without winning numbers the draw stops here, before any payout, animation or ShowResult.
        if(rewardNums == null)
        {
            return;
        }

        List<int> rewardList = rewardNums.ToList();

        for (int i = 0; i < nums.Length; i++)
        {
            if (rewardList.Contains(nums[i]))
            {
                rank--;
            }
        }

        money = Mathf.CeilToInt(GetTotalMoney() * reward_rank_value[rank]);

        player_data.Player_data_instance.Money += money;
        MessageCenter.sendMessage("refresh_ui_data");

        for (int i = 0; i < 4; i++)
        {
            mTexts["Paper" + (i + 1)].text = rewardNums[i].ToString();
        }

        Sequence aniSeq = DOTween.Sequence();

        for (int i = 0; i < 4; i++)
        {
            aniSeq.Append(mTexts["Paper" + (i + 1)].transform.DOLocalMoveY(-10, 0.3f));
            aniSeq.Append(mTexts["Paper" + (i + 1)].transform.DOLocalMoveY(0, 0.05f));
        }
        aniSeq.Play();

        aniSeq.OnComplete(()=> {
            if (money > 0)
            {
                rewardSpine.gameObject.SetActive(true);
                lzhspine.change_anim_ui(rewardSpine, rewardSpine.SkeletonDataAsset, "zhongjiang" + (rank + 1), false, null);
                if (rank == 0)
                {
                    global_data.InstanceGlobalData.SetAchievement("Lucky");
                }
            }

            // The chat id is 80000 plus rank, and the panel closes only when that chat ends.
            chat_manager.InstanceChatManager.start_chat(80000 + rank, 0, 0, delegate ()
            {
                ShowResult();
            });
        });

    }

    private void ShowResult()
    {
        // Destroy is deferred to the end of the frame, so the rest of this method still runs.
        Destroy(this.gameObject);
        if(player_data.Player_data_instance.lotteryCount <= 0)
        {
            openButton.SetActive(false);
        }
        else
        {
            openButton.GetComponent<Image>().sprite = Resources.Load("UI/lottery/lottery", typeof(Sprite)) as Sprite;
        }

        
        if(money != 0)
        {
            UIManager.instance.ShowRewardPanel(ReadXml.GetString("Lottery_GetReward"),money,"money", null);
        }

        
    }

    private void CreateRewardNums()
    {
        // Random.Range with ints returns 1 to 99. A roll of 10 falls in [8, 15), giving
        // reward_result 2.
        int roll = UnityEngine.Random.Range(1, 100);
        for (int i = 0,count = reward_bands.Length-1; i < count; i++)
        {
            if(roll >= reward_bands[i] && roll < reward_bands[i + 1])
            {
                reward_result = i;
            }
        }
        player_data.Player_data_instance.lotteryRewardNum = NumbercialDesigner.GetRandomSequenceFromNumbers(1,30,4,RewardNumCount[reward_result],nums.ToList());
    }
}
