/*
 * Network helpers: getServerTime fetches the server time with a five-second limit and passes the
 * unescaped body to a callback, NetWorkChecker polls reachability every second and tells
 * InGame_Event to show or hide its failure popup, and GetJsonField reads one field from the first
 * element of a JSON "Item" array. The type also declares the server message codes and the callback
 * delegate shapes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WWWNetwork : MonoSingleton<WWWNetwork>
{

    public enum MSGCODE
    {
        successed = 10000,
        exception_api = 20000,
        disconnect_db = 30001,
        overlap_nickname = 10001,
        non_user = 10002,
        overlap_udid = 10003,
        non_user_no = 10004,
        non_rank_plan = 10005,
        non_rank_data = 10006
    }
    public int MsgCode;
    public string Msg;

    public static bool networkFlag = true;
    private string ServerURL = "http://billing.example/";
    private string CouponServerURL = "http://coupon.example/";

    public IEnumerator getServerTime(ServerTimeCallBack callback)
    {
        WWW www = new WWW("http://api.example:8080/GetServerTimer");

        // Time.time follows Time.timeScale, so the limit counts scaled game time; once past it a
        // NetworkFail popup opens and the callback is never called.
        float sendTemer = Time.time;
        do
        {
            if (Time.time > sendTemer + 5f)
            {
                Debug.Log(@"[SERVER] Failed Send OverTimer : GetServerTimer");
                MonoSingleton<MainPopup>.Instance.OpenPopUP("NetworkFail", null, null, null, false);
                yield break;
            }
            yield return null;
        } while (!www.isDone);
        // Only an unknown-host error opens the popup; any other error ends the coroutine with no
        // popup and no callback.
        if (www.error != null)
        {
            //Check Network Status
            if (www.error.IndexOf("java.net.UnknownHostException") >= 0)
            {
                //Network Fail Error..
                MonoSingleton<MainPopup>.Instance.OpenPopUP("NetworkFail", null, null, null, false);
            }
            yield break;
        }

        // Regex.Unescape turns escape sequences in the body, such as \n, into their characters
        // before the callback sees it.
        string packet = System.Text.RegularExpressions.Regex.Unescape(www.text);
        callback(packet);
    }

    public IEnumerator NetWorkChecker()
    {
        // Never ends on its own, so the caller has to stop it; WaitForSecondsRealtime keeps the
        // one-second poll going even when the time scale is 0.
        while (true)
        {
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    if (InGame_Event.isInGameEvent)
                        MonoSingleton<InGame_Event>.Instance.NetWorkFailPopup(false);
                    break;

                case NetworkReachability.NotReachable:
                    if (InGame_Event.isInGameEvent)
                        MonoSingleton<InGame_Event>.Instance.NetWorkFailPopup(true);
                    break;
            }
            yield return new WaitForSecondsRealtime(1f);
        }
    }


    //JSON 결과를 Parsing 해서 리턴하는 함수.
    public string GetJsonField(JSONObject json, string field)
    {
        string resultValue = string.Empty;

        // A missing object or Item array yields an empty string, but a present Item whose field is
        // absent or empty yields "0", so callers can't tell a missing field from a real 0.
        if (json == null || json["Item"] == null)
        {
            Debug.LogError(@"Faild Format Json:" + field);
            return string.Empty;
        }
        // Only the first element of Item is read.
        JSONObject Item = json["Item"][0];

        if (Item != null)
        {
            JSONObject getField = Item.GetField(field);
            if (getField != null)
            {
                resultValue = getField.str;
            }
        }

        if (string.IsNullOrEmpty(resultValue))
        {
            resultValue = @"0";
        }

        return resultValue;
    }

    public delegate void PacketCallBack(string packet);
    public delegate void ServerTimeCallBack(string packet);
    public delegate void CheckNicknameCallBack(string packet, string nickname);
    public delegate void CALLBACK(string packet, string stageType, int stageNo, int totalCount);
}
