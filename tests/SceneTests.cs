/*
 * Exercises scene components directly by sending OnTriggerEnter2D or OnCollisionEnter2D with
 * SendMessage, stepping play with GameScene.frames and reading transforms, rigidbodies, particles
 * or BattleUIManage statics. Every class joins the "game" collection, so xUnit never runs them in
 * parallel. That matters because they share one scene and static state such as cutNum and
 * haveMoveDic, which the tests restore or clean up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Xunit;

[Collection("game")]
public class LandingTests
{
    /// <summary>
    /// Returns the index of the LandEffect child still playing after a landing at x, or -1 if none
    /// plays; when several play, the highest index wins. Each playing effect is stopped, so the
    /// next call starts with all effects idle.
    /// </summary>
    private static int landAt(float x)
    {
        Transform effects = GameObject.Find("GameScene/LandEffect").transform;
        GameObject landing = new GameObject("landing");
        landing.transform.position = new Vector3(x, -8, 0);
        // The collider goes straight to the trigger handler, so no physics step is needed.
        effects.GetComponent<LandEffectManage>().SendMessage("OnTriggerEnter2D", landing.AddComponent<PolygonCollider2D>());
        Object.Destroy(landing);
        int played = -1;
        for (int i = 0; i < effects.childCount; i++)
        {
            ParticleSystem effect = effects.GetChild(i).GetComponent<ParticleSystem>();
            if (effect.isPlaying)
            {
                played = i;
                effect.Stop();
            }
        }
        return played;
    }

    [Fact]
    public void aLandingPlaysTheEffectOnItsSide()
    {
        // x maps to effect slots as follows: -5 to 0, -3.5 to 1, both 0 and 1 to 2, and 5 to 4.
        Assert.Equal(0, landAt(-5));
        Assert.Equal(1, landAt(-3.5f));
        Assert.Equal(2, landAt(0));
        Assert.Equal(2, landAt(1));
        Assert.Equal(4, landAt(5));
    }
}

[Collection("game")]
public class BuildingTests
{
    /// <summary>
    /// Body and child collider each get their own PhysicsMaterial2D, so setBuilding can give them
    /// different frictions, as the ground case checks.
    /// </summary>
    private static Building piece(string name)
    {
        GameObject go = new GameObject(name);
        Building building = go.AddComponent<Building>();
        go.AddComponent<Rigidbody2D>().sharedMaterial = new PhysicsMaterial2D();
        GameObject collider = new GameObject("collider");
        collider.AddComponent<PolygonCollider2D>().sharedMaterial = new PhysicsMaterial2D();
        collider.transform.SetParent(go.transform, false);
        return building;
    }

    [Fact]
    public void aPushedBuildingTakesItsPushOnACollisionButNotFromABearing()
    {
        Building building = piece("pushed");
        Rigidbody2D body = building.GetComponent<Rigidbody2D>();
        GameObject bearing = new GameObject("bearing");
        bearing.tag = "Bearing";
        Transform other = new GameObject("other").transform;
        building.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        Assert.Equal(0f, body.velocity.x);
        building.givePower(1.5f);
        // A collider tagged Bearing does not receive the stored power, even after givePower;
        // before givePower, no collision moves the body.
        building.SendMessage("OnCollisionEnter2D", new Collision2D(bearing.transform));
        Assert.Equal(0f, body.velocity.x);
        building.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        Assert.Equal(1.5f, body.velocity.x);
        Assert.Equal(0f, body.velocity.y);
    }

    [Fact]
    public void setBuildingPlacesThePieceAndSetsTheFrictionOfItsKind()
    {
        Building cuttable = piece("tower");
        // As asserted, this record yields an x scale of 0.5, a z angle of 30, a body friction of
        // 0.7 and a local position of 1,2,0, and the name comes from the third argument.
        cuttable.setBuilding(new BuildingData("1,1,0.5,30,0.7,1,2,0".Split(',')), 1, "4", false);
        Assert.Equal("4", cuttable.name);
        Assert.Equal(0.5f, cuttable.transform.localScale.x);
        Assert.Equal(30f, cuttable.transform.localEulerAngles.z);
        Assert.True(new Vector3(1, 2, 0) == cuttable.transform.localPosition);
        Assert.Equal(0.7f, cuttable.GetComponent<Rigidbody2D>().sharedMaterial.friction);
        Assert.False(cuttable.isEndBuilding);

        Building ground = piece("ground");
        // Here 0.2 goes to the child collider while the body ends at 0.4.
        ground.setBuilding(new BuildingData("0,1,1,0,0.2,0,-6,0".Split(',')), 0, "1");
        Assert.Equal(0.2f, ground.transform.GetChild(0).GetComponent<PolygonCollider2D>().sharedMaterial.friction);
        Assert.Equal(0.4f, ground.GetComponent<Rigidbody2D>().sharedMaterial.friction);
    }

    [Fact]
    public void aCuttablePieceAtRestIsRecordedOnceNoCutsAreLeftAndDroppedWhenItMoves()
    {
        Building building = piece("resting");
        building.setBuilding(new BuildingData("1,1,1,0,0.4,3,4,0".Split(',')), 1, "restingPiece");
        // cutNum is static and shared, so it is saved here and put back at the end.
        int cutNum = BattleUIManage.cutNum;
        BattleUIManage.cutNum = 1;
        // With a cut still left, two frames pass without the resting piece being recorded.
        GameScene.frames(2);
        Assert.False(BattleUIManage.haveMoveDic.ContainsKey("restingPiece"));
        BattleUIManage.cutNum = 0;
        GameScene.frames(2);
        Assert.True(BattleUIManage.haveMoveDic.ContainsKey("restingPiece"));
        // Moving the piece off 3,4,0 removes its entry within one frame.
        building.transform.localPosition = new Vector3(3, 3, 0);
        GameScene.frames(1);
        Assert.False(BattleUIManage.haveMoveDic.ContainsKey("restingPiece"));
        BattleUIManage.cutNum = cutNum;
        Object.Destroy(building.gameObject);
    }
}

[Collection("game")]
public class CutReportTests
{
    [Fact]
    public void aCutIsReportedAsCountThenEffectThenScoreAndTheEffectTravelsToItsEnd()
    {
        List<string> order = new List<string>();
        // Listeners are added only after the level has run five frames, so order holds just the
        // events raised by the swipe.
        GameScene.capture(() =>
        {
            OS_User.Mange.UserFirstGame = 1;
            GameObject.Find("MainCanvas/Panel/HallManage/HallUI/Bgs/1/content/btnGo").GetComponent<Button>().onClick.Invoke();
            GameScene.frames(5);
            EventManage.Manage.AddEventListener(EventKey.FinishCut, (obj) => order.Add("count"));
            EventManage.Manage.AddEventListener(EventKey.PlayCloseCutEffect, (obj) => order.Add("effect " + obj));
            EventManage.Manage.AddEventListener(EventKey.upDateScore, (obj) => order.Add("score " + obj));
            // Down at y 1500 and up at y 100 on the same x forms a vertical swipe.
            Input.SetTouch(new Vector3(590, 1500, 0), true, false);
            GameScene.frames(1);
            Input.SetTouch(new Vector3(590, 100, 0), false, true);
            GameScene.frames(1);
        });
        Assert.Equal(new string[] { "count", "effect (0.5, -8.6, 0.0)", "score 2" }, order);
        Transform effect = BattleUIManage.cutEffects.transform;
        Assert.True(effect.gameObject.activeSelf);
        // Right after the cut, the effect is active and lies between its end at -8.6 and 5.3.
        // Twenty frames later it is hidden and sits exactly at that end.
        Assert.InRange(effect.position.y, -8.6f, 5.3f);
        Assert.Equal(0.5f, effect.position.x, 3);
        GameScene.frames(20);
        Assert.False(effect.gameObject.activeSelf);
        Assert.Equal(-8.6f, effect.position.y, 3);
    }
}
