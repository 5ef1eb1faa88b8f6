/*
 * Breakable colored block that reacts when a ball of its own type hits it, or any ball when its
 * type is negative, which is the rainbow case. A rainbow hit advances Ball.allType and repaints
 * every live ball. Any accepted hit plays a destroy effect, spawns one extra highlighted ball and
 * pops the block. fallTrap also calls pop with must set, and Update despawns blocks left behind
 * the destroyer line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ez.Pooly;

public class Box : MonoBehaviour
{

    public MeshFilter meshFilter;
    public MeshCollider meshCollider;
    public MeshRenderer meshRenderer;
    public Transform ef_destroy;
    public Transform ef_plus;
    public Rigidbody rigid;
    /// <summary>
    /// A negative value means rainbow: the block cycles colors and accepts any ball; otherwise it
    /// indexes ar_gameTypeMat.
    /// </summary>
    int type;
    /// <summary>
    /// Set on the first accepted hit, so a burst of ball contacts triggers the reward once per
    /// spawn.
    /// </summary>
    bool recover;
    bool despawned;
    void OnSpawned()
    {
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.useGravity = true;
        despawned = false;
        recover = false;
    }
    void OnDespawned()
    {
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        StopAllCoroutines();
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "ball")
        {
            // Mismatched colors just bounce: a type 3 block ignores a type 1 ball, while type -1
            // skips this check.
            if (coll.gameObject.GetComponent<Ball>().type != type && type >= 0)
                return;

            if (!recover)
            {
                recover = true;

                if (type == -1)
                {
                    Ball.allType++;

                    for (int i = 0; i < Ball.ar_instance.Count; i++)
                    {
                        Ball.ar_instance[i].setType(Ball.allType);
                    }
                }

                Pooly.Spawn(ef_destroy, transform.position, Quaternion.identity);


                int n = 0;
                // Integer Random.Range excludes its upper bound, so this returns 0 and exactly one
                // bonus ball spawns.
                if (Random.Range(0, 1) == 0)
                    n = 1;

                for (int i = 0; i < n; i++)
                {
                    Transform tr = Pooly.Spawn(GameManager.instance.pre_ball, Random.insideUnitSphere * 0.3f + new Vector3(0, 0.5f, 0) + transform.position, Quaternion.identity);
                    // SendMessage reaches Ball.setType and Ball.setupForPlusSpawn on the spawned
                    // object.
                    tr.SendMessage("setType", Ball.allType);
                    tr.SendMessage("setupForPlusSpawn");
                }

                pop(false);
            }
        }
    }
    public void pop(bool must = false)
    {
        if (despawned)
            return;
        despawned = true;

        // Rainbow blocks scatter seven randomly colored pops within a radius of 1.5.
        if (type == -1)
        {
            for (int i = 0; i < 7; i++)
            {
                Vector3 v = Random.insideUnitSphere * 1.5f + transform.position;
                Color tcolor = GameManager.ar_gameTypeMat[Random.Range(0, GameManager.ar_gameTypeMat.Count)].color;
                PopEffects.SpawnPopWithColor(new Vector3(v.x, 0.55f, v.z), tcolor);
            }
        }
        else if (must)
        {
            // Reached when fallTrap crushes the block with must true, giving a colored pop every
            // time; without must, 30% of pops are colored and the rest empty.
            Vector3 v = Random.insideUnitSphere + transform.position;
            PopEffects.SpawnPop(new Vector3(v.x, 0.55f, v.z), type);
        }
        else if (Random.Range(0f, 1f) < 0.3f)
        {
            Vector3 v = Random.insideUnitSphere + transform.position;
            PopEffects.SpawnPop(new Vector3(v.x, 0.55f, v.z), type);
        }
        else
        {
            Vector3 v = Random.insideUnitSphere + transform.position;
            PopEffects.popEmpty(new Vector3(v.x, 0.55f, v.z), type);
        }


        Pooly.Despawn(transform);
    }
    void Update()
    {
        if (transform.position.z < ballDestroyer.tr.position.z || transform.position.y < -10)
        {
            Pooly.Despawn(transform);
        }
    }
    public void setType(int n)
    {
        if (n < 0)
        {
            type = n;
            // The color cycle runs until despawn, when OnDespawned stops all coroutines.
            StartCoroutine(co_ani_changer());
        }
        else
        {
            type = n;
            meshRenderer.material = GameManager.ar_gameTypeMat[n];
        }
    }
    public void setMesh(int n)
    {
        // Render mesh and collider mesh are set together so the physical shape matches what is
        // drawn.
        meshFilter.mesh = GameManager.instance.ar_boxMesh[n];
        meshCollider.sharedMesh = GameManager.instance.ar_boxMesh[n];
    }
    IEnumerator co_ani_changer()
    {
        int n = 0;
        while (true)
        {
            // Switches material every 0.05 s, showing index 1 after the first wait and wrapping to
            // 0 at the end of the list.
            yield return new WaitForSeconds(0.05f);

            n++;
            if (n >= GameManager.ar_gameTypeMat.Count)
                n = 0;

            meshRenderer.material = GameManager.ar_gameTypeMat[n];



        }
    }
}
