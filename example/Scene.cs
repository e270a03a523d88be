// The host's part of what Unity's scene and prefab files would hold: the boot scene and the
// prefabs of the screens and windows, with the objects their fields name. Tests use it too.
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// Scene builds each prefab by hand: the screens, windows and World, and the objects their fields
/// name.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Makes a named child under parent and sets its active flag before returning it; the lobby's
    /// two ad objects and the World spinner are made inactive through this flag, all others active.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// WindowBase.OnWindowShow sets this widget's colour when a window opens, so every window
    /// prefab gets one.
    /// </summary>
    static UIWidget Shadow(GameObject window)
    {
        return Child(window, "Shadow").AddComponent<UIWidget>();
    }

    /// <summary>
    /// Each path must match what the managers build from enum names: "Screens/" plus an EScreen
    /// name for ScreenManager, "Windows/" plus an EGameWindow name for WindowManager.
    /// </summary>
    public static void RegisterPrefabs()
    {
        Resources.RegisterPrefab("Screens/lobby", root =>
        {
            var lobby = root.AddComponent<ScreenLobby>();
            // BannerController below gets this same object, so CanShowBanner reads true until
            // ShowBanner activates it.
            lobby.adBanner = Child(root, "adBanner", false);
            lobby.adInterstitial = Child(root, "adInterstitial", false);
            lobby.buttonPlayReal = Child(root, "buttonPlayReal");
            root.AddComponent<BannerController>().banner = lobby.adBanner;
            var promo = root.AddComponent<PromoController>();
            promo.button_promo = Child(root, "button_promo");
            Child(promo.button_promo, "LabelPromoNew");
            var rewarded = root.AddComponent<RewordedVideoManeger>();
            rewarded.rewardedActive = Child(root, "rewardedActive");
            rewarded.rewardedNotActive = Child(root, "rewardedNotActive");
        });
        Resources.RegisterPrefab("Screens/slots", root =>
        {
            root.AddComponent<ScreenSlots>();
            var slot = Child(root, "SlotController").AddComponent<UISlotController>();
            slot.bonusAtlas = Resources.Load<UIAtlas>("SlotBonusAtlas");
            slot.scatAtlas = Resources.Load<UIAtlas>("SlotScatterAtlas");
            slot.wildAtlas = Resources.Load<UIAtlas>("SlotWildAtlas");
            GameObject button = Child(root, "SpinButton");
            button.AddComponent<BoxCollider>();
            Child(button, "Background").AddComponent<UIWidget>();
            Child(button, "Icon").AddComponent<UIWidget>();
            Child(button, "Label").AddComponent<UILabel>();
            var locker = button.AddComponent<UISpinButtonLocker>();
            locker.lock_on_free_spins = true;
            locker.lock_on_auto_spins = true;
        });
        Resources.RegisterPrefab("Windows/wnd_promo", root =>
        {
            var window = root.AddComponent<Window_Promo>();
            window.shadow = Shadow(root);
            window.DraggablePanel = Child(root, "DraggablePanel");
            window.DraggablePanel.AddComponent<UIDraggablePanel>();
            window.grid = Child(window.DraggablePanel, "Grid").AddComponent<UIGrid>();
            GameObject item = Child(window.grid.gameObject, "PromoItem");
            window.blankItem = item.AddComponent<PromoItem>();
            window.blankItem.icon = Child(item, "Icon").AddComponent<UITexture>();
            window.blankItem.newMark = Child(item, "New");
            window.ButtonLeft = Child(root, "ButtonLeft");
            window.ButtonRight = Child(root, "ButtonRight");
        });
        Resources.RegisterPrefab("Windows/wnd_bonus_by_timer", root =>
        {
            var window = root.AddComponent<Window_BonusByTimer>();
            window.shadow = Shadow(root);
            window.label_coins = Child(root, "LabelCoins").AddComponent<UILabel>();
        });
        Resources.RegisterPrefab("World", root =>
        {
            root.AddComponent<World>().spinner = Child(root, "Spinner", false).transform;
            root.AddComponent<MATTracker>();
        });
    }

    /// <summary>Loads the boot scene, as the player does at start.</summary>
    public static GameObject Boot()
    {
        // Registration comes before the first Load, since World is itself one of the registered
        // prefabs.
        RegisterPrefabs();
        return (GameObject)Object.Instantiate(Resources.Load("World"));
    }

    /// <summary>Runs frames until nothing waits on the network or an SDK, at least ten.</summary>
    public static void Settle()
    {
        var clock = Stopwatch.StartNew();
        // At least ten frames always run; after that the loop goes on only while Runtime.Busy, up
        // to 20 seconds from the start of Settle, and Runtime.quit ends it before any frame.
        // Example: if Busy clears after frame 3, frames 0 to 9 still run; if it never clears,
        // frames stop once 20 seconds have passed.
        for (int frame = 0; !Runtime.quit && (frame < 10 || Runtime.Busy && clock.Elapsed.TotalSeconds < 20); frame++)
        {
            Runtime.Frame();
            // The sleep happens only while something is pending, so work outside the frame loop
            // gets time and idle frames are not slowed.
            if (Runtime.Busy) Thread.Sleep(5);
        }
    }

    /// <summary>What a tap or a key does: "key Escape", "pause", "resume", or "object message".</summary>
    public static void Input(string line)
    {
        // A count of 2 keeps the rest of the line as one word: "button_promo OnClick" gives
        // ["button_promo", "OnClick"], and a one-word line gives a single element.
        string[] words = line.Trim().Split(' ', 2);
        // The lookup runs for every line, even key, pause and resume; GameObject.Find sees only
        // active objects, so a message to a hidden object falls through to the last branch.
        GameObject target = GameObject.Find(words[0]);
        // A bare "key" line, or a name that is not a KeyCode, throws here rather than reaching the
        // printed message.
        if (words[0] == "key") Runtime.PressKey(System.Enum.Parse<KeyCode>(words[1]));
        else if (words[0] == "pause" || words[0] == "resume") Runtime.Pause(words[0] == "pause");
        else if (target != null && words.Length == 2) target.SendMessage(words[1]);
        else System.Console.WriteLine("no active object " + words[0] + ", or no message");
    }
}
