/*
 * Drives the game end to end by building the scene with Example.Build, feeding it text events
 * through Example.Do, and stepping frames with Host.Frame, then checking scene objects, saved
 * PlayerPrefs and lines the game writes to the console. Each test starts from cleared saved data,
 * reset ad flags and a fresh StringWriter that captures console output. The three event arrays
 * compose the catch flow: reach a marker, tap it, then throw and hit the creature. Play builds a
 * new scene before its events, while Do continues the current one, so tests mix them to act
 * between checks.
 */
using System.IO;
using System.Linq;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the game does, played on the start's scene through its events.</summary>
public class GameTests
{
    static readonly string[] StartCatch = { "wait 2.1", "enter Marker(Clone) Player", "tap Marker(Clone)" };
    static readonly string[] ThrowAndHit = { "tap Creature(Clone)", "swipe Ball 0 300", "hit Creature(Clone) Ball" };
    /// <summary>
    /// Thirteen events: the three of StartCatch, three throw-and-hit rounds of three each, and a
    /// final wait so the info panel has time to appear.
    /// </summary>
    static readonly string[] Catch = StartCatch.Concat(ThrowAndHit).Concat(ThrowAndHit).Concat(ThrowAndHit).Append("wait 2.1").ToArray();
    readonly StringWriter screen = new StringWriter();

    public GameTests()
    {
        // Clears the ball count, tutorial count and unlock data that earlier tests saved, so each
        // test sees a first run unless it sets values itself.
        PlayerPrefs.DeleteAll();
        // Both ad flags start false so the ad tests see the plugin set up and load from scratch.
        GoogleMobileAd.IsInited = GoogleMobileAd.IsInterstitialReady = false;
        // xUnit makes a new instance per test, so each test reads only its own captured output
        // from screen.
        System.Console.SetOut(screen);
    }

    static Cam Play(params string[] events)
    {
        var cam = Example.Build();
        Do(events);
        return cam;
    }

    static void Do(params string[] events)
    {
        foreach (var line in events) Example.Do(line);
    }

    /// <summary>
    /// Markers are the children of RandomOnMap's _MonsterSet, returned in child order, which the
    /// tests use to follow the first marker across refreshes.
    /// </summary>
    static Transform[] Markers(Cam cam) => cam.GetComponent<RandomOnMap>()._MonsterSet.transform.Cast<Transform>().ToArray();

    /// <summary>
    /// Returns null when no creature is in the scene, so tests can assert that it has left.
    /// </summary>
    static CatchObject Creature() => GameObject.Find("Creature(Clone)")?.GetComponent<CatchObject>();

    [Fact]
    public void OpeningShowsTheFeedAndAFirstRunOrTheSavedProgress()
    {
        var cam = Play();
        Assert.Same(cam.mCam, cam.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.True(cam.mCam.isPlaying);
        // 0.5625 is 9/16; x and y stay 1.
        Assert.Equal(new Vector3(1, 1, 0.5625f), cam.transform.localScale);
        Assert.Equal(5, cam._BallCounter);
        Assert.Equal(cam._1PartText, cam._RadarText.GetComponent<Text>().text);
        Assert.True(cam._RadarText.activeSelf && cam._Stop);

        // A saved ball count of 2 and tutorial count of 4 must be read back, and a count of 3 or
        // more hides the radar text.
        PlayerPrefs.SetInt("BallCounter", 2);
        PlayerPrefs.SetInt("isDone_Tutorial", 4);
        cam = Play();
        Assert.Equal(2, cam._BallCounter);
        Assert.False(cam._RadarText.activeSelf);
    }

    [Fact]
    public void AlbumShowsLockedEntriesBlackBesideUnlockedOnesByName()
    {
        PlayerPrefsX.SetIntArray("UnlockData", new[] { 0, 1, 0 });
        var cam = Play();
        // The album is rebuilt and a zero-length frame is run before its entries are read.
        cam._UpdateData();
        Host.Frame(0);
        var entries = cam._Collection.transform.Cast<Transform>().Select(e => (e.GetComponent<Image>().color, e.GetComponentInChildren<Text>().text, e.GetComponent<Image>().sprite));
        // UnlockData 0,1,0 unlocks only entry 1, which shows white with its name; entries 0 and 2
        // stay black with "???" yet still carry their pictures.
        Assert.Equal(new[] { (Color.black, "???", cam._ObjectData[0]._pic), (Color.white, "Puddlefin", cam._ObjectData[1]._pic), (Color.black, "???", cam._ObjectData[2]._pic) }, entries);
        Assert.Equal(165, cam._Collection.GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void MarkersArePlacedAroundThePlayersTileAndShowWhenThePlayerReachesThem()
    {
        var cam = Play("wait 2.1", "enter Marker(Clone) Player");
        var markers = Markers(cam).Select(m => m.GetComponent<MonsterScript>()).ToArray();
        Assert.Equal(3, markers.Length);
        // x² + z² ≤ 100 keeps every marker within 10 units of the origin tile on the ground plane.
        Assert.All(markers, m => Assert.True(m.transform.position.x * m.transform.position.x + m.transform.position.z * m.transform.position.z <= 100));
        Assert.All(markers, m => Assert.Same(cam._ObjectData[m._RandomObject]._pic, m.GetComponent<SpriteRenderer>().sprite));
        // After the 2.1 second wait, only the marker the player enters is shown; the others stay
        // hidden.
        Assert.True(markers[0]._isShow && markers[0].GetComponent<SpriteRenderer>().enabled && markers[0].GetComponent<CapsuleCollider>().enabled);
        Assert.False(markers[1]._isShow);
        Assert.Equal(cam._2PartText, cam._RadarText.GetComponent<Text>().text);
    }

    [Fact]
    public void MarkerTouchedEarlyGoesLeavingHidesItAndARefreshKeepsTheShownOnes()
    {
        // Entering a marker before the 2.1 seconds have passed removes it, leaving two of three.
        var cam = Play("enter Marker(Clone) Player");
        Assert.Equal(2, Markers(cam).Length);
        Do("wait 2.1", "enter Marker(Clone) Player", "exit Marker(Clone) Player");
        var marker = Markers(cam)[0].GetComponent<MonsterScript>();
        Assert.False(marker._isShow || marker.GetComponent<SpriteRenderer>().enabled);
        Do("enter Marker(Clone) Player");
        // A refresh grows the set to four but keeps the earlier marker first.
        cam.GetComponent<RandomOnMap>()._UpdateMon();
        Host.Frame(0);
        Assert.Equal(4, Markers(cam).Length);
        Assert.Same(marker.transform, Markers(cam)[0]);
        // Tapping a marker that was never shown must not leave the map.
        Markers(cam)[1].gameObject.SendMessage("OnMouseDown");
        Host.Frame(0);
        Assert.True(cam._MapSys.activeSelf);
        Assert.Equal(4, Markers(cam).Length);
    }

    [Fact]
    public void EnteringATileMovesTheMarkersThereThenRefreshesCreaturesAndTiles()
    {
        var cam = Play("enter Player Tile_1_0");
        var sensor = GameObject.Find("Player").GetComponent<PlayerMapSensor>();
        var before = Markers(cam);
        Assert.Equal(new Vector3(10, 0, 0), sensor.MarkerSet.transform.position);
        // At 1.9 seconds the old markers are still in place; by 2.1 they are all replaced.
        Do("wait 1.9");
        Assert.Equal(before, Markers(cam));
        Do("wait 0.2");
        Assert.Empty(Markers(cam).Intersect(before));
        // The new markers lie within 10 units of the entered tile at x = 10.
        Assert.All(Markers(cam), m => Assert.True((m.position.x - 10) * (m.position.x - 10) + m.position.z * m.position.z <= 100));
        Do("wait 1");
        // The nine positions at x 0, 10, 20 and z -10, 0, 10 are the tiles around (10, 0, 0); both
        // sides are sorted so child order does not matter.
        var around = new[] { 0, 10, 20 }.SelectMany(x => new[] { -10, 0, 10 }.Select(z => new Vector3(x, 0, z)));
        Assert.Equal(around.OrderBy(p => p.x).ThenBy(p => p.z), sensor.MapSet.transform.Cast<Transform>().Select(t => t.position).OrderBy(p => p.x).ThenBy(p => p.z));
    }

    [Fact]
    public void PanningPullsTheMapCameraOnlyUnpausedAndWithAMovingFinger()
    {
        // The first drag comes while paused and must not move the camera.
        Play("drag 1080 960", "press Core _UnPause");
        var mapCamera = GameObject.Find("MapCamera").transform;
        // A stationary touch lasting one 0.02 second frame must not pan either.
        Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(1080, 960) } };
        Host.Frame(0.02f);
        Input.touches = new Touch[0];
        Assert.Equal(new Vector3(0, 20, 0), mapCamera.position);
        Do("drag 1080 960");
        // After unpausing, the same drag moves the camera to x 0.28125 (checked to four places)
        // while its height stays 20.
        Assert.Equal(0.28125f, mapCamera.position.x, 4);
        Assert.Equal(20, mapCamera.position.y);
    }

    [Fact]
    public void TappingAShownMarkerPutsItsCreatureAtAGridCellOfTheCatchView()
    {
        // Only the wait and the enter, so the marker's creature id can be read before the tap
        // removes the map.
        var cam = Play(StartCatch.Take(2).ToArray());
        int id = Markers(cam)[0].GetComponent<MonsterScript>()._RandomObject;
        Do("tap Marker(Clone)");
        var creature = Creature();
        Assert.False(cam._MapSys.activeSelf);
        Assert.Equal("", cam._RadarText.GetComponent<Text>().text);
        Assert.Equal(id, creature._Id);
        Assert.Same(creature.transform, creature._Pic.transform.parent);
        Assert.Same(cam._ObjectData[id]._pic, creature._Pic.GetComponent<SpriteRenderer>().sprite);
        // The creature must stand exactly on one of the _Grid cells.
        Assert.Contains(creature.transform.position, cam._Grid.Select(g => g.transform.position));
    }

    [Fact]
    public void CreatureFacesThePlayerAndFloatsTextsThatDriftRightAndVanish()
    {
        var cam = Play(StartCatch);
        var pic = Creature()._Pic.transform;
        Assert.Equal(Quaternion.LookRotation(cam._Player.transform.position - pic.position), pic.rotation);
        // Polls at most 250 frames of 0.02 seconds, five seconds in all, for the first floating
        // text.
        for (int i = 0; i < 250 && Object.FindObjectsOfType<TextMesh>().Length == 0; i++) Host.Frame(0.02f);
        var text = Object.FindObjectsOfType<TextMesh>().Single();
        Assert.Contains(text.text, cam._ObjectText);
        Assert.Equal(40, text.fontSize);
        var start = text.transform.position;
        Do("wait 0.5");
        Assert.True(text.transform.position.x > start.x);
        Do("wait 1.1");
        Assert.DoesNotContain(text, Object.FindObjectsOfType<TextMesh>());
    }

    [Fact]
    public void CreatureLeavesAfterItsLifeUnlessTappedAndATapNeedsABall()
    {
        // The creature is gone 10.1 seconds after appearing if it is not tapped.
        var cam = Play(StartCatch.Append("wait 10.1").ToArray());
        Assert.Null(Creature());
        // Calling _ThrowingBall_Scence(0) directly brings a creature back for the tap checks.
        cam._ThrowingBall_Scence(0);
        Host.Frame(0);
        // Once tapped, the creature survives the same 10.1 seconds and the hand is shown with its
        // sound.
        Do("tap Creature(Clone)", "wait 10.1");
        Assert.True(cam._Hand.activeSelf);
        Assert.Contains("sound: hand", screen.ToString());
        Assert.NotNull(Creature());
        cam._BallCounter = 0;
        Do("tap Creature(Clone)");
        Assert.True(cam._NoBallPopUp.activeSelf);
    }

    [Fact]
    public void SwipingTheBallThrowsItUsingAndSavingABallUntilNoneIsLeft()
    {
        var cam = Play(StartCatch.Append("tap Creature(Clone)").ToArray());
        var ball = GameObject.Find("Ball");
        var start = ball.transform.position;
        Do("swipe Ball 0 300");
        // A 300-unit upward swipe gives a forward velocity of 3 and spends one of the five balls,
        // saved at once.
        Assert.Equal(3, ball.GetComponent<Rigidbody>().velocity.z, 4);
        Assert.Equal(4, cam._BallCounter);
        Assert.Equal(4, PlayerPrefs.GetInt("BallCounter"));
        Do("wait 1");
        Assert.NotEqual(start, ball.transform.position);
        // At 3.1 seconds after the throw the ball is back at its start.
        Do("wait 2.1");
        Assert.Equal(start, ball.transform.position);
        cam._BallCounter = 0;
        // With no balls left, the swipe leaves the ball still.
        Do("swipe Ball 0 300");
        Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void TheThirdHitCatchesAndShowsTheInfoTwoSecondsLater()
    {
        // After two hits the creature remains, shows sparks but no stars, and is still locked.
        var cam = Play(StartCatch.Concat(ThrowAndHit).Concat(ThrowAndHit).ToArray());
        int id = Creature()._Id;
        Assert.False(cam._Hand.activeSelf);
        Assert.NotNull(GameObject.Find("Sparks(Clone)"));
        Assert.Null(GameObject.Find("Stars(Clone)"));
        Assert.Equal(0, cam._UnlockData[id]);
        Do(ThrowAndHit);
        Assert.Null(Creature());
        // The third hit saves the unlock, so the album entry now shows the creature's name.
        Assert.Equal(1, PlayerPrefsX.GetIntArray("UnlockData", 0, 3)[id]);
        Assert.Equal(cam._ObjectData[id]._Name, cam._Collection.transform.Cast<Transform>().ElementAt(id).GetComponentInChildren<Text>().text);
        Assert.NotNull(GameObject.Find("Stars(Clone)"));
        Assert.Same(cam._Throwing, GameObject.Find("ThrownBall(Clone)").GetComponent<SpriteRenderer>().sprite);
        Assert.Contains("sound: catch", screen.ToString());
        // The info panel stays hidden at 1.9 seconds and is filled by 2.1 seconds.
        Do("wait 1.9");
        Assert.False(cam._ObjectInfo.activeSelf);
        Do("wait 0.2");
        Assert.Equal(cam._ObjectData[id]._ObjectInfo, cam._ObjectInfoDes.GetComponent<Text>().text);
        Assert.Equal(cam._ObjectData[id]._Name, cam._ObjectInfoName.GetComponent<Text>().text);
        Assert.Same(cam._ObjectData[id]._pic, cam._ObjectInfoPic.GetComponent<Image>().sprite);
        Assert.Contains("sound: info", screen.ToString());
    }

    [Fact]
    public void ClosingTheInfoShowsTheMapSavesTheTutorialCountAndHidesTheRadarFromTheThird()
    {
        // Each close of the info panel raises the saved tutorial count by one; at 3 the radar text
        // is hidden.
        var cam = Play(Catch.Append("press Core _CloseInfo").ToArray());
        Assert.False(cam._ObjectInfo.activeSelf);
        Assert.True(cam._MapSys.activeSelf && cam._RadarText.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isDone_Tutorial"));
        Do("press Core _CloseInfo");
        Assert.True(cam._RadarText.activeSelf);
        Do("press Core _CloseInfo");
        Assert.False(cam._RadarText.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("isDone_Tutorial"));
    }

    [Fact]
    public void ProgressSavedByOneRunIsReadByTheNext()
    {
        var first = Play(Catch.Append("press Core _CloseInfo").ToArray());
        var next = Example.Build();
        Assert.NotSame(first, next);
        // The new scene reads back the saved state: three throws leave 2 of 5 balls and one
        // creature unlocked.
        Assert.Equal(2, next._BallCounter);
        Assert.Equal(first._UnlockData, next._UnlockData);
        Assert.Equal(1, next._UnlockData.Sum());
        Do("press Core _CloseInfo");
        // The tutorial count continues from the saved 1.
        Assert.Equal(2, PlayerPrefs.GetInt("isDone_Tutorial"));
    }

    [Fact]
    public void MoreGamesOpensTheConfiguredAddressFromBothButtons()
    {
        Play("press Core _UpLink", "press MoreGames _UpLink");
        // Splitting on the line gives three pieces, so the address was opened exactly twice, once
        // per button.
        Assert.Equal(3, screen.ToString().Split("browser opens https://example.com/more-games").Length);
    }

    [Fact]
    public void AdsSetUpLoadAnInterstitialAndShowItFromShowAds()
    {
        Play("press Ads _ShowAds");
        Assert.Equal("Main_Ads", GameObject.Find("Ads").GetComponent<AdMobBannerInterstitial>().sceneBannerId);
        // Setup must be logged before the interstitial loads, and both before anything else.
        Assert.StartsWith("ad plugin set up\ninterstitial loaded\n", screen.ToString());
        Assert.Contains("interstitial ad shown", screen.ToString());
    }

    [Fact]
    public void AdsSetUpAndLoadOnlyWhenNeeded()
    {
        // With the plugin already set up, only the load is logged.
        GoogleMobileAd.IsInited = true;
        Play();
        Assert.StartsWith("interstitial loaded\n", screen.ToString());
        screen.GetStringBuilder().Clear();
        // The flags are not reset between the two runs, so the second sees the state the first
        // left and loads nothing.
        Play();
        Assert.DoesNotContain("interstitial loaded", screen.ToString());
    }

    [Fact]
    public void NativeAdImpressionReachesItsListenerAndIsSkippedWithoutOne()
    {
        // The impression event runs without building a scene first.
        Do("impression");
        Assert.Contains("native ad impression logged", screen.ToString());
        // The proxy is invoked directly with a new native ad, so the call must not throw.
        new NativeAdBridgeImpressionListenerProxy(new NativeAd(), new AndroidJavaObject()).Invoke("onLoggingImpression", new object[] { new AndroidJavaObject() });
        Assert.Equal("4.17.0", SdkVersion.Build);
    }
}
