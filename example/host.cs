/*
 * Drives the game from text. start builds and loads the game scene and initialises RuntimeManager.
 * Each run call then parses one command, sets Input, screen, network or UI state, advances whole
 * frames and answers with a one-line status. Pointer commands share the static Input fields, so
 * press, move, drag and release can be chained across calls. The canvas lookup works only after
 * start has loaded the scene, and status reads managers that the scene creates.
 */
using System;
using System.Globalization;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads the "game" scene, runs frames and turns typed commands into input.
/// </summary>
public static class host
{
    /// <summary>
    /// Canvas paths whose visibility status reports; each must exist under the ui object, because
    /// status calls gameObject on the Find result without a null check.
    /// </summary>
    static string[] panels = { "main", "main/noAds", "main/skin", "main/lang", "game", "game/paused", "game/over", "clear", "pop_rate", "message/pop", "quit" };

    public static void start()
    {
        // Registered under the same name that LoadScene is given next.
        SceneManager.builders["game"] = scene_game.build;
        SceneManager.LoadScene("game");
        RuntimeManager.Init();
    }

    public static Transform canvas
    {
        // The first root object named ui; First throws if the scene has not been built yet.
        get { return Engine.objects.First(o => o.name == "ui" && o.transform.parent == null).transform; }
    }

    static void frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Sets both down and held at the given point and runs one frame; callers clear mouseHeld
    /// afterwards to release.
    /// </summary>
    static void press(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseDown = true;
        Input.mouseHeld = true;
        frames(1);
    }

    public static string run(string line)
    {
        // Empty entries are dropped, so repeated spaces are ignored. A blank line gives no words
        // and falls through to the help text.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument throws IndexOutOfRangeException and a non-numeric one throws
        // FormatException; neither is caught here.
        Func<int, float> number = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w.Length == 0 ? "" : w[0])
        {
            // A press frame followed by a release frame at the same point.
            case "tap":
                press(number(1), number(2));
                Input.mouseHeld = false;
                frames(1);
                break;
            case "press":
                press(number(1), number(2));
                break;
            case "move":
                Input.mousePosition = new Vector3(number(1), number(2), 0);
                frames(1);
                break;
            case "release":
                Input.mouseHeld = false;
                frames(1);
                break;
            case "drag":
                // mouseDown is raised only when nothing was held, so a drag after press continues
                // that hold instead of starting a new one.
                Input.mouseDown = !Input.mouseHeld;
                Input.mouseHeld = true;
                for (int i = 0; i < (int)number(3); i++)
                {
                    // The offset is split into N equal steps, one per frame: drag 0 100 4 moves 25
                    // units in each of 4 frames. An N of 0 runs no frame and divides nothing.
                    Input.mousePosition += new Vector3(number(1), number(2), 0) / (int)number(3);
                    frames(1);
                }
                break;
            case "click":
                // Looks up PATH under the canvas; a missing, buttonless or inactive target returns
                // a message and runs no frame.
                Button bt = canvas.Find(w[1])?.GetComponent<Button>();
                if (bt == null || !bt.gameObject.activeInHierarchy)
                    return "no button to click at " + w[1];
                // Both the press frame and the frame after the click run with the pointer reported
                // over UI at the current position; the flag is cleared afterwards.
                EventSystem.current.pointerOverUI = true;
                press(Input.mousePosition.x, Input.mousePosition.y);
                Input.mouseHeld = false;
                try
                {
                    // onClick is invoked directly. A listener's exception is only logged, so the
                    // next frame still runs and the UI flag is still cleared.
                    bt.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                frames(1);
                EventSystem.current.pointerOverUI = false;
                break;
            case "type":
                // Writes straight into the Text without running a frame; the words after PATH are
                // rejoined with single spaces.
                canvas.Find(w[1]).GetComponent<Text>().text = string.Join(" ", w.Skip(2));
                break;
            case "key":
                // Whatever word follows, the key sent is Escape.
                Input.keyDown = KeyCode.Escape;
                frames(1);
                break;
            case "frames":
                frames((int)number(1));
                break;
            case "net":
                // Any word other than off counts as on.
                Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "background":
            case "foreground":
                // Both commands broadcast OnApplicationPause, with true for background and false
                // for foreground.
                Engine.broadcast("OnApplicationPause", w[0] == "background");
                break;
            case "screen":
                Screen.width = (int)number(1);
                Screen.height = (int)number(2);
                // SAFE_H defaults to the full height, and the safe area is centred vertically:
                // screen 1080 1920 1800 gives y 60 and height 1800.
                float safe = w.Length > 3 ? number(3) : Screen.height;
                Screen.safeArea = new Rect(0, (Screen.height - safe) / 2, Screen.width, safe);
                frames(1);
                break;
            case "show":
                return show(w[1]);
            // Changes nothing and falls through to the status line.
            case "state":
                break;
            default:
                return "commands: tap X Y, press X Y, move X Y, release, drag DX DY N, click PATH, type PATH TEXT, key escape, frames N, net on|off, background, foreground, screen W H [SAFE_H], show PATH, show camera, state, quit";
        }
        return status();
    }

    /// <summary>
    /// camera reports the inner camera's field of view and viewport. Other paths report visibility
    /// plus any Text and Image details, with line breaks escaped so the answer stays on one line.
    /// </summary>
    static string show(string path)
    {
        if (path == "camera")
        {
            Camera cam = CameraRig.instance.innerCam.GetComponent<Camera>();
            return FormattableString.Invariant($"camera: field of view {cam.fieldOfView:0.0} | viewport x {cam.rect.x:0.###} y {cam.rect.y:0.###} width {cam.rect.width:0.###} height {cam.rect.height:0.###}");
        }
        Transform t = canvas.Find(path);
        if (t == null)
            return "nothing at " + path;
        string shown = path + ": " + (t.gameObject.activeInHierarchy ? "shown" : "hidden");
        Text tx = t.GetComponent<Text>();
        if (tx != null)
            shown += " | text \"" + tx.text.Replace("\n", "\\n") + "\" font " + (tx.font?.name ?? "none");
        Image img = t.GetComponent<Image>();
        if (img != null)
            shown += FormattableString.Invariant($" | sprite {img.sprite?.name ?? "none"} colour {img.color.r:0.##} {img.color.g:0.##} {img.color.b:0.##} alpha {img.color.a:0.##}");
        return shown;
    }

    public static string status()
    {
        GameManager gm = GameManager.instance;
        Transform ui = canvas;
        // Uses activeInHierarchy, so a child panel is listed only if all its parents are active
        // too.
        string open = string.Join(" ", panels.Where(p => ui.Find(p).gameObject.activeInHierarchy));
        return FormattableString.Invariant($"frame {Engine.frameCount} | stage {gm.bestStage} | {gm.st_game} {gm.st_play} | balls {Ball.ar_instance.Count} | score {gm.totalScore} | camera z {CameraRig.instance.transform.position.z:0.0} goal {map.instance.goal:0.0} | pointer {pointer.tr.position} | open: {open}");
    }
}
