/*
 * Checks the game's shared helpers against the live scene: window showing, reuse, ordering and the
 * back stack, the native SDK bridge's callbacks and event logging, the Android call wrappers
 * off-device, the UI hit test under a screen point, the segment crossing check and keyed event
 * listeners. Each class joins the "game" collection, so xUnit runs them one at a time over the
 * same singletons and scene, which is why a test that changes shared state, such as the event
 * system, puts it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class WindowTests
{
    [Fact]
    public void theSkinPanelShowsAndItsBackHidesIt()
    {
        SkinUI skin = null;
        // GameScene.capture runs the action and returns what it logged. Here only the run matters,
        // and the callback hands out the created window so it can be checked afterwards.
        GameScene.capture(() => WindowManage.Manage.createWindow<SkinUI>(WindowID.SkinUI, (window) =>
        {
            skin = window;
            window.show();
        }));
        Assert.True(skin.gameObject.activeInHierarchy);
        Assert.Equal("Window", skin.transform.parent.name);
        // Invoking onClick runs the back button's listeners synchronously, so the window is
        // already hidden when activeSelf is checked.
        GameScene.capture(() => skin.transform.Find("BackBtn").GetComponent<Button>().onClick.Invoke());
        Assert.False(skin.gameObject.activeSelf);
    }

    [Fact]
    public void aWindowIsMadeOnceReusedAndDrawnLastAndResetHidesItAndDropsTheBackStack()
    {
        SetingUI first = null;
        SetingUI again = null;
        GameScene.capture(() =>
        {
            WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (window) =>
            {
                first = window;
                window.show();
            });
            // Making SkinUI between the two SetingUI requests leaves SetingUI no longer the last
            // child, so the check below proves that reuse also moves it back to the end, where it
            // is drawn over the others.
            WindowManage.Manage.createWindow<SkinUI>(WindowID.SkinUI, (window) => { });
            WindowManage.Manage.createWindow<SetingUI>(WindowID.SetingUI, (window) => again = window);
        });
        Assert.Same(first, again);
        Transform parent = first.transform.parent;
        Assert.Same(first.transform, parent.GetChild(parent.childCount - 1));

        string steps = string.Empty;
        WindowManage.Manage.addPreviousLayer(() => steps += "a");
        WindowManage.Manage.addPreviousLayer(() => steps += "b");
        // The back stack is last in, first out: only "b", the latest layer, runs. resetWindow then
        // drops "a", so the next return runs nothing.
        WindowManage.Manage.onReturnToThePreviousLayer();
        Assert.Equal("b", steps);
        WindowManage.Manage.resetWindow();
        WindowManage.Manage.onReturnToThePreviousLayer();
        Assert.Equal("b", steps);
        Assert.False(first.gameObject.activeSelf);
        Assert.False(WindowManage.Manage.isShowPlaint);
    }
}

[Collection("game")]
public class NativeTests
{
    [Fact]
    public void sdkCallsAnswerTheirCallbacksAndALaterListenerReplacesTheFirst()
    {
        NativeConnect connect = NativeConnect.Connect;
        List<string> answers = new List<string>();
        // Off-device, each SDK call is expected to answer at once with an empty argument.
        // callLogin's second callback answers the account change.
        connect.callLogin("", (arg) => answers.Add("login:" + arg), (arg) => answers.Add("change:" + arg));
        connect.callChangeAccount("");
        connect.callExit("", (arg) => answers.Add("exit:" + arg));
        connect.showBlock((arg) => answers.Add("block:" + arg));
        connect.showVideo((arg) => answers.Add("video:" + arg));
        // showVideo answers "False". A second listener for "Video" replaces the first, so
        // "Video|True", split at "|" into name and argument, reaches only "again", and the unknown
        // "Nobody" adds nothing.
        connect.addListener("Video", (arg) => answers.Add("again:" + arg));
        connect.InvokeEvent("Video|True");
        connect.InvokeEvent("Nobody|1");
        Assert.Equal(new string[] { "login:", "change:", "exit:", "block:", "video:False", "again:True" }, answers);
    }

    [Fact]
    public void anEventNeedsCategoryAndActionButNotALabel()
    {
        // An empty action makes postEvent log the missing-parameter line and post nothing, while
        // an empty label still posts, logged as category-action.
        string log = GameScene.capture(() =>
        {
            NativeConnect.Connect.postEvent("level", "", "17");
            NativeConnect.Connect.postEvent("level", "win", "");
        });
        Assert.Equal("PostEvent parameter have null\nNew GA Event:level-win\n", log);
    }

    [Fact]
    public void androidCallsGiveDefaultsOffAndroid()
    {
        // Off Android the void call must not throw, and the typed calls return defaults: 0 for
        // int, null for string.
        UnityCallAndroid.CallStaticFunction("com.example.Sdk", "ping", 1);
        Assert.Equal(0, UnityCallAndroid.CallStaticFunction<int>("com.example.Sdk", "count"));
        Assert.Null(UnityCallAndroid.GetStaticVariable<string>("com.example.Sdk", "name"));
    }
}

[Collection("game")]
public class InputHelperTests
{
    [Fact]
    public void clickUiFindsTheUiUnderAPointOnlyWithAnEventSystem()
    {
        Vector2 menuButton = new Vector2(90, 1610);
        Vector2 playArea = new Vector2(540, 1000);
        Assert.True(ClickUI.IsPointerOverUIObject(menuButton));
        Assert.Equal("menuOn", ClickUI.getClickUi(menuButton).name);
        Assert.False(ClickUI.IsPointerOverUIObject(playArea));
        Assert.Null(ClickUI.getClickUi(playArea));

        EventSystem system = EventSystem.current;
        // With the only event system disabled, EventSystem.current is null, so both helpers report
        // nothing.
        system.enabled = false;
        Assert.False(ClickUI.IsPointerOverUIObject(menuButton));
        Assert.Null(ClickUI.getClickUi(menuButton));
        system.enabled = true;
    }

    [Fact]
    public void intersectLogsWhetherTheSegmentsCross()
    {
        IntersectManage intersect = IntersectManage.Manage;
        intersect.linePointA = new Vector2(0, 0);
        intersect.linePointB = new Vector2(4, 2);
        intersect.linePointC = new Vector2(0, 2);
        // A (0,0) to B (4,2) lies on y = x/2 and C (0,2) to (4,0) lies on y = 2 - x/2; they meet
        // at (2,1), inside both segments.
        Assert.Equal("相交\n", GameScene.capture(() => intersect.getIntersection(new Vector3(4, 0, 0))));
        // The same lines meet at x = 2, past this segment's end at x = 1, so there is no crossing.
        Assert.Equal("不相交\n", GameScene.capture(() => intersect.getIntersection(new Vector3(1, 1.5f, 0))));
        intersect.linePointC = new Vector2(0, 1);
        // C (0,1) to (4,3) runs along y = 1 + x/2, parallel to A-B.
        Assert.Equal("不相交\n", GameScene.capture(() => intersect.getIntersection(new Vector3(4, 3, 0))));
    }

    [Fact]
    public void listenersRunInTheOrderAddedUntilTheirKeyIsCleared()
    {
        EventManage events = new GameObject("events").AddComponent<EventManage>();
        List<string> calls = new List<string>();
        events.AddEventListener(EventKey.upDateLine, (obj) => calls.Add("first " + obj));
        events.AddEventListener(EventKey.upDateLine, (obj) => calls.Add("second " + obj));
        events.InvokeEvent(EventKey.upDateLine, 3);
        // A key with no listeners is ignored, and after clearEventListener the 4 reaches no one.
        events.InvokeEvent(EventKey.FinishCut, null);
        events.clearEventListener(EventKey.upDateLine);
        events.InvokeEvent(EventKey.upDateLine, 4);
        Assert.Equal(new string[] { "first 3", "second 3" }, calls);
    }
}
