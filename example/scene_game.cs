/*
 * Builds every object of the game scene in code. It makes shared materials and meshes, one object
 * carrying all managers, the camera rig with its camera and ball destroyer, inactive templates
 * handed to the map, the floor and finally the UI canvas. build wires each component's fields to
 * the objects made for it, so a renamed field or changed path must change here too. buildUI runs
 * last because its buttons bind methods of managers that build has already created. Names given to
 * the helpers become the paths that host and ui_manager pass to Find.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the "game" scene as the editor's scene file holds it: managers, prefabs, track and UI.
/// </summary>
public static class scene_game
{
    /// <summary>
    /// Layer index for map pieces; map.layer_map receives it as the mask 1 &lt;&lt; 8 = 256, which
    /// covers only objects put on this layer.
    /// </summary>
    const int layer_map = 8;

    /// <summary>
    /// The parent is set through transform.parent, so a null parent leaves the object at the scene
    /// root.
    /// </summary>
    static GameObject make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Creates the object with a RectTransform from the start, as UI elements need.
    /// </summary>
    static GameObject ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// With a code, a local_ui_tx holding it is attached. With null there is no local_ui_tx, and
    /// the text is left to whatever component the caller adds, such as tx_score.
    /// </summary>
    static Text text(string name, Transform parent, string code)
    {
        GameObject go = ui(name, parent);
        Text tx = go.AddComponent<Text>();
        if (code != null)
            go.AddComponent<local_ui_tx>().code = code;
        return tx;
    }

    /// <summary>
    /// Every button gets an Image before its Button, and bt_vib later fetches it with
    /// GetComponent&lt;Image&gt;; the listener is added once, at build time.
    /// </summary>
    static Button button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = ui(name, parent);
        go.AddComponent<Image>();
        Button bt = go.AddComponent<Button>();
        bt.onClick.AddListener(onClick);
        return bt;
    }

    /// <summary>
    /// The CanvasGroup is added on the same object and handed to the Panel. startShow is passed on,
    /// while the object itself stays active here.
    /// </summary>
    static GameObject panel(string name, Transform parent, bool startShow)
    {
        GameObject go = ui(name, parent);
        Panel p = go.AddComponent<Panel>();
        p._canvasGroup = go.AddComponent<CanvasGroup>();
        p.startShow = startShow;
        return go;
    }

    /// <summary>
    /// Templates are built unparented and inactive. Tag and layer are set before deactivation so
    /// they belong to the template.
    /// </summary>
    static GameObject prefab(string name, string tag, int layer)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.layer = layer;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Gravity is tied to kinematic: moving bodies always use gravity, kinematic ones never do.
    /// </summary>
    static Rigidbody body(GameObject go, float drag, bool kinematic)
    {
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.drag = drag;
        rb.isKinematic = kinematic;
        rb.useGravity = !kinematic;
        return rb;
    }

    /// <summary>
    /// Effect templates share tag ef and layer 0; the particle system goes to ef_pop as a
    /// one-element array and destroyTime to PooledEffect.
    /// </summary>
    static Transform effect(string name, float destroyTime)
    {
        GameObject go = prefab(name, "ef", 0);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ef_pop>().particleSystems = new[] { go.GetComponent<ParticleSystem>() };
        go.AddComponent<PooledEffect>().destroyTime = destroyTime;
        return go.transform;
    }

    public static void build()
    {
        Material[] colours = new Material[5];
        Color[] rgb = { new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.4f, 1), new Color(0.2f, 0.9f, 0.3f), new Color(1, 0.9f, 0.1f), new Color(0.7f, 0.3f, 1) };
        string[] colourNames = { "red", "blue", "green", "yellow", "purple" };
        // Materials are named by index from colourNames, so the rgb and name arrays must both
        // cover all five colours.
        for (int i = 0; i < colours.Length; i++)
            colours[i] = new Material { name = colourNames[i], color = rgb[i] };
        // Meshes carry names only; box meshes go to the GameManager and skins to skin_manager.
        Mesh[] boxMeshes = { new Mesh { name = "cube" }, new Mesh { name = "cube_round" }, new Mesh { name = "cube_bevel" }, new Mesh { name = "cube_gem" } };
        Mesh[] skins = { new Mesh { name = "ball" }, new Mesh { name = "ball_cube" }, new Mesh { name = "ball_star" } };

        // Made first because the GameManager and the follow component added later both point at
        // it.
        GameObject light = make("light", null);

        // All managers share one root object named GameManager.
        GameObject managers = make("GameManager", null);
        GameManager gm = managers.AddComponent<GameManager>();
        gm.ar_typeMat = colours;
        gm.ar_boxMesh = boxMeshes;
        gm.lightForShadow = light;
        PopEffects pops = managers.AddComponent<PopEffects>();
        ads_manager ads = managers.AddComponent<ads_manager>();
        purchase_manager purchases = managers.AddComponent<purchase_manager>();
        service_manager services = managers.AddComponent<service_manager>();
        localStr strings = managers.AddComponent<localStr>();
        strings.font_eng = new Font { name = "font_eng" };
        strings.font_global = new Font { name = "font_global" };
        managers.AddComponent<skin_manager>().ar_skinMesh = skins;
        resolution_manager resolution = managers.AddComponent<resolution_manager>();
        managers.AddComponent<renveria_igaworks>();
        managers.AddComponent<sound_manager>();

        GameObject rig = make("CameraRig", null);
        rig.transform.position = new Vector3(0, 1, 0);
        CameraRig cameraRig = rig.AddComponent<CameraRig>();
        GameObject cam = make("camera", rig.transform);
        // The camera sits 9 up and 9 back from the rig, so with the rig at (0, 1, 0) it starts at
        // world (0, 10, -9).
        cam.transform.localPosition = new Vector3(0, 9, -9);
        Camera camera = cam.AddComponent<Camera>();
        cameraRig.innerCam = cam.transform;
        // resolution_manager gets one-entry arrays naming the same camera, with a field-of-view
        // ratio of 1.
        resolution.cam_fov = new[] { camera };
        resolution.cam_fov_ratio = new[] { 1f };
        resolution.cam_safeArea = new[] { camera };
        // Parented to the rig at local (0, -1, -10), so it starts at world (0, 0, -10) and moves
        // with the rig; it is found again by name to add ballDestroyer.
        make("ballDestroyer", rig.transform).transform.localPosition = new Vector3(0, -1, -10);
        rig.transform.Find("ballDestroyer").gameObject.AddComponent<ballDestroyer>();
        light.AddComponent<follow>().target = rig.transform;

        GameObject pointerObj = make("pointer", null);
        pointerObj.transform.position = new Vector3(0, 0.5f, 5);
        pointerObj.AddComponent<pointer>();

        // efPop[0] is also the ball's own pop effect, so PopEffects and Ball share that template.
        Transform[] efPop = { effect("ef_pop", 1f), effect("ef_pop_big", 1f) };
        pops.ar_pre_ef_pop = efPop;
        pops.ar_pre_ef_popEmpty = effect("ef_pop_empty", 1f);
        // One destroy effect is shared by boxes and gene blocks. One plus label is shared by those
        // two and the check point.
        Transform efDestroy = effect("ef_destroy", 0.5f);
        GameObject plus = prefab("ef_plus", "ef", 0);
        plus.AddComponent<TextMesh>();
        plus.AddComponent<ef_plus>().label = plus.GetComponent<TextMesh>();
        plus.AddComponent<PooledEffect>().destroyTime = 1f;

        // Half scale, drag 2, mass 2 and falling under gravity, on layer 0 and so outside the map
        // mask.
        GameObject ball = prefab("ball", "ball", 0);
        ball.transform.localScale = Vector3.one * 0.5f;
        Ball b = ball.AddComponent<Ball>();
        b.rigid = body(ball, 2f, false);
        b.rigid.mass = 2;
        ball.AddComponent<SphereCollider>();
        b.meshFilter = ball.AddComponent<MeshFilter>();
        b.meshRenderer = ball.AddComponent<MeshRenderer>();
        b.mat_highLight = new Material { name = "highlight" };
        b.pre_ef_pop = efPop[0];
        // A child of the template, so it belongs to the ball template.
        GameObject shadow = make("shadow", ball.transform);
        shadow.AddComponent<FS_ShadowSimple>();
        shadow.AddComponent<lightFinder>();
        gm.pre_ball = ball.transform;

        // Boxes, gene blocks and walls sit on layer_map and are in the map mask; the mountain is
        // tagged wall but stays on layer 0.
        GameObject box = prefab("box", "box", layer_map);
        Box bx = box.AddComponent<Box>();
        bx.rigid = body(box, 5f, false);
        bx.meshCollider = box.AddComponent<MeshCollider>();
        bx.meshFilter = box.AddComponent<MeshFilter>();
        bx.meshRenderer = box.AddComponent<MeshRenderer>();
        bx.ef_destroy = efDestroy;
        bx.ef_plus = plus.transform;

        GameObject gene = prefab("gene", "gene", layer_map);
        GeneBlock gb = gene.AddComponent<GeneBlock>();
        gb.rigid = body(gene, 5f, false);
        gb.meshCollider = gene.AddComponent<MeshCollider>();
        gb.meshFilter = gene.AddComponent<MeshFilter>();
        gb.meshRenderer = gene.AddComponent<MeshRenderer>();
        gb.ef_destroy = efDestroy;
        gb.ef_plus = plus.transform;

        GameObject wallObj = prefab("wall", "wall", layer_map);
        wall w = wallObj.AddComponent<wall>();
        w.rigid = body(wallObj, 5f, false);
        w.mc = wallObj.AddComponent<MeshCollider>();
        w.mf = wallObj.AddComponent<MeshFilter>();
        wallObj.AddComponent<MeshRenderer>();

        GameObject mountain = prefab("mountain", "wall", 0);
        wall_sphere ws = mountain.AddComponent<wall_sphere>();
        ws.rigid = body(mountain, 5f, false);
        ws.mc = mountain.AddComponent<SphereCollider>();
        ws.mf = mountain.AddComponent<MeshFilter>();
        mountain.AddComponent<MeshRenderer>();

        // Kinematic, with a solid 10 by 6 by 0.5 box collider rather than a trigger.
        GameObject gate = prefab("checkPoint", "checkPoint", 0);
        checkPoint cp = gate.AddComponent<checkPoint>();
        cp.rigid = body(gate, 0f, true);
        BoxCollider gateCollider = gate.AddComponent<BoxCollider>();
        gateCollider.size = new Vector3(10, 6, 0.5f);
        cp.label = make("label", gate.transform).AddComponent<TextMesh>();
        cp.tr_skin = make("skin", gate.transform).transform;
        cp.ef_plus = plus.transform;

        // The goal uses a trigger 10 wide, 4 high and 2 deep, and its skin turns about the y axis.
        GameObject goal = prefab("goalBox", "Untagged", 0);
        goalBox gl = goal.AddComponent<goalBox>();
        goal.AddComponent<goalPoint>();
        gl.rigid = body(goal, 0f, true);
        BoxCollider goalCollider = goal.AddComponent<BoxCollider>();
        goalCollider.isTrigger = true;
        goalCollider.size = new Vector3(10, 4, 2);
        gl.tm = make("label", goal.transform).AddComponent<TextMesh>();
        gl.skin = make("skin", goal.transform);
        gl.skin.AddComponent<rotate>().rot = new Vector3(0, 1, 0);

        GameObject fall = prefab("fallTrap", "Untagged", 0);
        fallTrap ft = fall.AddComponent<fallTrap>();
        ft.rigid = body(fall, 0f, true);
        // The trap's wall component reuses the trap's Rigidbody instead of adding a second one;
        // its renderer goes to fallTrap, not to the wall.
        wall fallMesh = fall.AddComponent<wall>();
        fallMesh.rigid = ft.rigid;
        fallMesh.mc = fall.AddComponent<MeshCollider>();
        fallMesh.mf = fall.AddComponent<MeshFilter>();
        ft.meshRenderer = fall.AddComponent<MeshRenderer>();

        GameObject roll = prefab("rollTrap", "Untagged", 0);
        roll.transform.localScale = Vector3.one * 1.5f;
        // Scaled 1.5 times, with two sphere colliders: one solid and one trigger of radius 0.6.
        roll.AddComponent<rollTrap>().rigid = body(roll, 0f, false);
        roll.AddComponent<SphereCollider>();
        SphereCollider rollTouch = roll.AddComponent<SphereCollider>();
        rollTouch.isTrigger = true;
        rollTouch.radius = 0.6f;

        map m = make("map", null).AddComponent<map>();
        GameObject floor = make("floor", null);
        // Tagged bottom and put on layer_map, so the floor is inside the map mask.
        floor.tag = "bottom";
        floor.layer = layer_map;
        floor.transform.position = new Vector3(0, 0, -10);
        floor.transform.localScale = new Vector3(10, 1, 100);
        // A centre z of 0.5 puts a unit box's back face at the floor's origin; with z scale 100 it
        // spans world z -10 to 90.
        floor.AddComponent<BoxCollider>().center = new Vector3(0, 0, 0.5f);
        m.bottom = floor.transform;
        m.bottom_skin = make("skin", floor.transform);
        m.bottom_skin.AddComponent<MeshRenderer>().material = new Material { name = "floor" };
        m.ar_goalWall = new[] { make("goalWall0", null).transform, make("goalWall1", null).transform, make("goalWall2", null).transform };
        m.pre_mountain = mountain.transform;
        m.pre_box = box.transform;
        m.pre_gene = gene.transform;
        m.pre_wall = wallObj.transform;
        m.pre_checkPoint = gate.transform;
        m.pre_goalBox = goal.transform;
        m.pre_fallTrap = fall.transform;
        m.pre_rollTrap = roll.transform;
        // Stored as the mask 1 << 8 = 256, not as the layer index.
        m.layer_map = 1 << layer_map;

        // UI comes after the managers because its buttons bind their methods.
        buildUI(gm, ads, purchases, services, strings);
    }

    static void buildUI(GameManager gm, ads_manager ads, purchase_manager purchases, service_manager services, localStr strings)
    {
        // host.canvas looks up this root named ui with no parent; ui_manager on it resolves open
        // and close paths from here.
        GameObject canvas = ui("ui", null);
        canvas.AddComponent<ui_pointerState>();
        canvas.AddComponent<ui_manager>();
        Transform root = canvas.transform;

        // One on/off sprite pair is shared by the vibration and sound toggles.
        Sprite on = new Sprite { name = "on" }, off = new Sprite { name = "off" };

        // main is the only panel shown at start; the others are created with startShow false.
        GameObject main = panel("main", root, true);
        main.AddComponent<ui_main>();
        androidEscapeQuitOpen quitOpen = main.AddComponent<androidEscapeQuitOpen>();
        text("tx_play", main.transform, "tap_to_play");
        Text stage = text("tx_stage", main.transform, null);
        stage.gameObject.AddComponent<tx_stage>().tx = stage;
        stage.gameObject.AddComponent<local_ui_font>();
        Text score = text("tx_score", main.transform, null);
        score.gameObject.AddComponent<tx_score>().tx = score;
        bt_vib vib = null;
        // vib is still null when the lambda is made, but the lambda captures the variable and
        // reads the bt_vib assigned on this line when clicked. setStage, item and revive use the
        // same pattern.
        vib = button("bt_vib", main.transform, () => vib.OnClick()).gameObject.AddComponent<bt_vib>();
        vib.ar_sprite = new[] { on, off };
        vib.img = vib.GetComponent<Image>();
        // bt_sound gets an Image but no Button, so host's click command finds no button there.
        bt_sound sound = ui("bt_sound", main.transform).AddComponent<bt_sound>();
        sound.ar_sprite = new[] { on, off };
        sound.img = sound.gameObject.AddComponent<Image>();
        // Paths given to ui_manager.open are relative to the ui root, matching where these panels
        // are made.
        button("bt_noAds", main.transform, () => ui_manager.open("main/noAds")).gameObject.AddComponent<bt_noAds>();
        button("bt_skin", main.transform, () => ui_manager.open("main/skin"));
        button("bt_leaderboard", main.transform, services.open_leaderboard_total);
        button("bt_achievement", main.transform, services.open_native_achievement);
        button("bt_restore", main.transform, services.restorePurchases);
        Button langButton = button("bt_lang", main.transform, () => ui_manager.open("main/lang"));
        local_lang_bt langName = ui("tx", langButton.transform).AddComponent<local_lang_bt>();
        langName.tx = langName.gameObject.AddComponent<Text>();
        // Thirteen names, one per language button made below.
        langName.ar_langName = new[] { "한국어", "English", "Español", "Français", "Deutsch", "日本語", "简体中文", "繁體中文", "Русский", "Bahasa Indonesia", "Português", "ไทย", "Tiếng Việt" };
        button("bt_prev", main.transform, gm.prevStage);
        button("bt_next", main.transform, gm.nextStage);
        // ui_setStage reads this label, and host's type command fills it.
        Text typed = text("input", main.transform, null);
        ui_setStage setStage = null;
        setStage = button("bt_setStage", main.transform, () => setStage.OnClick()).gameObject.AddComponent<ui_setStage>();
        setStage.tx = typed;
        button("bt_resetAll", main.transform, gm.resetAll);
        ui("gameCenter", main.transform).AddComponent<iosOnly>().bl_destroy = true;

        GameObject noAds = panel("noAds", main.transform, false);
        ui_noads noAdsPanel = noAds.AddComponent<ui_noads>();
        noAds.AddComponent<androidEscapeGbj>();
        text("tx_title", noAds.transform, "no_ads");
        purchases.ar_tx_price = new[] { text("tx_price", noAds.transform, null) };
        button("bt_purchase", noAds.transform, noAdsPanel.purchase);
        button("bt_close", noAds.transform, () => ui_manager.close("main/noAds"));

        GameObject skin = panel("skin", main.transform, false);
        skin.AddComponent<androidEscapeGbj>();
        // Each iteration declares its own item, so every skin button calls its own skin_list.
        for (int i = 0; i < 3; i++)
        {
            skin_list item = null;
            item = button("skin" + i, skin.transform, () => item.onClick()).gameObject.AddComponent<skin_list>();
        }

        GameObject lang = panel("lang", main.transform, false);
        ui_lang langPanel = lang.AddComponent<ui_lang>();
        lang.AddComponent<androidEscapeGbj>();
        for (int i = 0; i < 13; i++)
        {
            // Copying i gives each lambda its own index; capturing i would leave every button with
            // the loop's final value, 13.
            int n = i;
            button("bt_" + i, lang.transform, () => langPanel.setLang(n));
        }

        GameObject game = panel("game", root, false);
        ui_game uiGame = game.AddComponent<ui_game>();
        // An empty array, so ui_game gets no time-race objects.
        uiGame.ar_timeRaceObj = new GameObject[0];
        androidEscapeFunc gameBack = game.AddComponent<androidEscapeFunc>();
        gameBack.func = new UnityEvent();
        gameBack.func.AddListener(uiGame.pause);
        stageBar bar = ui("stageBar", game.transform).AddComponent<stageBar>();
        GameObject fill = ui("bar", bar.transform);
        // stageBar drives the bar child's RectTransform and Image; the tx_balls label doubles as
        // the bar's ball count.
        bar.bar = (RectTransform)fill.transform;
        bar.bar_img = fill.AddComponent<Image>();
        Text balls = text("tx_balls", game.transform, null);
        balls.gameObject.AddComponent<tx_balls>().tx = balls;
        bar.tx_ballNum = balls;
        bar.tx_ballNum2 = text("tx_ballIcon", game.transform, null);
        // The pause button is stored as gbj_unPause and the paused group starts inactive; its
        // escape handler presses resume.
        uiGame.gbj_unPause = button("bt_pause", game.transform, uiGame.pause).gameObject;
        uiGame.gbj_pause = ui("paused", game.transform);
        uiGame.gbj_pause.SetActive(false);
        Button resume = button("bt_resume", uiGame.gbj_pause.transform, uiGame.unPause);
        uiGame.gbj_pause.AddComponent<androidEscapeBt>().bt_target = resume;

        GameObject over = panel("over", game.transform, false);
        ui_over uiOver = over.AddComponent<ui_over>();
        androidEscapeBt overBack = over.AddComponent<androidEscapeBt>();
        text("tx_title", over.transform, "game_over");
        bt_revive revive = null;
        // The button later also gets uiFlash.flash, so a click runs revive.onClick first and then
        // the flash.
        Button reviveButton = button("bt_revive", over.transform, () => revive.onClick());
        revive = reviveButton.gameObject.AddComponent<bt_revive>();
        rewardIsReadyChecker ready = reviveButton.gameObject.AddComponent<rewardIsReadyChecker>();
        ready.bt = reviveButton;
        // rewardIsReadyChecker gets the button, freeIfPurchaseNoAds, and three children: normal,
        // loading and wifi.
        ready.freeIfPurchaseNoAds = true;
        ready.normal = text("normal", reviveButton.transform, "revive").gameObject;
        ready.loading = ui("loading", reviveButton.transform);
        ready.wifi = ui("wifi", reviveButton.transform);
        uiOver.gbj_revive = reviveButton.gameObject;
        // Replay calls setStMain, and escape on the over panel presses replay.
        Button replay = button("bt_replay", over.transform, gm.setStMain);
        text("tx", replay.transform, "replay");
        uiOver.gbj_replay = replay.gameObject;
        overBack.bt_target = replay;

        GameObject clear = panel("clear", root, false);
        androidEscapeBt clearBack = clear.AddComponent<androidEscapeBt>();
        text("tx_title", clear.transform, "clear");
        Text clearScore = text("tx_score", clear.transform, null);
        clearScore.gameObject.AddComponent<tx_score>().tx = clearScore;
        Text clearBalls = text("tx_balls", clear.transform, null);
        clearBalls.gameObject.AddComponent<tx_balls>().tx = clearBalls;
        // Next on the clear panel also calls setStMain, and escape presses it.
        clearBack.bt_target = button("bt_next", clear.transform, gm.setStMain);
        text("tx", clearBack.bt_target.transform, "next");

        GameObject rate = panel("pop_rate", root, false);
        androidEscapeBt rateBack = rate.AddComponent<androidEscapeBt>();
        text("tx", rate.transform, "rate_msg");
        // Rate calls setWasRate before closing the pop-up; later only closes it.
        text("tx", button("bt_rate", rate.transform, () => { gm.setWasRate(); ui_manager.close("pop_rate"); }).transform, "rate");
        rateBack.bt_target = button("bt_later", rate.transform, () => ui_manager.close("pop_rate"));
        text("tx", rateBack.bt_target.transform, "later");

        // A plain element rather than a Panel. Its pop child holds a label and two buttons that
        // report index 0 or 1 to pop_message.
        GameObject message = ui("message", root);
        pop_message popMessage = message.AddComponent<pop_message>();
        popMessage.pop = ui("pop", message.transform);
        popMessage.tx = text("tx", popMessage.pop.transform, null);
        popMessage.ar_bt = new GameObject[2];
        popMessage.ar_tx_bt = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            int n = i;
            Button bt = button("bt" + i, popMessage.pop.transform, () => popMessage.OnClick(n));
            popMessage.ar_bt[i] = bt.gameObject;
            popMessage.ar_tx_bt[i] = text("tx", bt.transform, null);
        }
        // Escape on the pop-up presses the first button.
        popMessage.pop.AddComponent<androidEscapeBt>().bt_target = popMessage.ar_bt[0].GetComponent<Button>();

        GameObject quit = ui("quit", root);
        // The quit prompt starts inactive and is handed to main's androidEscapeQuitOpen; yes calls
        // Application.Quit and no hides it again.
        quit.SetActive(false);
        quit.AddComponent<androidOnly>();
        quit.AddComponent<androidEscapeGbj>();
        text("tx", quit.transform, "quit_msg");
        text("tx", button("bt_yes", quit.transform, Application.Quit).transform, "yes");
        text("tx", button("bt_no", quit.transform, () => quit.SetActive(false)).transform, "no");
        quitOpen.gbj_quit = quit;

        GameObject flash = ui("flash", root);
        ui_flash uiFlash = flash.AddComponent<ui_flash>();
        uiFlash.img = flash.AddComponent<Image>();
        // The flash image starts white and fully transparent.
        uiFlash.img.color = new Color(1, 1, 1, 0);
        reviveButton.onClick.AddListener(uiFlash.flash);
    }
}
