/*
 * Checks game rules with the same command-driven Player: segment crossing in MathHelper, a star
 * resting on another pair's line, which scene follows each level, the screen edge during drags,
 * uncounting goals, and fade timing. Several tests add pairs with CreateStarPair after level one
 * starts. Level one's own stars are ids 0 and 1, so the first added pair is stars 2 and 3 and the
 * second is 4 and 5. A 0.05 s wait lets the game step forward with the added pairs before anything
 * is read.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Game
{
    [Theory]
    [InlineData(1, 0, 1, 2, true)]
    [InlineData(3, 0, 3, 2, false)]
    [InlineData(0, 2, 2, 2, false)]
    public void SegmentsIntersectOnlyWhenTheyCross(float x1, float y1, float x2, float y2, bool crossing)
    {
        // The fixed segment runs from (0, 1) to (2, 1). A vertical segment at x = 1 crosses it,
        // one at x = 3 lies past its end, and the horizontal one at y = 2 is parallel.
        Assert.Equal(crossing, MathHelper.LineSegmentIntersection(new Vector2(0, 1), new Vector2(2, 1), new Vector2(x1, y1), new Vector2(x2, y2)));
    }

    // Pair A's line runs from (2, 9) to (2, 6); pair B, blue, is made with its first star on that line.
    [Theory]
    [InlineData(0, 4, 3, "flip")]
    [InlineData(0, 3, 4, "restart")]
    [InlineData(1, 3, 4, "flip")]
    [InlineData(1, 4, 3, "restart")]
    [InlineData(0, 3, 3, "error")]
    public void StarOnAnotherPairsLineFlipsRestartsOrLogsByColourAndSize(int typeA, float sizeA, float sizeB, string outcome)
    {
        var error = new StringWriter();
        var standardError = System.Console.Error;
        StartLevel(1);
        // Console.Error is swapped only after the level has started and restored before the
        // asserts, so only what the added pairs log is captured.
        System.Console.SetError(error);
        ControlManager.instance.CreateStarPair(sizeA, typeA, new Vector3(2, 9, 0), new Vector3(2, 6, 0));
        ControlManager.instance.CreateStarPair(sizeB, 0, new Vector3(2, 7.5f, 0), new Vector3(4.5f, 7.5f, 0));
        Run("wait 0.05");
        System.Console.SetError(standardError);
        // Star 2, pair A's first star, is red when typeA is 1 and otherwise takes the colour of
        // level one's star 0.
        Assert.Equal(typeA == 1 ? Color.red : Star(0).GetComponent<SpriteRenderer>().color, Star(2).GetComponent<SpriteRenderer>().color);
        // For type 0, a star on the line flips its partner, star 5, when it is smaller than pair A
        // and restarts the level when larger. Type 1 reverses this, and equal sizes only log the
        // design error.
        Assert.Equal(outcome == "flip", Star(5).GetComponent<Stars>().inverted);
        Assert.Equal(outcome == "restart", ControlManager.instance.isPaused);
        Assert.Equal(outcome == "error", error.ToString().Contains("Size Cannot be the same, Level design error"));
    }

    // A smaller star of pair B enters pair A's vertical line from the left, then leaves to the left or to the right.
    [Theory]
    [InlineData(1.2f, true)]
    [InlineData(2.6f, false)]
    public void LeavingALineOnTheSideItEnteredRestartsTheLevel(float leaveAt, bool restarts)
    {
        StartLevel(1);
        ControlManager.instance.CreateStarPair(4, 0, new Vector3(2, 9, 0), new Vector3(2, 6, 0));
        ControlManager.instance.CreateStarPair(3, 0, new Vector3(1.2f, 7.5f, 0), new Vector3(0.2f, 7.5f, 0));
        // Star 4 is dragged from x 1.2 to 1.85, against pair A's line at x 2. Going back to 1.2
        // restarts the level; crossing to 2.6 does not.
        Run("wait 0.05", "touch " + At(1.2f, 7.5f), "move " + At(1.85f, 7.5f), "move " + At(leaveAt, 7.5f));
        // The drag must actually reach leaveAt, to two decimals, for the outcome to mean anything.
        Assert.Equal(leaveAt, Star(4).transform.position.x, 2);
        Assert.Equal(restarts, ControlManager.instance.isPaused);
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(3, 4)]
    [InlineData(6, 5)]
    [InlineData(10, 6)]
    public void NextLevelLoadsTheStoryOrEndSceneOrTheNextLevel(int level, int scene)
    {
        StartLevel(level);
        // LevelComplete is called directly instead of filling goals. After LevelTap, level 2 leads
        // to level 3 in scene 2, level 3 to scene 4, level 6 to scene 5 and level 10 to scene 6.
        GameManager.instance.LevelComplete();
        Run("wait 1", "click GameManager.LevelTap", "wait 1.1");
        Assert.Equal(scene, SceneManager.loadedScene);
        // Only when the next scene is the game scene are the next level's text, the removed
        // complete panel and the unpause one second later checked.
        if (scene != 2) return;
        Assert.Equal("Level 3", GameObject.Find("Level Text").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("Level Complete"));
        Run("wait 1");
        Assert.False(ControlManager.instance.isPaused);
    }

    [Fact]
    public void DraggingKeepsThePartnerStarOnTheScreen()
    {
        StartLevel(1);
        // Dragging star 0 from y 5 down to 2 would move star 1 from 1.5 to -1.5. The move stops
        // where star 1 meets y 0, so star 0 ends at 3.5 and the spacing of 3.5 is kept.
        Run("touch " + At(8.9f, 5f), "move " + At(8.9f, 2f));
        Assert.Equal(0f, Star(1).transform.position.y, 3);
        Assert.Equal(3.5f, Star(0).transform.position.y, 3);
    }

    [Fact]
    public void AGoalLeftAgainIsUncounted()
    {
        StartLevel(2);
        // In level 2, dragging star 0 from (6.25, 4.5) to (4.5, 4) fills one goal. Moving back
        // empties it and camera sound 3 plays.
        Run("touch " + At(6.25f, 4.5f), "move " + At(4.5f, 4f));
        Assert.Equal(1, ControlManager.instance.currentGoal);
        Run("move " + At(6.25f, 4.5f));
        Assert.Equal(0, ControlManager.instance.currentGoal);
        Assert.True(CameraSound(3).isPlaying);
    }

    [Fact]
    public void FadeToBlackAndToNoneReachTheirEndAndCallBack()
    {
        Run("wait 5");
        var fade = Camera.main.GetComponent<Fade>();
        int calls = 0;
        // The second callback adds 10, so the final total of 11 tells which callbacks ran and how
        // often.
        fade.fadeToBlack(() => calls++);
        Run("wait 0.5");
        // Halfway through, the alpha is 0.5 to one decimal and the callback has not run yet. By
        // 1.1 s the fader is opaque and the callback has run once.
        Assert.Equal(0.5f, fade.fader.GetComponent<CanvasGroup>().alpha, 1);
        Assert.Equal(0, calls);
        Run("wait 0.6");
        Assert.Equal(1f, fade.fader.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(1, calls);
        fade.fadeToNone(() => calls += 10);
        Run("wait 1.1");
        // Fading to none ends at alpha 0 with the fader object deactivated.
        Assert.Equal(0f, fade.fader.GetComponent<CanvasGroup>().alpha);
        Assert.False(fade.fader.activeSelf);
        Assert.Equal(11, calls);
    }
}
