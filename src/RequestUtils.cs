using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AnyThinkAds.Api;
using UnityEngine;

/// <summary>
/// Server requests: JSON posted to the address in Data/setting with the player's token. The answer
/// {"code":0,"data":{…}} hands data to success; another code, or a network error (-1), goes to fail.
/// </summary>
public class RequestUtils
{
    /// <summary>
    /// Read from Data/setting on the first request and cached after that; each path is appended
    /// directly, so the address must already end with a slash.
    /// </summary>
    private static string server;

    private static void Post(string path, JSONObject body, Action<JSONObject> success, Action<int, string> fail)
    {
        if (server == null)
        {
            server = new JSONObject(Resources.Load<TextAsset>("Data/setting").text)["server"].str;
        }
        // A null token is sent as an empty string, and the field is added to the caller's body
        // object itself.
        body.AddField("token", GameManager.GetInstance().GetGameData().token ?? "");
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(server + path, Encoding.UTF8.GetBytes(body.ToString()), headers);
        GameManager.GetInstance().StartCoroutine(WaitAnswer(www, success, fail));
    }

    private static IEnumerator WaitAnswer(WWW www, Action<JSONObject> success, Action<int, string> fail)
    {
        yield return www;
        // The reply is parsed even after an error; a reply lacking a code field is also treated as
        // a failure with code -1.
        JSONObject res = new JSONObject(www.text);
        if (!string.IsNullOrEmpty(www.error) || !res.HasField("code"))
        {
            // When WWW reports no error text, a fixed network-error message is passed instead.
            fail?.Invoke(-1, string.IsNullOrEmpty(www.error) ? "网络错误" : www.error);
        }
        else if (res["code"].ToInt() != 0)
        {
            // A nonzero code passes the server's own code and msg to fail; on code 0 only the data
            // field reaches success.
            fail?.Invoke(res["code"].ToInt(), res["msg"].str);
        }
        else
        {
            success?.Invoke(res["data"]);
        }
    }

    /// <summary>
    /// Builds a body holding one integer field, used by the single-value wrappers below.
    /// </summary>
    private static JSONObject Field(string name, int value)
    {
        JSONObject jo = new JSONObject();
        jo.AddField(name, value);
        return jo;
    }

    public static void UserRegister(string path, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, new JSONObject(), success, fail);
    }

    public static void UserWxBind(string path, string code, Action<JSONObject> success, Action<int, string> fail)
    {
        JSONObject jo = new JSONObject();
        jo.AddField("code", code);
        Post(path, jo, success, fail);
    }

    public static void UserLogin(string path, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, new JSONObject(), success, fail);
    }

    public static void GameGetConf(string path, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, new JSONObject(), success, fail);
    }

    public static void GamePatch(string path, JSONObject data, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, data, success, fail);
    }

    public static void PayApply(string path, int id, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, Field("id", id), success, fail);
    }

    public static void AdPacket(string path, int amount, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, Field("amount", amount), success, fail);
    }

    public static void AdFPacket(string path, int amount, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, Field("amount", amount), success, fail);
    }

    public static void UserInit(string path, int ecpm, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, Field("ecpm", ecpm), success, fail);
    }

    /// <summary>
    /// The video's request (pos, ecpm); the answer holds reward and fake_packet.
    /// </summary>
    public static void AdVideo(string path, JSONObject req, Action<JSONObject> success, Action<int, string> fail)
    {
        Post(path, req, success, fail);
    }

    /// <summary>
    /// type: 1 rewarded video, 4 interstitial, 5 full-screen video, 6 native; action: view or click.
    /// </summary>
    public static void JsonAdEvent(string path, int type, string action, ATCallbackInfo info)
    {
        // Both callbacks are null, so the outcome of this event report is never seen by the
        // caller; adsource_price is cast to float before being added.
        JSONObject jo = Field("type", type);
        jo.AddField("action", action);
        jo.AddField("network_firm_id", info.network_firm_id);
        jo.AddField("adsource_price", (float)info.adsource_price);
        jo.AddField("network_placement_id", info.network_placement_id);
        jo.AddField("adunit_id", info.adunit_id);
        Post(path, jo, null, null);
    }
}
