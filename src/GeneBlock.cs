/*
 * Bonus block that, when hit by a ball of its own type or by any ball while its type is negative,
 * releases twenty extra balls at the pointer. A negative type cycles through the stage colors and,
 * on hit, advances Ball.allType and repaints every live ball, and the new balls take that type and
 * the highlight launch. The block then pops with seven colored effects and despawns; Update also
 * despawns it behind the destroyer line or below y -10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ez.Pooly;

public class GeneBlock : MonoBehaviour
{

    public MeshFilter meshFilter;
    public MeshCollider meshCollider;
    public MeshRenderer meshRenderer;
    public Transform ef_destroy;
    public Transform ef_plus;
    public Rigidbody rigid;
    int type;
    /// <summary>
    /// Makes the reward fire once per spawn even when many balls touch it in one burst.
    /// </summary>
    bool recover;

    bool despawned;
    void OnSpawned()
    {
        despawned = false;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.useGravity = true;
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
            // A type 2 block ignores balls of other types; a negative type accepts any ball.
            if (coll.gameObject.GetComponent<Ball>().type != type && type >= 0)
                return;

            if (!recover)
            {
                recover = true;

                if (type < 0)
                {
                    Ball.allType++;

                    for (int i = 0; i < Ball.ar_instance.Count; i++)
                    {
                        Ball.ar_instance[i].setType(Ball.allType);
                    }
                }

                Pooly.Spawn(ef_destroy, transform.position, Quaternion.identity);


                // Fixed bonus of 20: a rising +20 label appears at the block while the balls
                // appear at the pointer.
                int n = 20;
                if (n > 0)
                {
                    Transform tr = Pooly.Spawn(ef_plus, transform.position, Quaternion.identity);
                    tr.SendMessage("setN", n);
                }

                for (int i = 0; i < n; i++)
                {
                    // Balls spawn within 0.3 of a point 0.5 above the pointer, then
                    // setupForPlusSpawn throws them outward.
                    Transform tr = Pooly.Spawn(GameManager.instance.pre_ball, Random.insideUnitSphere * 0.3f + pointer.tr.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
                    tr.SendMessage("setType", Ball.allType);
                    tr.SendMessage("setupForPlusSpawn");
                }

                pop();
            }
        }
    }
    public void pop()
    {
        if (despawned)
            return;
        despawned = true;

        for (int i = 0; i < 7; i++)
        {
            Vector3 v = Random.insideUnitSphere * 1.5f + transform.position;
            // Rainbow blocks pick a random stage color for each effect; typed blocks use their own
            // color.
            PopEffects.SpawnPop(new Vector3(v.x, 0.55f, v.z), type < 0 ? Random.Range(0, GameManager.ar_gameTypeMat.Count) : type);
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
        meshFilter.mesh = GameManager.instance.ar_boxMesh[n];
        meshCollider.sharedMesh = GameManager.instance.ar_boxMesh[n];
    }
    IEnumerator co_ani_changer()
    {
        int n = 0;
        while (true)
        {
            // Switches material every 0.05 s until OnDespawned stops the coroutine.
            yield return new WaitForSeconds(0.05f);

            n++;
            if (n >= GameManager.ar_gameTypeMat.Count)
                n = 0;

            meshRenderer.material = GameManager.ar_gameTypeMat[n];

        }
    }
}
