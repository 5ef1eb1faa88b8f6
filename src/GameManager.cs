/*
 * Central controller holding the singleton, stage progress kept in PlayerPrefs, and two state
 * machines: st_game for the main, game and clear screens, and st_play for the over popup. Update
 * moves the pointer from mouse drags within a band around the camera. FixedUpdate scrolls the
 * camera toward map.goal, pulls every ball toward the pointer, detects game over and asks map to
 * build terrain and traps ahead. Entering main resets the stage through co_reset, and checkGameMat
 * picks the stage materials that Ball, Box and GeneBlock index by type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ez.Pooly;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject lightForShadow;
    /// <summary>
    /// ar_typeMat is the full palette set in the inspector; ar_gameTypeMat is the per-stage subset
    /// built by checkGameMat, and every type index in play refers to the subset.
    /// </summary>
    public Material[] ar_typeMat;          public static List<Material> ar_gameTypeMat = new List<Material>();
    public Mesh[] ar_boxMesh;

    #region SAVE_VARIABLE
    /// <summary>
    /// The next stage to play, written on clear; Awake lifts bestStage to it when bestStage is
    /// lower.
    /// </summary>
    public int savedStage     { get { return PlayerPrefs.GetInt("savedStage", 1); }       set { PlayerPrefs.SetInt("savedStage", value); } }
    /// <summary>
    /// Clamped to at least 1, and every write rebuilds the stage materials, so a stage change also
    /// changes the colors in play.
    /// </summary>
    public int bestStage      { get { return PlayerPrefs.GetInt("bestStage", 1); }        set { int n = value; if (n < 1) n = 1; PlayerPrefs.SetInt("bestStage", n);
            checkGameMat(); } }
    public int totalScore     { get { return PlayerPrefs.GetInt("totalScore", 0); }        set { PlayerPrefs.SetInt("totalScore", value); } }
    public bool wasRate { get { return PlayerPrefs.GetInt("wasRate", 0) == 1; } set { PlayerPrefs.SetInt("wasRate", value ? 1 : 0); } }
    #endregion



    #region ENUM
    public enum en_game { idle, main, game, clear }
    public enum en_play { play, over }
    #endregion

    //private on inspector
    bool loaded;
    /// <summary>
    /// Set on entering clear and consumed on the next entry to main, where it advances bestStage.
    /// </summary>
    bool cleared;
    en_game _st_game; public en_game st_game
    {
        get { return _st_game; }
        set
        {
            // Assigning the current state again does nothing, so each case below runs once per
            // transition.
            if (_st_game == value)
                return;
            _st_game = value;
            switch (_st_game)
            {
                case en_game.main:
                    usedRevive = false;
                    bool adrequest = true;

                    if (cleared)
                    {
                        cleared = false;
                        // bestStage rises only on the return to main after a clear; the setter
                        // rebuilds the materials before resetGame spawns balls.
                        bestStage++;

                        if (wasRate == false)
                        {
                            //rate 팝업
                            if ((bestStage % 10) == 1)
                            {
                                // Without a rating yet, stages 11, 21, 31 and so on open the rate
                                // popup in place of an interstitial ad, since 21 % 10 is 1.
                                adrequest = false;
                                ui_manager.open("pop_rate");
                            }
                        }
                    }

                    if (!loaded)
                    {
                        // The first entry to main, from Start, never shows an ad.
                        loaded = true;
                        adrequest = false;
                    }
                    else
                    {

                    }

                    //광고
                    if (adrequest)
                        ads_manager.showInterstitial();

                    ui_manager.close("game");
                    ui_manager.close("clear");
                    ui_manager.open("main");
                    resetGame();
                    // Puts st_play back to play so an earlier over state does not carry into the
                    // new run.
                    st_play = en_play.play;
                    break;
                case en_game.game:
                    // Restarts the count of empty steps for the new run.
                    overCount = 0;
                    ui_manager.close("main");
                    ui_manager.open("game");
                    break;
                case en_game.clear:
                    // Analytics event for stages 1 to 15, then every tenth stage up to 50.
                    if (bestStage <= 15)
                    {
                        renveria_igaworks.firstTimeExperience("stage_" + bestStage.ToString());
                    }
                    else if (bestStage <= 50 && (bestStage % 10) == 0)
                    {
                        renveria_igaworks.firstTimeExperience("stage_" + bestStage.ToString());
                    }
                    

                    ui_manager.close("game");
                    ui_manager.open("clear");
                    // Saves the following stage; bestStage itself advances later, on entering
                    // main.
                    savedStage = bestStage + 1;
                    // Score gains one point per ball alive at the moment of clear.
                    totalScore += Ball.ar_instance.Count;

                    PopEffects.Vibrate(MoreMountains.NiceVibrations.HapticTypes.Success);
                    // map and every ball switch to zero gravity for the clear effect; Ball.Update
                    // keeps those balls alive while the state is clear.
                    map.instance.noGravity();
                    foreach (Ball b in Ball.ar_instance)
                    {
                        b.SendMessage("noGravity");
                    }
                    service_manager.instance.reportScore_clear();

                    cleared = true;
                    break;
            }
        }
    }
    en_play _st_play;
    public en_play st_play
    {
        get { return _st_play; }
        set
        {
            if (_st_play != value)
            {
                _st_play = value;
                switch (_st_play)
                {
                    case en_play.play:
                        break;
                    // Over opens the over popup; play has no side effect.
                    case en_play.over:
                        ui_manager.open("game/over");
                        break;
                }
            }
        }
    }

    bool bl_drag;
    Vector3 drag_prev_pos;
    Vector3 drag_spos;
    Vector3 pointer_spos;
    public Transform pre_ball;
    /// <summary>
    /// Gathers physics time while the mouse stays within 10 pixels of its last position and resets
    /// on any larger move.
    /// </summary>
    float holdTimer;
    float holdTime;
    
    /// <summary>
    /// Consecutive empty physics steps: counts 0, 1 and 2 each rise by one, so over fires on the
    /// fourth empty step in a row.
    /// </summary>
    int overCount;
    /// <summary>
    /// Scale applied to each ball's pull toward the pointer.
    /// </summary>
    float rPower = 15;
    void Awake()
    {
        Application.targetFrameRate = 60;
        instance = GetComponent<GameManager>();
        // Keeps best stage from falling behind the saved next stage: saved 7 with best 6 lifts
        // best to 7.
        if (bestStage < savedStage)
            bestStage = savedStage;
    }
    void Start()
    {
        checkGameMat();
        st_game = en_game.main;
    }
    void Update()
    {
        // Paused or near-frozen time skips input entirely.
        if (Time.timeScale < 0.1f)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            drag_spos = Input.mousePosition;
            pointer_spos = pointer.tr.position;

            drag_prev_pos = Input.mousePosition;
        }

        // Mouse movement since the last Update; drag_prev_pos is refreshed at the end of every
        // Update, held or not.
        Vector3 preDelta = Input.mousePosition - drag_prev_pos;
        Vector3 _tpos = pointer.tr.position;

        if (Input.GetMouseButton(0))
        {
            // Screen y maps to world z at 0.02 units per pixel, so a 100-pixel swipe moves the
            // pointer 2 units.
            _tpos = pointer.tr.position + new Vector3(preDelta.x, 0, preDelta.y) * 0.02f;
        }
        else
        {

        }

        float camz = 8;
        float camz_d = -7;
        // Pointer z stays between 7 behind and 8 ahead of the camera.
        if (_tpos.z < CameraRig.instance.transform.position.z + camz_d)
        {
            _tpos = new Vector3(_tpos.x, _tpos.y, CameraRig.instance.transform.position.z + camz_d);
        }
        else if (_tpos.z > CameraRig.instance.transform.position.z + camz)
        {
            _tpos = new Vector3(_tpos.x, _tpos.y, CameraRig.instance.transform.position.z + camz);
        }

        float zp = _tpos.z - CameraRig.instance.transform.position.z;
        // Allowed half-width grows with distance ahead: 4.6 at zp 8 and 3.1 at zp -7.
        float xlimitValue = 3.8f + zp * 0.1f;


        if (_tpos.x < -xlimitValue)
            _tpos = new Vector3(-xlimitValue, _tpos.y, _tpos.z);
        else if (_tpos.x > xlimitValue)
            _tpos = new Vector3(xlimitValue, _tpos.y, _tpos.z);
        pointer.tr.position = _tpos;
        drag_prev_pos = Input.mousePosition;
    }
    void FixedUpdate()
    {
        float forwardValue = 2.4f;

        // The camera keeps scrolling through clear but stops while over is showing.
        if ((st_game == en_game.game || st_game == en_game.clear) && st_play == en_play.play)
        {
            // Each step advances by 2.4 times map.camSpeed times fixedDeltaTime; once that would
            // pass goal + 1 the camera pins there and the pointer is no longer carried.
            float zval = CameraRig.instance.transform.position.z + forwardValue * map.instance.camSpeed * Time.fixedDeltaTime;
            if (map.instance.goal + 1 <= zval)
            {
                CameraRig.instance.transform.position = new Vector3(0, 1, map.instance.goal + 1);
            }
            else
            {
                CameraRig.instance.transform.position = new Vector3(0, 1, zval);
                // Carrying the pointer and its drag start with the camera keeps the pointer at the
                // same screen spot as the track scrolls.
                pointer.tr.position += new Vector3(0, 0, forwardValue * map.instance.camSpeed) * Time.fixedDeltaTime;
                pointer_spos += new Vector3(0, 0, forwardValue * map.instance.camSpeed) * Time.fixedDeltaTime;
            }
        }

        if (st_game == en_game.game && st_play == en_play.play)
        {
            if (Input.GetMouseButton(0))
            {
                // drag_prev_pos was refreshed by the last Update, so this measures movement since
                // that frame.
                if ((Input.mousePosition - drag_prev_pos).magnitude < 10)
                {
                    holdTimer += Time.fixedDeltaTime;
                }
                else
                {
                    holdTimer = 0;
                }

                // Holding still gathers the flock: within 1.5 units the pull is a fixed 2 beyond
                // 0.6 units, and closer balls get a doubled offset plus an upward 1.2 that lifts
                // them; farther balls are capped at 2.
                if (holdTimer > holdTime)
                {
                    foreach (Ball b in Ball.ar_instance)
                    {
                        Vector3 v = new Vector3(pointer.tr.position.x - b.transform.position.x, 0, pointer.tr.position.z - b.transform.position.z);

                        if (v.magnitude < 1.5f)
                        {
                            if (v.magnitude > 0.6f)
                            {
                                v = v.normalized * 2f;
                            }
                            else
                            {
                                v = v * 2 + new Vector3(0, 1.2f, 0);
                            }
                        }
                        else
                        {
                            float maxV = 2;
                            if (v.magnitude > maxV)
                                v = v.normalized * maxV;
                        }

                        // A ball nearly at rest gets a struggle kick, which Ball rate-limits.
                        if (b.rigid.velocity.magnitude < 0.2f)
                        {
                            b.struggle();
                        }

                        v *= rPower;

                        // With a full pull of 2 times 15 and a 0.02 s step, the force is 30 × 0.02
                        // × 50 = 30 here, against a factor of 60 in the dragging branch.
                        b.rigid.AddForce(v * Time.fixedDeltaTime * 50);
                    }
                }
                else
                {
                    // While dragging, every ball is pulled straight toward the pointer, its
                    // horizontal offset capped at length 2.
                    foreach (Ball b in Ball.ar_instance)
                    {
                        Vector3 v = new Vector3(pointer.tr.position.x - b.transform.position.x, 0, pointer.tr.position.z - b.transform.position.z);
                        float maxV = 2;

                        if (v.magnitude > maxV)
                            v = v.normalized * maxV;

                        if (b.rigid.velocity.magnitude < 0.2f)
                        {
                            b.struggle();
                        }

                        v *= rPower;
                        b.rigid.AddForce(v * Time.fixedDeltaTime * 60);
                    }
                }
            }

            // Only reached while the game state is game and play is play, so clearing or an open
            // over popup pauses the count.
            if (st_game == en_game.game && Ball.ar_instance.Count <= 0)
            {
                if (overCount > 2)
                    st_play = en_play.over;
                else
                    overCount++;
            }
            else
            {
                overCount = 0;
            }

            // map builds more terrain once the camera is within 15 of make_z.
            if (CameraRig.instance.transform.position.z >= map.instance.make_z - 15)
            {
                map.instance.makeMap();
            }
            // Traps spawn each time the camera reaches trapPointZ, except in the last 8 units
            // before the goal; setNextTrapPoint moves the threshold forward.
            if (CameraRig.instance.transform.position.z >= map.instance.trapPointZ)
            {
                if (CameraRig.instance.transform.position.z < map.instance.goal - 8)
                {
                    map.instance.makeTrap();
                    map.instance.setNextTrapPoint();
                }
            }
        }
    }
    public void startGame()
    {
        instance.st_game = en_game.game;
    }
    public void setStMain()
    {
        st_game = en_game.main;
    }
    public void clear()
    {
        st_game = en_game.clear;
    }
    public void resetGame()
    {
        StartCoroutine(co_reset());
    }
    public void prevStage()
    {
        // The bestStage setter clamps to 1 and rebuilds the materials before the reset spawns
        // balls.
        bestStage--;
        resetGame();
    }
    public void nextStage()
    {
        bestStage++;
        resetGame();
    }
    public void setStage(int n)
    {
        bestStage = n;
        resetGame();
    }
    /// <summary>
    /// True until the first co_reset, which has no balls or moved camera to clear.
    /// </summary>
    bool firstReset = true;
    public void setWasRate()
    {
        wasRate = true;
    }
    IEnumerator co_reset()
    {
        map.instance.setNextTrapPoint();

        if (firstReset)
        {
            firstReset = false;

            map.instance.reset();
            yield return new WaitForEndOfFrame();
            makeStartingBalls();
        }
        else
        {
            CameraRig.instance.reset();
            foreach (Ball b in Ball.ar_instance)
            {
                b.remove();
            }
            // Ball.remove despawns at the end of the frame, so this wait lets those despawns
            // finish before the map is rebuilt.
            yield return new WaitForEndOfFrame();

            map.instance.reset();
            yield return new WaitForEndOfFrame();
            pointer.instance.reset();
            // The flock starts each stage on type 0, matching setType(0) in makeStartingBalls.
            Ball.allType = 0;

            makeStartingBalls();
        }
    }


    private void makeStartingBalls()
    {
        checkGameMat();
        for (int i = 0; i < PopEffects.fullBallNum; i++)
        {
            // Balls drop in a cluster of radius 2 around (0, 2, 5).
            Transform tr = Pooly.Spawn(pre_ball, Random.insideUnitSphere * 2f + new Vector3(0, 2, 5), Quaternion.identity);
            tr.SendMessage("setType", 0);
        }

    }

    public void resetAll()
    {
        // Deletes every saved key, so saved and best stage fall back to 1 and score to 0 through
        // the property defaults.
        PlayerPrefs.DeleteAll();
        checkGameMat();
        resetGame();
    }
    [HideInInspector]
    public bool usedRevive;
    public void revive()
    {
        usedRevive = true;
        // Revive despawns every checkpoint in the scene, drops 50 balls of the current type just
        // above the camera rig and resumes play.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("checkPoint");
        for (int i = gos.Length - 1; i > -1; i--)
        {
            Pooly.Despawn(gos[i].transform);
        }
        for (int i = 0; i < 50; i++)
        {
            Transform tr = Pooly.Spawn(pre_ball, Random.insideUnitSphere * 2f + CameraRig.instance.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            tr.SendMessage("setType", Ball.allType);
        }


        st_play = en_play.play;
        ui_manager.close("game/over");
    }
    void checkGameMat()
    {
        // A new list is assigned, and the palette is copied so the removals below leave ar_typeMat
        // intact.
        ar_gameTypeMat = new List<Material>();
        List<Material> tlist = new List<Material>();
        for (int i = 0; i < ar_typeMat.Length; i++)
        {
            tlist.Add(ar_typeMat[i]);
        }

        // Stages 1 and 2 use one color, every tenth stage three, all others two.
        int tn = 2;
        if (bestStage <= 2)
            tn = 1;
        else if (bestStage % 10 == 0)
            tn = 3;

        for (int i = 0; i < tn; i++)
        {
            // Each pick is removed, so the colors differ; stage 4 with a palette of 5 takes index
            // 4, then (4+4-1) % 4 = 3 from the four left.
            int n = (bestStage + bestStage * i - i) % tlist.Count;

            ar_gameTypeMat.Add(tlist[n]);
            tlist.RemoveAt(n);
        }
    }
}
