/*
 * Runs a ring-light draw animation: Update steps a halo across rewardTransArr at an interval held
 * in rewardTime, and a coroutine first shortens and then lengthens that interval. OnClickDrawFun
 * reads the winning slot from the JSON "pos" field and starts a run. Once the coroutine sets
 * drawWinning, the halo stops the next time it lands on that slot. Before any draw, drawEnd is
 * false, so the halo keeps cycling at Start's 0.2 s interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorseRaceLamp : MonoBehaviour
{
    /// <summary>
    /// Seconds between halo steps. Start and StartDrawAni both overwrite it.
    /// </summary>
    float rewardTime = 0.8f;

    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has woken.
    /// </summary>
    private static HorseRaceLamp instance;

    public Transform HaloImgTransform;

    public Transform[] rewardTransArr;

    private bool isInitState = false;

    private bool drawEnd = false;

    private bool drawWinning = false;

    float rewardTiming = 0.0f;

    int haloIndex = 0;

    int rewardIndex = 0;

    /// <summary>
    /// Set from the start of a draw until the halo stops on the winning slot. While it is set,
    /// further clicks only re-show the halo and do not restart the draw.
    /// </summary>
    public bool isOnClickPlaying = false;

    JSONObject json;

    string nickName;

    public static HorseRaceLamp GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        rewardTime = 0.2f;
        rewardTiming = 0;
        drawEnd = false;
        drawWinning = false;
        isOnClickPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
        // After a draw stops, the halo stays on the winning slot until OnClickDrawFun clears
        // drawEnd.
        if (drawEnd)
        {
            return;
        }
        rewardTiming += Time.deltaTime;
        if (rewardTiming >= rewardTime)
        {
            rewardTiming = 0;
            haloIndex++;
            // Wraps to the first slot, so the halo loops around the ring.
            if (haloIndex >= rewardTransArr.Length)
            {
                haloIndex = 0;
            }
            SetHaloPos(haloIndex);
        }
    }

    void SetHaloPos(int index)
    {
        HaloImgTransform.position = rewardTransArr[index].position;
        // A win only counts after the slowdown has finished; before that, the halo passes over the
        // target slot without stopping.
        if (drawWinning && index == rewardIndex)
        {
            isOnClickPlaying = false;
            drawEnd = true;
            Debug.Log("恭喜您中奖，中奖物品索引是：" + index + "号");
        }
    }

    public void OnClickDrawFun(JSONObject json, string nickname)
    {
        nickName = nickname;
        this.json = json;
        ShowHaloImg();
        if (!isOnClickPlaying)
        {
            rewardIndex = json["pos"].ToInt();
            Debug.Log("开始抽奖，本次抽奖随机到的ID是：" + rewardIndex);
            isOnClickPlaying = true;
            drawEnd = false;
            drawWinning = false;
            StartCoroutine(StartDrawAni());
        }
    }

    IEnumerator StartDrawAni()
    {
        // Trace: starting from 0.8 s, seven -0.1 s steps bring the interval to about 0.1 s, which
        // is held for 2 s. Two +0.1 s steps then leave it at about 0.3 s before the stop is armed.
        rewardTime = 0.8f;    //调整初始速度为顺时针速度
        for (int i = 0; i < 7; i++)    //模拟顺时针加速，共7次
        {
            yield return new WaitForSeconds(0.1f);    //间隔指的就是间隔这段时间之后再执行(速度为0.1)

            rewardTime = rewardTime - 0.1f;
        }
        yield return new WaitForSeconds(2f);      //加速循环完成，等待2秒
        for (int i = 0; i < 2; i++)    //模拟顺时针减速(调整2个循环)
        {
            yield return new WaitForSeconds(0.1f);    //间隔指的就是间隔这段时间之后再执行

            rewardTime = rewardTime + 0.1f;
        }

        drawWinning = true;    //之后光圈停在中奖位置
    }

    public void ShowHaloImg()
    {
        HaloImgTransform.gameObject.SetActive(true);
    }

    public void HideHaloImg()
    {
        HaloImgTransform.gameObject.SetActive(false);
    }
}
