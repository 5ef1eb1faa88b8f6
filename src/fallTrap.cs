/*
 * Trap that grows in place and then drops to crush what lies below. On spawn it stays hidden for a
 * frame, scales from 0 to 1 over 1.6 s while flipping once and creeping forward, then turns
 * non-kinematic with gravity and enters kill mode. In kill mode, contacts with balls, boxes, genes
 * and walls send them pop, and touching the bottom ends kill mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ez.Pooly;

public class fallTrap : MonoBehaviour
{
    public Rigidbody rigid;
    private float readyTime = 1.6f;
    bool killMode;
    float readyTimer;

    public MeshRenderer meshRenderer;


    void OnSpawned()
    {
        meshRenderer.enabled = false;
        StartCoroutine(co_readyAndFall());
    }
    void OnDespawned()
    {
        rigid.useGravity = true;
        transform.localScale = Vector3.one;
        readyTimer = 0;

        // Leaves the pooled trap kinematic and without gravity, so it hangs still until
        // co_readyAndFall releases it.
        rigid.useGravity = false;
        rigid.isKinematic = true;
        StopAllCoroutines();
        killMode = false;
    }
    void OnCollisionEnter(Collision coll)
    {
        if (!killMode)
            return;

        string tag = coll.gameObject.tag;

        if (tag == "ball")
        {
            // Balls pop only while the trap's vertical velocity is below
            // PopEffects.trampleVelocityY.
            if (rigid.velocity.y < PopEffects.trampleVelocityY)
            {
                coll.gameObject.SendMessage("pop");
            }
        }
        else if (tag == "box" || tag == "gene" || tag == "wall")
        {
            // Boxes, genes and walls pop at any speed, with must true, which makes Box.pop always
            // spawn a colored effect.
            coll.gameObject.SendMessage("pop", true);
        }

        if (tag == "bottom")
        {
            killMode = false;
        }
    }
    void OnTriggerEnter(Collider coll)
    {
        if (!killMode)
            return;

        string tag = coll.gameObject.tag;
        if (tag == "box" || tag == "gene" || tag == "wall" || tag == "ball")
        {
            if (rigid.velocity.y < PopEffects.trampleVelocityY)
            {
                coll.gameObject.SendMessage("pop");
            }
        }
    }

    IEnumerator co_readyAndFall()
    {
        meshRenderer.enabled = false;
        yield return new WaitForEndOfFrame();
        meshRenderer.enabled = true;

        while (readyTimer < readyTime)
        {
            yield return new WaitForFixedUpdate();

            float r = readyTimer / readyTime;

            readyTimer += Time.fixedDeltaTime;
            // r lags the timer by one step, so scale climbs from 0 to just under 1 before being
            // set to exactly 1.
            transform.localScale = Vector3.one * r;
            transform.eulerAngles = new Vector3(-360f * r, 0, 0);
            transform.position += new Vector3(0, 0, Time.fixedDeltaTime);
        }
        transform.localScale = Vector3.one;

        rigid.useGravity = true;
        rigid.isKinematic = false;

        killMode = true;
    }
}
