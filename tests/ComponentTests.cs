/*
 * Tests single game components without launching a round: sounds and the button lock, particle and
 * animation effects, record rows and main-screen helpers. Each test changes state and then checks
 * it after stepping game time with Wait. Make builds a component on an inactive object and
 * switches the object on only after setUp has filled its fields. Label gives a Text whose object
 * also carries a ContentSizeFitter.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>A component on an object that wakes only after its fields are set, as in a scene.</summary>
    static T Make<T>(System.Action<T> setUp) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setUp(component);
        go.SetActive(true);
        return component;
    }

    static Text Label() { return new GameObject("text", typeof(Text), typeof(ContentSizeFitter)).GetComponent<Text>(); }

    [Fact]
    public void SoundsPlayOnTheirOwnSourcesAndClickedButtonsLockForASecond()
    {
        SceneBuilder.Build();
        AudioCtrl audio = AudioCtrl.GetInstance();
        // The child count is taken before playing, so the new sources are found by index: the
        // reward source at first and the combo source at first + 1.
        int first = audio.transform.childCount;
        audio.PlayRewardAudio();
        audio.PlayComboAudio(1);
        AudioSource reward = audio.transform.GetChild(first).GetComponent<AudioSource>();
        Assert.Same(audio.reward, reward.clip);
        Assert.True(reward.isPlaying);
        Assert.Same(audio.combos[1], audio.transform.GetChild(first + 1).GetComponent<AudioSource>().clip);
        // 1.6 s is past the 1 s default length of the stub AudioClip, and by then the added
        // sources are gone.
        Wait(1.6f);
        Assert.Equal(first, audio.transform.childCount);

        Button button = new GameObject("button", typeof(Button), typeof(ButtonClickInterval)).GetComponent<Button>();
        button.onClick.Invoke();
        Assert.True(audio.onClickAS.isPlaying);
        // The lock lasts about one second of game time: it is still off after 0.8 s and back on
        // after a further 0.4 s.
        Assert.False(button.interactable);
        Wait(0.8f);
        Assert.False(button.interactable);
        Wait(0.4f);
        Assert.True(button.interactable);
    }

    [Fact]
    public void EffectsRunTheirCourse()
    {
        ParticleSystem particle = new GameObject("particle", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // A duration of 0.5 s lets the particle end well within the six seconds waited below, so
        // its object is gone when Find looks for it.
        particle.duration = 0.5f;
        particle.gameObject.AddComponent<AutoDestroyParticle>();

        HorseRaceLamp lamp = Make<HorseRaceLamp>(l =>
        {
            l.HaloImgTransform = new GameObject("halo").transform;
            l.rewardTransArr = Enumerable.Range(0, 6).Select(i => new GameObject("slot").transform).ToArray();
            // Slot i sits at x = i * 100, so a draw with pos 3 must leave the halo at x 300.
            for (int i = 0; i < 6; i++) l.rewardTransArr[i].position = new Vector3(i * 100, 0);
        });
        JSONObject draw = new JSONObject();
        draw.AddField("pos", 3);
        lamp.OnClickDrawFun(draw, "player");
        Wait(6);
        Assert.False(lamp.isOnClickPlaying);
        Assert.Equal(300, lamp.HaloImgTransform.position.x);
        Assert.Null(GameObject.Find("particle"));

        TurntableButton wheelButton = Make<TurntableButton>(b =>
        {
            b.turntable = new GameObject("turntable");
            new GameObject("turntableIn").transform.SetParent(b.turntable.transform);
            b.radDot = new GameObject("radDot");
        });
        wheelButton.PlayTurntableBtnAllAnimation();
        wheelButton.PlayRadDotAnimation();
        Wait(0.5f);
        // After 0.5 s the inner wheel's z angle must lie between 265 and 275.
        Assert.InRange(wheelButton.turntable.transform.Find("turntableIn").localRotation.eulerAngles.z, 265, 275);
        wheelButton.StopRadDotAnimation();
        // After the stop and 2.5 s of game time, the dot must be hidden with its scale reset to
        // one.
        Wait(2.5f);
        Assert.False(wheelButton.radDot.activeSelf);
        Assert.Equal(Vector3.one, wheelButton.radDot.transform.localScale);

        Sprite red = new Sprite();
        TurntableLight light = Make<TurntableLight>(l => { l.gameObject.AddComponent<Image>(); l.lightRS = red; });
        light.ShowColor((int)TurntableLight.enumLightColor.r);
        // A second call with 7 must leave in place the sprite set by the red color.
        light.ShowColor(7);
        Assert.Same(red, light.GetComponent<Image>().sprite);
    }

    [Fact]
    public void RecordRowsShowTheirData()
    {
        TurntableRecordItem spin = Make<TurntableRecordItem>(r => { r.textTime = Label(); r.textReward = Label(); r.textNum = Label(); });
        spin.Init(1699963200, "红包", 5);
        Assert.Equal("2023.11.14", spin.textTime.text);
        Assert.Equal("5", spin.textNum.text);
        // The count shows for 红包 but is left blank for 水滴, even though both have count 5.
        spin.Init(1699963200, "水滴", 5);
        Assert.Equal("", spin.textNum.text);

        Color normal = new Color(0, 0, 0), warn = new Color(1, 0, 0);
        CashRecordItem cash = Make<CashRecordItem>(r =>
        {
            r.textRecordTime = Label();
            r.textRecordNum = Label();
            r.textRecordStatus = Label();
            r.colorNormalText = normal;
            r.colorRedText = warn;
        });
        JSONObject record = new JSONObject("{\"time\":1699963200,\"amount\":1.5,\"desc\":\"红包已到账\",\"status\":1}");
        cash.Init(record);
        // Only the month/day prefix of the time text is checked.
        Assert.StartsWith("11/14 ", cash.textRecordTime.text);
        // An amount of 1.5 is shown with two decimals plus the unit, as 1.50元.
        Assert.Equal("1.50元", cash.textRecordNum.text);
        Assert.Equal("红包已到账", cash.textRecordStatus.text);
        Assert.Equal(normal, cash.textRecordNum.color);
        // Status 1 keeps the normal color; changing the status to 4 and calling Init again turns
        // the amount text red.
        record.AddField("status", 4);
        cash.Init(record);
        Assert.Equal(warn, cash.textRecordNum.color);
    }

    [Fact]
    public void MainScreenHelpersAnimateAndCountDown()
    {
        SceneBuilder.Build();
        // Hiding shrinks the hand to zero scale within 0.4 s, and showing brings it back to one
        // within 0.3 s.
        Game.FingerShowOrHide(false);
        Wait(0.4f);
        Assert.Equal(Vector3.zero, Game.hand.transform.localScale);
        Game.FingerShowOrHide(true);
        Wait(0.3f);
        Assert.Equal(Vector3.one, Game.hand.transform.localScale);

        // A 3 s countdown run for 3.5 s must stop at zero and cancel its repeating DownTime
        // invoke.
        Game.SetDownTime(3);
        Game.StartDownTime();
        Wait(3.5f);
        Assert.Equal(0, Game.downTime);
        Assert.False(Game.IsInvoking("DownTime"));

        Text text = Label();
        // Jumping from 5 by 3 shows values from 5 to 7 midway, ends at 8 and leaves the text back
        // at y 0.
        Game.NumTextJumpAnimation(text, 5, 3);
        Wait(0.5f);
        Assert.InRange(int.Parse(text.text), 5, 7);
        Wait(0.7f);
        Assert.Equal("8", text.text);
        Assert.Equal(0, text.transform.localPosition.y);
    }
}
