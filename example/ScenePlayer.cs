/*
 * Builds the game scene, or the scene of one Testing* script, in code inside EngineHost.Load, then
 * turns each command line into frames, taps, touches, key presses or reports. Every object is
 * registered by name in objects. That name is how the build wires inspector fields by reflection,
 * how taps finds the handler a button would call, and how Show and Blocks read the scene back.
 * EngineHost.Load wakes objects only after the build returns, so every field is set before any
 * Awake runs. Game or Testing must come first; Run can then be called any number of times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene in code as the editor would have saved it (placeholder
/// art: nothing is drawn), wires the inspector fields, and plays commands as frames, taps and touches.
/// </summary>
public class ScenePlayer {
    /// <summary>
    /// Seconds per frame at 60 frames a second. The wait command converts seconds with the same 60,
    /// so each waited frame advances time by exactly this.
    /// </summary>
    public const float FrameTime = 1f / 60;

    /// <summary>
    /// Every object the build made, keyed by name. Add overwrites an entry that has the same name,
    /// and these names double as inspector field names for the reflection wiring in BuildGame.
    /// </summary>
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Maps an object name to the handler its button would call; a name missing here prints
    /// "nothing to tap there".
    /// </summary>
    readonly Dictionary<string, Action> taps = new Dictionary<string, Action>();
    /// <summary>
    /// Set only by Testing. It stays null in the game scene, where Show prints the game report
    /// instead and call has no script to invoke.
    /// </summary>
    MonoBehaviour script;

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered name, and gives null when the object has no
    /// T.
    /// </summary>
    public T Get<T>(string name) => objects[name].GetComponent<T>();

    /// <summary>
    /// The parent must already be registered. With worldPositionStays false the child keeps its
    /// local values, so positions set afterwards are relative to the parent.
    /// </summary>
    GameObject Add(string name, string parent, params Type[] components) {
        var go = new GameObject(name);
        foreach (Type type in components) go.AddComponent(type);
        if (parent != null) go.transform.SetParent(objects[parent].transform, false);
        objects[name] = go;
        return go;
    }

    /// <summary>
    /// Every box gets a BoxCollider after the given components. Width and height become the x and y
    /// of localScale, and the position is local to the parent.
    /// </summary>
    GameObject Box(string name, string parent, float x, float y, float width, float height, string tag, params Type[] components) {
        GameObject go = Add(name, parent, components.Append(typeof(BoxCollider)).ToArray());
        go.transform.localPosition = new Vector3(x, y);
        go.transform.localScale = new Vector3(width, height, 1);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Clearing first drops the objects, tweens, physics and input of any earlier scene. Load runs
    /// BuildGame while waking is held back, then wakes the active roots, so Awake sees fully wired
    /// fields.
    /// </summary>
    public static ScenePlayer Game() {
        var player = new ScenePlayer();
        EngineHost.Clear();
        EngineHost.Load(player.BuildGame);
        return player;
    }

    void BuildGame() {
        Type[] text = { typeof(Text) }, button = { typeof(Button), typeof(Image) };
        GameManager game = Add("gameManager", null, typeof(GameManager), typeof(valueManager)).GetComponent<GameManager>();
        menuManager menu = Add("menuManager", null, typeof(menuManager), typeof(UIAnimations)).GetComponent<menuManager>();
        upgradeManager upgrades = Add("upgradeManager", null, typeof(upgradeManager)).GetComponent<upgradeManager>();
        GameObject camera = Add("mainCamera", null, typeof(Camera));
        // Tagged so that Camera.main finds it; an orthographicSize of 5 makes the view 10 units
        // tall, centred on the origin.
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographicSize = 5;

        Add("menuObj", null);
        foreach (string name in new[] { "playButton", "upgradeBtnMenu", "rateButton" }) Add(name, "menuObj", button);
        foreach (string name in new[] { "bestPointTextMenu", "coinText" }) Add(name, "menuObj", text);

        Add("gameObj", null);
        Add("gameArea", "gameObj", typeof(Image));
        Add("shooterMid", "gameObj", typeof(shooterScript)).transform.localPosition = new Vector3(0, -3.8f);
        // Local to shooterMid, so while the turret is unrotated the muzzle sits at world y -3.4.
        Add("muzzle", "shooterMid").transform.localPosition = new Vector3(0, 0.4f);
        Add("aim", "shooterMid").SetActive(false);
        foreach (string name in new[] { "shotTimerImage", "fingerTutorial" }) Add(name, "gameObj", typeof(Image));
        foreach (string name in new[] { "pointText", "bestPointText", "speedLvTxtInGame", "damageLvTxtInGame" }) Add(name, "gameObj", text);
        Box("wallLeft", "gameObj", -3.05f, 0, 0.5f, 11, "wall");
        Box("wallRight", "gameObj", 3.05f, 0, 0.5f, 11, "wall");
        Box("wallTop", "gameObj", 0, 5.25f, 6.6f, 0.5f, "wall");
        Box("wallBottom", "gameObj", 0, -5.25f, 6.6f, 0.5f, "wallBottom");
        // The failLine layer is what lets balls pass through this line, through the
        // IgnoreLayerCollision call below.
        Box("failLine", "gameObj", 0, -3.1f, 6.1f, 0.05f, "failLine").layer = LayerMask.NameToLayer("failLine");
        Add("blockSetClones", "gameObj");
        Add("ballLightClones", "gameObj");

        // A tap anywhere on this panel calls Restart; the raycastTarget of its Image decides
        // whether the tap gets through.
        Add("failPanel", null, typeof(Image));
        Add("statsFailPanel", "failPanel");
        foreach (string name in new[] { "failPointText", "failBestPointText" }) Add(name, "statsFailPanel", text);
        Add("restartText", "failPanel", text);
        Add("upgradeBtnFail", "failPanel", button);
        // Inactive at the start, so its buttons report "not shown" until something activates it.
        Add("secondChancePanel", "failPanel").SetActive(false);
        Add("secondChanceCounter", "secondChancePanel", typeof(Image));
        foreach (string name in new[] { "secondChanceButton", "noThanksButton" }) Add(name, "secondChancePanel", button);
        Add("noThanksText", "noThanksButton", text);
        Get<Text>("restartText").text = "Tap to restart";
        Get<Text>("noThanksText").text = "No thanks";

        Add("upgradePanel", null).SetActive(false);
        foreach (string name in new[] { "shotSpeedButton", "shotDamageButton", "upgradeExitButton" }) Add(name, "upgradePanel", button);
        foreach (string name in new[] { "shotSpeedFilter", "shotDamageFilter" }) Add(name, "upgradePanel", typeof(Image));
        foreach (string name in new[] { "shotSpeedLevelText", "shotSpeedPriceText", "shotDamageLevelText", "shotDamagePriceText", "coinTextUpgradePanel", "speedLvTxtUpgradePanel", "damageLvTxtUpgradePanel" }) {
            Add(name, "upgradePanel", text);
        }

        // Prefabs are assets: kept under an inactive holder, so they never run themselves.
        Add("prefabs", null).SetActive(false);
        Add("blockSet", "prefabs", typeof(blockSetScript));
        GameObject block = Box("block", "prefabs", 0, 0, 0.5f, 0.5f, "block", typeof(Rigidbody), typeof(SpriteRenderer), typeof(blockScript));
        block.layer = LayerMask.NameToLayer("block");
        block.GetComponent<Rigidbody>().isKinematic = true;
        Add("blockValueText", "block", typeof(TextMesh));
        Add("lightningBlock", "block").SetActive(false);
        Box("bulletWhite", "prefabs", 0, 0, 0.2f, 0.2f, "ball", typeof(Rigidbody), typeof(SpriteRenderer), typeof(ballScript), typeof(destroyTimer)).layer = LayerMask.NameToLayer("ball");
        Add("starPrefab", "prefabs", typeof(SpriteRenderer));
        Box("lightBlock", "prefabs", 0, 0, 0.4f, 0.4f, "lightBlock", typeof(Rigidbody), typeof(SpriteRenderer), typeof(lightBlockScript)).layer = LayerMask.NameToLayer("lightning");
        // Balls pass through each other and through the fail line.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ball"), LayerMask.NameToLayer("ball"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ball"), LayerMask.NameToLayer("failLine"));

        valueManager values = game.GetComponent<valueManager>();
        values.stage = 1;
        // Five (min, max) pairs become five blockData entries; for example, (3, 5) gives min 3 and
        // max 5.
        values.blockDataList = new[] { (1, 2), (2, 3), (2, 4), (3, 5), (1, 3) }.Select(range => new blockData { min = range.Item1, max = range.Item2 }).ToList();
        values.rowValue = 20;
        values.rowConstantFactor = 1.2f;
        values.rowConstantFactorForSpeed = 1.1f;
        values.lightValue = 2;
        values.lightConstantFactor = 1.1f;
        values.lightDestroyTimer = 3;
        // Chained assignments: both prices start at 10 and both use the same factor of 1.5.
        values.shotDamagePrice = values.shotSpeedPrice = 10;
        values.shotDamagePriceConstantFactor = values.shotSpeedPriceConstantFactor = 1.5f;
        values.shotDamage = values.damageIncreasingValuePerLevel = 1;
        values.shotSpeedDelayTimeConstantFactor = 0.9f;
        values.blockSetSpeed = 0.5f;
        values.initialShootingDelayTime = 0.5f;
        values.blockSetTimeConstant = 2;
        // Instantiate copies public fields, so every lightBlock clone starts with this timer of 3.
        Get<lightBlockScript>("lightBlock").timer = values.lightDestroyTimer;

        game.blockSprites = new List<Sprite>();
        // Seven spawn slots 0.75 apart at y 4.5: slot 0 is at x -2.25, slot 3 at 0 and slot 6 at
        // 2.25.
        game.blockCreatingPositions = Enumerable.Range(0, 7).Select(slot => new Vector3(-2.25f + 0.75f * slot, 4.5f)).ToList();
        // 126 colours running from (1, 1, 0) at i 0 to (1, 0, 1) at i 125; for example, i 25 gives
        // (1, 0.8, 0.2).
        game.blockColors = Enumerable.Range(0, 126).Select(i => new Color(1, 1 - i / 125f, i / 125f)).ToList();
        game.firstTimeShooterMid = 0.5f;
        // Does the inspector's job. Each public field of GameManager or menuManager whose type
        // derives from UnityEngine.Object is filled from the object with the same name: a
        // GameObject field gets the object, any other field gets the object's component of the
        // field's type, or null if there is none. A field with no same-named object keeps its
        // value.
        foreach (FieldInfo field in new object[] { game, menu }.SelectMany(o => o.GetType().GetFields()).Where(f => typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))) {
            // The type that declares the field decides which of the two instances receives it.
            object owner = field.DeclaringType == typeof(GameManager) ? game : menu;
            if (objects.TryGetValue(field.Name, out GameObject go)) field.SetValue(owner, field.FieldType == typeof(GameObject) ? go : go.GetComponent(field.FieldType));
        }
        Get<shooterScript>("shooterMid").shootingTimer = game.firstTimeShooterMid;
        Get<shooterScript>("shooterMid").aim = objects["aim"];
        // These references point into the prefab's own hierarchy, so Instantiate redirects them to
        // each clone's own text and lightning child.
        Get<blockScript>("block").blockValueText = Get<TextMesh>("blockValueText");
        Get<blockScript>("block").lightningBlock = objects["lightningBlock"];
        upgrades.enableColor = Color.white;
        upgrades.notEnableColor = new Color(0.5f, 0.5f, 0.5f);

        taps["playButton"] = menu.PlayButton;
        // Both upgrade buttons share one handler.
        taps["upgradeBtnMenu"] = taps["upgradeBtnFail"] = menu.UpgradeButton;
        taps["upgradeExitButton"] = menu.UpgradeExitButton;
        taps["rateButton"] = menu.RateButton;
        taps["failPanel"] = menu.Restart;
        taps["secondChanceButton"] = menu.SecondChanceRestart;
        taps["noThanksButton"] = menu.NoThanks;
        taps["shotSpeedButton"] = upgrades.shotSpeedUpgrade;
        taps["shotDamageButton"] = upgrades.shotDamageUpgrade;
    }

    /// <summary>Runs a Testing* script on an object of its own, with fresh objects in its empty fields.</summary>
    public static ScenePlayer Testing(string name) {
        var player = new ScenePlayer();
        EngineHost.Clear();
        EngineHost.Load(() => {
            // The type is looked up by name in the assembly of the game scripts, and the call
            // throws if the type is absent. The object carries only its Transform and the script,
            // so the MonoBehaviour lookup finds the script.
            player.script = (MonoBehaviour)player.Add(name, null, typeof(GameManager).Assembly.GetType(name, true)).GetComponent(typeof(MonoBehaviour));
            // Fills only public fields that are still null after construction. A GameObject field
            // gets a new empty object, and a Light or RectTransform field gets a new object with
            // that component, each named after the field; fields of other types stay null.
            foreach (FieldInfo field in player.script.GetType().GetFields().Where(f => f.GetValue(player.script) == null)) {
                if (field.FieldType == typeof(GameObject)) field.SetValue(player.script, player.Add(field.Name, null));
                if (field.FieldType == typeof(Light) || field.FieldType == typeof(RectTransform)) field.SetValue(player.script, player.Add(field.Name, null, field.FieldType).GetComponent(field.FieldType));
            }
        });
        return player;
    }

    /// <summary>Plays one command line; what it shows goes to standard output.</summary>
    public void Run(string line) {
        // Runs of spaces are ignored. A blank line gives no words, so FirstOrDefault is null and
        // nothing happens.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses with the invariant culture, so 0.5 reads the same on every locale; a missing word
        // throws IndexOutOfRangeException.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Null in a Testing scene, so there only the commands that do not use the game apply.
        GameManager game = objects.ContainsKey("gameManager") ? Get<GameManager>("gameManager") : null;
        switch (words.FirstOrDefault()) {
            case null:
                break;
            case "wait":
                // Converts seconds to whole frames: "wait 0.5" runs 30 frames, "wait 0.01" rounds
                // up to 1, and zero or a negative number runs none.
                for (int frames = (int)MathF.Round(Number(1) * 60); frames > 0; frames--) EngineHost.Frame(FrameTime);
                break;
            case "tap":
                // Prints the reason from Blocked if there is one; otherwise runs the handler
                // through Tap, which prints "done".
                Console.WriteLine("tap " + words[1] + ": " + (taps.ContainsKey(words[1]) ? Blocked(words[1]) ?? Tap(words[1]) : "nothing to tap there"));
                break;
            case "touch":
            case "drag":
                // Drag only moves the pointer. Touch also presses on the game area unless Blocked
                // gives a reason not to.
                Input.mousePosition = new Vector3(Number(1), Number(2));
                if (words[0] == "drag") break;
                string blocked = Blocked("gameArea");
                Console.WriteLine("touch: " + (blocked ?? "down"));
                if (blocked != null) break;
                game.touchDownImage();
                game.gameAreaTouchDownImage();
                break;
            case "release":
                // A blocked release is dropped without any output, unlike a blocked touch.
                if (Blocked("gameArea") == null) game.touchUpImage();
                break;
            case "key":
                // Key names parse case-insensitively. The key counts as pressed for exactly one
                // frame, because Frame clears the pressed keys at its end.
                EngineHost.PressKey(Enum.Parse<KeyCode>(words[1], true));
                EngineHost.Frame(FrameTime);
                break;
            case "call":
                script.GetType().GetMethod(words[1]).Invoke(script, null);
                break;
            case "dialog":
                // 1 accepts, 2 is neutral and 3 cancels. Any answer closes the dialog, and a
                // number outside 1 to 3 throws while a dialog is open.
                if (!MobileNativePopups.Answer(int.Parse(words[1]))) Console.WriteLine("dialog: none is open");
                break;
            case "offline":
            case "online":
                Application.internetReachability = words[0] == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                foreach (string fact in Show()) Console.WriteLine(fact);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    string Tap(string name) {
        taps[name]();
        return "done";
    }

    /// <summary>Why a tap on the object would reach nothing, or null when it would.</summary>
    string Blocked(string name) {
        // The checks run in this order and the first reason found wins. An active object with
        // neither a Button nor an Image is always tappable.
        GameObject go = objects[name];
        if (!go.activeInHierarchy) return "not shown";
        if (go.GetComponent<Button>()?.enabled == false) return "button disabled";
        if (go.GetComponent<Image>()?.raycastTarget == false) return "takes no taps now";
        return null;
    }

    public IEnumerable<string> Show() {
        string Of(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##}", v.x, v.y);
        // A Testing scene lists every live object with its world position and scale, plus a
        // Light's range where there is one.
        if (script != null) {
            foreach (GameObject go in EngineHost.Objects) {
                Light light = go.GetComponent<Light>();
                yield return go.name + ": position " + go.transform.position + " scale " + go.transform.localScale + (light == null ? "" : " range " + light.range.ToString(CultureInfo.InvariantCulture));
            }
            yield break;
        }
        // Only these six names, in this order, and only those active in the hierarchy, so
        // statsFailPanel appears only while failPanel is open.
        yield return "open: " + string.Join(" ", new[] { "menuObj", "gameObj", "failPanel", "upgradePanel", "secondChancePanel", "statsFailPanel" }.Where(name => objects[name].activeInHierarchy));
        foreach (KeyValuePair<string, GameObject> pair in objects.Where(pair => pair.Value.activeInHierarchy && pair.Value.GetComponent<Text>() != null)) {
            yield return pair.Key + ": " + pair.Value.GetComponent<Text>().text;
        }
        // Gives degrees from 0 to 360, so a turn of -30 prints as 330.
        yield return "turret: " + Math.Round(objects["shooterMid"].transform.localEulerAngles.z);
        yield return "aim: " + (objects["aim"].activeSelf ? "on" : "off");
        yield return "balls: " + objects["ballLightClones"].transform.childCount;
        foreach (blockScript block in Blocks) {
            yield return "block " + Of(block.transform.position) + " " + block.blockValue + (block.lightningBlock.activeSelf ? " lightning" : "");
        }
    }

    /// <summary>
    /// Reads two levels: each child of blockSetClones is a set, and that set's own children are the
    /// blocks, taken in child order.
    /// </summary>
    public IEnumerable<blockScript> Blocks => Enumerable.Range(0, objects["blockSetClones"].transform.childCount)
        .Select(i => objects["blockSetClones"].transform.GetChild(i))
        .SelectMany(set => Enumerable.Range(0, set.childCount).Select(i => set.GetChild(i).GetComponent<blockScript>()));
}
