// The start: plays the engine's part over the stand-in in stubs/. It builds the scene in code as the
// scene file would, reads events from standard input, one a line, turns them into frames, taps,
// swipes, trigger and collision messages, and prints what the screen shows. Art is blank placeholders.
using System;
using System.Linq;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Main alternates one input line and one screen report: Do turns the line into messages and frames
/// on the Host, and Show reads the resulting state back from the Cam on Core, the markers, the
/// catch view and the album. Build must run first, since Show and the events that name objects look
/// them up by name among the active objects it made. Taps, swipes, triggers, hits and presses end
/// with a zero-length frame, so new behaviours start and queued removals happen before the report;
/// wait and drag run frames of Step seconds instead. Bad input is printed rather than thrown.
/// </summary>
public static class Example
{
    /// <summary>
    /// Seconds per frame for wait and drag: "wait 1" runs round(1 / 0.02) = 50 frames.
    /// </summary>
    const float Step = 0.02f;

    public static void Main()
    {
        Console.WriteLine("Audience Network SDK " + SdkVersion.Build);
        Build();
        // The loop starts with an empty line, which Do skips, so the screen is printed once before
        // any input; it stops when ReadLine returns null at the end of input.
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            // A blank line is not echoed but still prints the screen.
            if (line != "") Console.WriteLine("> " + line);
            Do(line);
            Show();
        }
    }

    /// <summary>
    /// The position is set before the parent, and setting a parent does not move the object, so x,
    /// y and z stay as given.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, z);
        obj.transform.parent = parent?.transform;
        return obj;
    }

    /// <summary>Builds the scene anew and runs its first frame; returns the game's Cam.</summary>
    public static Cam Build()
    {
        // Clears objects, timers and time, so Build can run again without leftovers.
        Host.Reset("Main");
        New("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        New("MoreGames").AddComponent<CallWeb>()._ButtonUrl = "https://example.com/more-games";
        var ads = New("Ads");
        ads.AddComponent<AdMobBannerInterstitial>();
        ads.AddComponent<MutiAdsScript>();

        var core = New("Core");
        // AddComponent runs Awake at once, before the fields below are filled; Start waits for the
        // frame at the end of Build, when they are set.
        var cam = core.AddComponent<Cam>();
        var spawner = core.AddComponent<RandomOnMap>();
        core.AddComponent<MeshRenderer>();
        core.AddComponent<AudioSource>();
        // A creature's index in this list is its _Id, which Show uses to name the creature in the
        // catch view.
        foreach (var name in new[] { "Emberfox", "Puddlefin", "Mossling" })
            cam._ObjectData.Add(new Cam._Object { _Name = name, _pic = new Sprite { name = name }, _ObjectInfo = "A wild " + name + "." });
        foreach (var name in new[] { "radar", "info", "tap", "hand", "catch" })
            cam._SoundPack.Add(new Cam._Sound { _Name = name, MySound = new AudioClip { name = name } });
        cam._1PartText = "Walk to find creatures";
        cam._2PartText = "A creature is near: tap it";
        cam._ObjectText = new[] { "Hey!", "Catch me!" };
        cam._ObjectTextRate = 3;
        cam._ObjectTextSize = 40;
        cam._ObjectLifeTime = 10;
        cam._ThrowPower = 0.01f;
        cam._ButtonUrl = "https://example.com/more-games";
        cam._Map = new Sprite { name = "map" };
        cam._Throwing = new Sprite { name = "thrown ball" };
        cam._ThrowingSize = new Vector3(0.5f, 0.5f, 0.5f);
        // Prefab takes an object out of the scene, so frames and Find skip it and only Instantiate
        // copies of it take part.
        cam._Effect = new[] { Host.Prefab(New("Sparks")), Host.Prefab(New("Stars")) };
        cam._ThrowObject = New("ThrownBall");
        cam._ThrowObject.AddComponent<SpriteRenderer>();
        Host.Prefab(cam._ThrowObject);

        var creature = New("Creature").AddComponent<CatchObject>();
        // Picture is a child of Creature, so Prefab on Creature below removes it too; Text has no
        // parent and needs its own Prefab call.
        creature._Pic = New("Picture", creature.gameObject);
        creature._Pic.AddComponent<SpriteRenderer>();
        creature._3DText = New("Text");
        creature._3DText.AddComponent<ObjectText>();
        creature._3DText.AddComponent<TextMesh>();
        Host.Prefab(creature._3DText);
        cam._PrefabObject = Host.Prefab(creature.gameObject);

        cam._Collection = New("Album");
        // The RectTransform replaces the Transform and starts at the origin with no children, so
        // it has to be added before anything is parented to Album.
        cam._Collection.AddComponent<RectTransform>();
        cam._Collection.AddComponent<ContenSize>()._Core = core;
        cam._CollectionObject = New("Entry");
        cam._CollectionObject.AddComponent<Image>();
        // Show reads each album entry's name from this child Text through GetComponentInChildren.
        New("Label", cam._CollectionObject).AddComponent<Text>();
        Host.Prefab(cam._CollectionObject);

        cam._Player = New("CatchView", tag: "Player");
        cam._Grid = new[] { -2, 0, 2 }.Select(x => New("Cell", cam._Player, x: x, z: 6)).ToArray();
        cam._Hand = New("Hand", cam._Player, y: -1, z: 1);
        // While Hand is hidden the ball is inactive, so a frame does not start its Throwing; the
        // return point its Start records is taken once the hand is shown.
        var ball = New("Ball", cam._Hand, "Ball", y: -1, z: 1);
        ball.AddComponent<Throwing>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        cam._Hand.SetActive(false);
        cam._RadarText = New("Radar");
        cam._RadarText.AddComponent<Text>();
        cam._ObjectInfo = New("Info");
        (cam._ObjectInfoName = New("InfoName", cam._ObjectInfo)).AddComponent<Text>();
        (cam._ObjectInfoDes = New("InfoDescription", cam._ObjectInfo)).AddComponent<Text>();
        (cam._ObjectInfoPic = New("InfoPicture", cam._ObjectInfo)).AddComponent<Image>();
        cam._ObjectInfo.SetActive(false);
        cam._NoBallPopUp = New("NoBalls");
        cam._NoBallPopUp.SetActive(false);

        // The map: a 3 by 3 set of tiles 10 apart, a spot for each tile around the current one, and
        // the walking player under the map camera that it pans.
        var map = cam._MapSys = New("Map");
        var tiles = New("Tiles", map);
        var spots = New("TileSpots", map);
        GameObject Tile(string name, float x, float z)
        {
            // Every tile, current or not, carries the RegenarateMap tag, a SpriteRenderer and a
            // Collider.
            var tile = New(name, tiles, "RegenarateMap", x: x, z: z);
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<Collider>();
            return tile;
        }
        var mapCamera = New("MapCamera", map, y: 20);
        mapCamera.AddComponent<Camera>();
        var player = New("Player", mapCamera, "WalkingPlayer");
        player.AddComponent<Collider>();
        var walker = player.AddComponent<WalkingPlayer>();
        walker.speed = 5;
        walker._Cam = mapCamera;
        walker._Core = core;
        var sensor = player.AddComponent<PlayerMapSensor>();
        sensor.MarkerSet = spots;
        sensor.MapSet = tiles;
        sensor._CurrectMap = Tile("Tile_0_0", 0, 0);
        // Eight spots, one for each x and z in -1..1 except 0, 0, at ten times those numbers; Tile
        // runs once per spot as ToArray walks the query, so each spot gets a tile at the same
        // place.
        sensor.MarkerSetPosition = new[] { -1, 0, 1 }.SelectMany(x => new[] { -1, 0, 1 }.Where(z => x != 0 || z != 0).Select(z =>
        {
            Tile($"Tile_{x}_{z}", x * 10, z * 10);
            return New("Spot", spots, x: x * 10, z: z * 10);
        })).ToArray();
        // This copy at the origin leaves the scene, so Find still returns Tile_0_0 for the current
        // tile.
        sensor._Map = Host.Prefab(Tile("Tile", 0, 0));
        var marker = New("Marker");
        marker.AddComponent<MonsterScript>();
        marker.AddComponent<SpriteRenderer>().enabled = false;
        marker.AddComponent<CapsuleCollider>().enabled = false;
        spawner._Monster = Host.Prefab(marker);
        spawner._MonsterSet = New("Markers", map);
        spawner._PlayerIcon = player;
        spawner._NumberMonsterPerSpwan = 3;
        spawner._SpwanArea = 10;

        // A zero-length frame starts every active, enabled behaviour, including ones their Starts
        // create, without moving time.
        Host.Frame(0);
        return cam;
    }

    /// <summary>Plays one event line; an unknown event or name is said.</summary>
    public static void Do(string line)
    {
        // Empty words are dropped, so extra spaces are harmless and a blank line has no first
        // word.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find returns the first active object with the name, in creation order, so for shared
        // names such as Cell or Spot only the first is reached.
        GameObject Named(int i) => GameObject.Find(words[i]) ?? throw new ArgumentException("no active object named " + words[i]);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    // A time under half a step, or below zero, runs no frame at all.
                    for (int i = (int)Math.Round(float.Parse(words[1]) / Step); i > 0; i--) Host.Frame(Step);
                    return;
                case "tap":
                    var tapped = Named(1);
                    tapped.SendMessage("OnMouseDown");
                    // Down and up at the same mouse position make a zero swipe, which Throwing
                    // ignores.
                    tapped.SendMessage("OnMouseUp");
                    break;
                case "swipe":
                    var swiped = Named(1);
                    // The swipe starts at 540, 480 on the 1080 by 1920 screen; "swipe Ball 0 300"
                    // ends at 540, 780, an upward swipe of 300.
                    Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 4f, 0);
                    swiped.SendMessage("OnMouseDown");
                    Input.mousePosition += new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
                    swiped.SendMessage("OnMouseUp");
                    break;
                case "drag":
                    // One Moved touch at the given screen point lasts a single frame and is
                    // cleared again.
                    Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(float.Parse(words[1]), float.Parse(words[2])) } };
                    Host.Frame(Step);
                    Input.touches = new Touch[0];
                    return;
                case "enter":
                case "exit":
                    // The second object must have a Collider, or a CapsuleCollider, or the message
                    // carries null.
                    Named(1).SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Named(2).GetComponent<Collider>());
                    break;
                case "hit":
                    Named(1).SendMessage("OnCollisionEnter", new Collision { collider = Named(2).GetComponent<Collider>() });
                    break;
                case "press":
                    // Calls the method named by the third word, private ones included, on each
                    // behaviour of the object; a missing method does nothing.
                    Named(1).SendMessage(words[2]);
                    break;
                case "impression":
                    var ad = new NativeAd { NativeAdWillLogImpression = () => Console.WriteLine("native ad impression logged") };
                    // Calls the proxy as Android would, by method name with one Java object
                    // argument; no frame follows.
                    new NativeAdBridgeImpressionListenerProxy(ad, new AndroidJavaObject()).Invoke("onLoggingImpression", new object[] { new AndroidJavaObject() });
                    return;
                default:
                    throw new ArgumentException("unknown event " + words[0]);
            }
            // Time does not move, so timers do not fall due here.
            Host.Frame(0);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>Prints what the screen shows.</summary>
    static void Show()
    {
        var cam = GameObject.Find("Core").GetComponent<Cam>();
        // Every marker is counted, active or not, since it walks the children of the marker set
        // directly.
        var markers = cam.GetComponent<RandomOnMap>()._MonsterSet.transform.Cast<Transform>().ToList();
        // Only active objects count, so the prefab creature is never found and no creature shows
        // "empty".
        var creature = Object.FindObjectsOfType<CatchObject>().FirstOrDefault();
        // All active TextMeshes, not only the creature's, are quoted after its name.
        var says = string.Concat(Object.FindObjectsOfType<TextMesh>().Select(t => " \"" + t.text + "\""));
        string Shown(GameObject obj) => obj.activeSelf ? "shown" : "hidden";
        Console.WriteLine($"  radar: {(cam._RadarText.activeSelf ? cam._RadarText.GetComponent<Text>().text : "off")} | map: {Shown(cam._MapSys)} | markers shown: {markers.Count(m => m.GetComponent<MonsterScript>()._isShow)} of {markers.Count} | map camera: {cam._MapSys.GetComponentInChildren<WalkingPlayer>()._Cam.transform.position}");
        Console.WriteLine($"  catch view: {(creature == null ? "empty" : cam._ObjectData[creature._Id]._Name + says)} | hand: {(cam._Hand.activeSelf ? "up" : "down")} | balls: {cam._BallCounter} | no-ball popup: {Shown(cam._NoBallPopUp)}");
        Console.WriteLine($"  album: {string.Join(", ", cam._Collection.transform.Cast<Transform>().Select(e => e.GetComponentInChildren<Text>().text))} | info: {(cam._ObjectInfo.activeSelf ? cam._ObjectInfoName.GetComponent<Text>().text + ", " + cam._ObjectInfoDes.GetComponent<Text>().text : "closed")}");
    }
}
