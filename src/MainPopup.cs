/*
 * A stack of modal popups, each a scene object assigned to a field. OpenPopUP maps a name to one
 * of those objects, fills in its text and buttons, replays its fade and scale tweens, and shows
 * it. Each open pushes a record onto both stacks, and each close pops one from both. OnClick turns
 * button names into closes. A "yes" or "cancel" hides the newest popup and passes true or false to
 * the callback stored when it opened, while "close" hides it with no callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainPopup : EventManagerSingleTone<MainPopup> {

    /// <summary>
    /// The popup most recently resolved by OpenPopUP, even after a later close. OnClick reads its
    /// name, so a click handled while it is null throws.
    /// </summary>
    public GameObject checkGameobject;
    public GameObject GoMain;
    public GameObject Message;
    public GameObject BasementExploreFinish;
    public GameObject VersionUpdate;
    public GameObject ReStart;
    public GameObject NetworkFail;
    public GameObject GameCenterLogin;
    public GameObject Review;

    /// <summary>
    /// Grows and shrinks with the private record stack, one push and one pop each, so both always
    /// have the same depth.
    /// </summary>
    public Stack<GameObject> popupStack = new Stack<GameObject>();

    /// <summary>
    /// Receives true for a "yes" click and false for "cancel", plus the caller object given to
    /// OpenPopUP. For BasementExploreFinish that caller is the same Hashtable that filled the
    /// popup.
    /// </summary>
    public delegate void CALLBACK(bool bOK, object caller);

    /// <summary>
    /// Each record holds "gameObject", "callback" and "caller". Popups close last-opened first, so
    /// a popup opened on top of another is answered before the one below it.
    /// </summary>
    private Stack< Hashtable > stack = new Stack< Hashtable >();
    

	// Use this for initialization
	// MainPopup 스크립트가 사용된 게임 오브젝트가 활성화된 후 첫 번째 프레임의 Update 함수가 호출되기 직전에 Start 함수가 호출된다.
	void Start() 
    { 
	}

    /// <summary>
    /// The checks are separate ifs, but the names differ, so at most one branch runs per click.
    /// </summary>
    public override void OnClick(GameObject gui)
    {
        if(gui.name.Equals("yes"))
        {
            // During the tutorial, "yes" and "cancel" on the explore result popup do nothing, so
            // it stays open until the tutorial moves on.
            if ("BasementExploreFinish".Equals(checkGameobject.name))
            {
                if (StartMain.Instance.isTutorial)
                {
                    return;
                }
            }
            ClosePopUP(true);
        }

        if(gui.name.Equals("cancel"))
        {
            if ("BasementExploreFinish".Equals(checkGameobject.name))
            {
                if (StartMain.Instance.isTutorial)
                {
                    return;
                }
            }
            ClosePopUP(false);
        }

        if (gui.name.Equals("close"))
        {
            // Closes without running the stored callback, so the opener never learns this popup
            // went away.
            ClosePopUP();
        }

        if(gui.name.Equals("Tutorial_toast"))
        {
            StartMain.Instance.SetHideTutorialToast();
        }
    }


    /// <summary>
    /// Hides the newest popup and drops its record, callback and all.
    /// </summary>
    public void ClosePopUP()
    {
        if (stack.Count > 0)
        {
            Hashtable t = stack.Pop();
            GameObject go = t["gameObject"] as GameObject;
            go.SetActive(false);
        }

        if (popupStack.Count > 0)
        {
            popupStack.Pop();
        }
        else
        {
            // Cleared only when nothing was left to pop. Closing the last open popup leaves this
            // field pointing at that now hidden object.
            checkGameobject = null;
        }


    }
    /// <summary>
    /// With an empty record stack nothing is hidden or called back. The popup is hidden before its
    /// callback runs, so a callback that opens a new popup puts it on top of a clean stack.
    /// </summary>
    public void ClosePopUP(bool bOK)
    {
        if (stack.Count > 0)
        {
            Hashtable t = stack.Pop();
            GameObject go = t["gameObject"] as GameObject;
            go.SetActive(false);

            CALLBACK callback = t["callback"] as CALLBACK;
            if (callback != null)
            {
                object caller = t["caller"];
                callback(bOK, caller);
            }
        }
        
        if(popupStack.Count > 0)
        {
            popupStack.Pop();
        }
        else
        {
            checkGameobject = null;
        }
    }

    public void OpenPopUP(string objName, string text = null, CALLBACK callback = null, object caller = null, bool twoBtn = false)
    {
        // An unknown name sets the field to null and opens nothing. No record is pushed, and
        // whatever popup it pointed to before is forgotten.
        checkGameobject = checkGameObject(objName);
        if(checkGameobject == null)
        {
            return;
        }
        if ("GoMain".Equals(checkGameobject.name))
        {
            if (text != null)
            {
                checkGameobject.transform.FindChild("boxGroup").transform.FindChild("comment_Label").GetComponent<UILabel>().text = text;
            }
            // GoMain and Message share one layout: an optional comment text and either the "one"
            // or the "two" button group.
            if(twoBtn)
            {
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("one").gameObject.SetActive(false);
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(true);
            }
            else
            {
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("one").gameObject.SetActive(true);
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(false);
            }
        }else if ("Message".Equals(checkGameobject.name))
        {
            if (text != null)
            {
                checkGameobject.transform.FindChild("boxGroup").transform.FindChild("comment_Label").GetComponent<UILabel>().text = text;
            }
            if(twoBtn)
            {
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("one").gameObject.SetActive(false);
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(true);
            }
            else
            {
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("one").gameObject.SetActive(true);
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(false);
            }
        }
        else if ("BasementExploreFinish".Equals(checkGameobject.name))
        {
            // The caller must be a Hashtable whose values have these exact boxed types. For
            // example, a long stored under "cropCount" makes the (int) unboxing throw. "goldCount"
            // is a string, shown through NumberSymbolic.parseNumberSymbol.
            Hashtable to = caller as Hashtable;

            int type = (int)to["type"];
            int cropCount = (int)to["cropCount"];
            int mineralCount = (int)to["mineralCount"];
            string goldCount = (string)to["goldCount"];
            int cashCount = (int)to["cashCount"];
            int ticketCount = (int)to["ticketCount"];

            checkGameobject.transform.FindChild("boxGroup").FindChild("title_Label").GetComponent<UILabel>().text = text;
            checkGameobject.transform.FindChild("boxGroup").FindChild("info").FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(goldCount.ToString());
            checkGameobject.transform.FindChild("boxGroup").FindChild("info").FindChild("cash").FindChild("Label").GetComponent<UILabel>().text = cashCount.ToString();
            checkGameobject.transform.FindChild("boxGroup").FindChild("info").FindChild("crop").FindChild("Label").GetComponent<UILabel>().text = cropCount.ToString();
            checkGameobject.transform.FindChild("boxGroup").FindChild("info").FindChild("mineral").FindChild("Label").GetComponent<UILabel>().text = mineralCount.ToString();
            checkGameobject.transform.FindChild("boxGroup").FindChild("info").FindChild("ticket").FindChild("Label").GetComponent<UILabel>().text = ticketCount.ToString();


            // Type 1 shows the "two" group only outside the tutorial and only when the player
            // holds at least one ticket. Otherwise it shows the single cancel button. Type 2
            // always shows cancel. Any other type leaves the buttons as the last open left them.
            if (type == 1)
            {
                // Read only for type 1, so type 2 callers need no "tutorial" key.
                bool bTutorial = (bool)to["tutorial"];
                if (bTutorial)
                {
                    checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("cancel").gameObject.SetActive(true);
                    checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(false);
                }
                else
                {
                    UserData data = DataInfo.Instance.getUserData();
                    if (data.ticketCount > 0)
                    {
                        checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("cancel").gameObject.SetActive(false);
                        checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(true);
                    }
                    else
                    {
                        checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("cancel").gameObject.SetActive(true);
                        checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(false);
                    }
                }
            }
            else if (type == 2)
            {
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("cancel").gameObject.SetActive(true);
                checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(false);
            }
        }
        // Both tweens are reset before playing, so a popup opened again replays its fade and scale
        // from the start.
        TweenAlpha ta = checkGameobject.transform.FindChild("bg").GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();

        TweenScale ts = checkGameobject.transform.FindChild("boxGroup").GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();


        Hashtable ht = new Hashtable();
        ht.Add("gameObject", checkGameobject);
        ht.Add("callback", callback);
        ht.Add("caller", caller);
        stack.Push(ht);

        popupStack.Push(checkGameobject);

        // Activated last, after its contents and the stack records are set, so it first appears in
        // its final state.
        checkGameobject.gameObject.SetActive(true);
    }

    /// <summary>
    /// Exact, case-sensitive name match against the assigned fields. An unlisted name or an
    /// unassigned field gives null.
    /// </summary>
    GameObject checkGameObject(string objName)
    {
        if ("GoMain".Equals(objName))
        {
            return GoMain;
        }
        else if ("Message".Equals(objName))
        {
            return Message;
        }
        else if ("BasementExploreFinish".Equals(objName))
        {
            return BasementExploreFinish;
        }
        else if ("VersionUpdate".Equals(objName))
        {
            return VersionUpdate;
        }
        else if ("ReStart".Equals(objName))
        {
            return ReStart;
        }
        else if ("NetworkFail".Equals(objName))
        {
            return NetworkFail;
        }
        else if ("GameCenterLogin".Equals(objName))
        {
            return GameCenterLogin;
        }
        else if ("Review".Equals(objName))
        {
            return Review;
        }
        return null;
    }
}
