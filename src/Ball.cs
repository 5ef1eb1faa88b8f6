/*
 * Physics ball that the player herds toward the pointer. Each live ball adds itself to the static
 * ar_instance list when spawned and removes itself when despawned, and GameManager, Box and
 * GeneBlock loop over that list to steer or recolor the whole flock. A ball's type indexes
 * GameManager.ar_gameTypeMat for its material, while the static allType holds the type the flock
 * currently shares. A ball leaves play by popping with an effect, by falling behind ballDestroyer
 * or below y -10, or through remove at the end of a frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ez.Pooly;
using MoreMountains.NiceVibrations;

public class Ball : MonoBehaviour
{
    public Material mat_highLight;
    public Rigidbody rigid;
    public MeshRenderer meshRenderer;
    public MeshFilter meshFilter;
    /// <summary>
    /// Spawn position captured in Awake; reset moves the ball back here.
    /// </summary>
    Vector3 spos;
    public int type;
    public Transform pre_ef_pop;
    /// <summary>
    /// Guards pop and popEmpty so a ball spawns one effect and one despawn even if several
    /// collisions arrive before the pool takes it; OnSpawned clears it.
    /// </summary>
    bool despawned;
    /// <summary>
    /// Every currently spawned ball, kept in step by OnSpawned and OnDespawned.
    /// </summary>
    public static List<Ball> ar_instance = new List<Ball>();
    /// <summary>
    /// Seconds until struggle may fire again; Update counts it down and clamps it at -1, so any
    /// value at or below 0 means ready.
    /// </summary>
    public float struggleCoolTime = -1;
    public static int _allType = 0;
    /// <summary>
    /// Wraps to 0 once past the last material index: with three game materials, assigning 3 stores
    /// 0. Box and GeneBlock increment this on a rainbow hit.
    /// </summary>
    public static int allType       { get { return _allType; }              set { int n = value; if (n > GameManager.ar_gameTypeMat.Count - 1) n = 0; _allType = n; } }
    void OnSpawned()
    {
        // Pooled objects are reused, so skin, motion and gravity are restored on every spawn.
        meshFilter.mesh = skin_manager.currentSkin;
        despawned = false;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.useGravity = true;
        ar_instance.Add(GetComponent<Ball>());
    }
    void OnDespawned()
    {
        // Parks the ball high and behind the track with zeroed motion; drag 1 undoes the drag 0
        // set by noGravity.
        rigid.drag = 1;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        transform.position = new Vector3(0, 50, -50);
        ar_instance.Remove(GetComponent<Ball>());
        // Stops a running highlight or removal coroutine so it cannot act on the object once it is
        // reused.
        StopAllCoroutines();
    }
    void Awake()
    {
        spos = transform.position;
    }
    void Update()
    {
        if (transform.position.z < ballDestroyer.tr.position.z || transform.position.y < -10)
        {
            // During clear, balls flung by noGravity may drift past the bounds without being
            // despawned.
            if (GameManager.instance.st_game != GameManager.en_game.clear)
                Pooly.Despawn(transform);
        }
        struggleCoolTime -= Time.deltaTime;
        if (struggleCoolTime < -1)
            struggleCoolTime = -1;
    }
    public void checkSkin()
    {
        meshFilter.mesh = skin_manager.currentSkin;
    }

    public void pop()
    {
        int r = Random.Range(0, 2);
        if (r == 1)
            PopEffects.Vibrate(HapticTypes.MediumImpact);
        else
        {
            PopEffects.Vibrate(HapticTypes.MediumImpact);
        }

        if (despawned) return;
        despawned = true;

        // Effect lands within 0.1 of the ball horizontally but at the fixed floor height 0.55.
        Vector3 v = Random.insideUnitSphere * 0.1f + transform.position;

        PopEffects.SpawnPop(new Vector3(v.x, 0.55f, v.z), type);
        Pooly.Despawn(transform);
    }
    public void popEmpty()
    {
        int r = Random.Range(0, 2);
        if (r == 1)
            PopEffects.Vibrate(HapticTypes.MediumImpact);
        else
        {
            PopEffects.Vibrate(HapticTypes.MediumImpact);
        }

        if (despawned) return;
        despawned = true;


        Vector3 v = Random.insideUnitSphere * 0.1f + transform.position;

        // Same path as pop, but spawns the empty pop variant.
        PopEffects.popEmpty(new Vector3(v.x, 0.55f, v.z), type);
        Pooly.Despawn(transform);
    }
    public void noGravity()
    {
        // Stage-clear effect: the ball floats free with no drag and a random spin, and takes a
        // random type so the flock shows mixed colors.
        rigid.useGravity = false;
        rigid.drag = 0;
        rigid.velocity = Random.insideUnitSphere * 5;
        rigid.angularVelocity = Random.insideUnitSphere * 5;

        setType(Random.Range(0, GameManager.ar_gameTypeMat.Count));
    }
    public void struggle()
    {
        // Fires at most once per 0.6 s; the impulse is a random push of 50 to 100 plus an upward
        // 200 to 300, kicking a stalled ball loose.
        if (struggleCoolTime <= 0)
        {
            struggleCoolTime = 0.6f;
            rigid.AddForce(Random.onUnitSphere * Random.Range(50f, 100f) + new Vector3(0, Random.Range(200f, 300f), 0));
        }
    }
    public void setupForPlusSpawn()
    {
        // Throws a new ball outward at up to 10 horizontally and 3 to 20 upward.
        Vector3 v = Random.insideUnitSphere * 10f;
        rigid.velocity = new Vector3(v.x, Random.Range(3f, 20f), v.z);

        StartCoroutine(co_highLight());
    }
    IEnumerator co_highLight()
    {
        float highlightTime = 3;
        float highlightTimer = highlightTime;
        float whiteValue = 5f;

        while (highlightTimer > 0)
        {
            // The timer drops at twice real time, so the 3-unit highlight lasts about 1.5 s.
            highlightTimer -= Time.deltaTime * 2;

            float r = highlightTimer / highlightTime;

            Color ocolor = GameManager.ar_gameTypeMat[allType].color;
            // Blends from the shared allType color toward an over-bright white of 5 by r, which
            // falls from 1 to 0; at r 0.5 a red (1,0,0) gives (3, 2.5, 2.5).
            Color tcolor = ocolor + (new Color(whiteValue, whiteValue, whiteValue) - ocolor) * r;

            mat_highLight.color = new Color(tcolor.r, tcolor.g, tcolor.b, 1);
            meshRenderer.material = mat_highLight;

            yield return new WaitForEndOfFrame();
        }

        setOriginMat();
    }
    public void setType(int n)
    {
        type = n;

        setOriginMat();
    }
    public void setOriginMat()
    {
        // type must be a valid index into the current ar_gameTypeMat, which GameManager rebuilds
        // whenever the stage changes.
        meshRenderer.material = GameManager.ar_gameTypeMat[type];
    }
    public void reset()
    {
        transform.position = spos;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
    }

    public void remove()
    {
        StartCoroutine(co_remove());
    }
    IEnumerator co_remove()
    {
        // Despawning waits until the end of the frame, so a caller such as co_reset can finish its
        // foreach over ar_instance, which OnDespawned edits.
        yield return new WaitForEndOfFrame();
        Pooly.Despawn(transform);
    }
}
