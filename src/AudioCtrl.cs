/*
 * Plays the game's sounds from one component that stores itself as the shared instance in Awake
 * and is kept across scene loads. Clicks replay the dedicated onClickAS source, so a new click
 * restarts one still playing. Every other effect clones effectsAS under this transform, assigns
 * its clip and plays it, so several effects can overlap. The clone is destroyed after the clip's
 * length for reward and win, and after a fixed 1 second for clear, combo and select, so those stop
 * at 1 second if their clip is longer.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 音效播放器
/// </summary>
public class AudioCtrl : MonoBehaviour
{
    private static AudioCtrl instance;
    /// <summary>
    /// Returns null until an AudioCtrl's Awake has run.
    /// </summary>
    public static AudioCtrl GetInstance() { return instance; }
    public AudioClip[] combos;
    public AudioClip reward;
    public AudioClip win;
    public AudioClip clear;
    public AudioClip select;
    public AudioSource bgmAS;
    public AudioSource effectsAS;
    public AudioSource onClickAS;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void PlayClickAudio()
    {
        onClickAS.Play();
    }

    /// <summary>
    /// 奖励
    /// </summary>
    public void PlayRewardAudio()
    {
        if (reward == null) return;
        AudioSource go = Instantiate<AudioSource>(effectsAS, transform);
        go.clip = reward;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }

    /// <summary>
    /// 胜利
    /// </summary>
    public void PlayWinAudio()
    {
        if (win == null) return;
        AudioSource go = Instantiate<AudioSource>(effectsAS, transform);
        go.clip = win;
        go.Play();
        Destroy(go.gameObject, go.clip.length);
    }
    /// <summary>
    /// 消除
    /// </summary>
    public void PlayClearAudio()
    {
        if (clear == null) return;
        AudioSource go = Instantiate<AudioSource>(effectsAS, transform);
        go.clip = clear;
        go.Play();
        Destroy(go.gameObject, 1);
    }
    /// <summary>
    /// 连击
    /// </summary>
    /// <param name="index"></param>
    public void PlayComboAudio(int index)
    {
        if (combos.Length == 0) return;
        AudioSource go = Instantiate<AudioSource>(effectsAS, transform);
        go.clip = combos[index];
        go.Play();
        Destroy(go.gameObject, 1);
    }
    /// <summary>
    /// 选中
    /// </summary>
    public void PlaySelectAudio()
    {
        if (select == null) return;
        AudioSource go = Instantiate<AudioSource>(effectsAS, transform);
        go.clip = select;
        go.Play();
        Destroy(go.gameObject, 1);
    }
}
