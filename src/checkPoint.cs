/*
 * Gate whose counter shows on its label: each ball that touches it while hp remains is consumed
 * with an empty pop, nudges the gate and adds a random colored pop, and the gate despawns once hp
 * reaches zero.
 */
using UnityEngine;
using Ez.Pooly;

public class checkPoint : MonoBehaviour
{
    public TextMesh label;
    public Rigidbody rigid;
    public Transform ef_plus;

    public int startHp;
    public int hp;
    public Transform tr_skin;
    bool clear;
    void OnSpawned()
    {
        clear = false;
    }
    void OnDespawned()
    {
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
    }
    void Update()
    {
        label.text = hp.ToString();
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "ball")
        {
            // Only balls arriving while hp is above zero are consumed, so setHp(5) takes five
            // balls.
            if (hp > 0)
            {
                hp--;
                coll.transform.SendMessage("popEmpty");

                rigid.AddForce((transform.position - coll.transform.position) * 2 + Random.onUnitSphere * 5);

                PopEffects.SpawnPop(new Vector3(Random.Range(-5f, 5f), 0.55f, transform.position.z + Random.Range(-1f, 1f)), Random.Range(0, GameManager.ar_gameTypeMat.Count));
            }

            if (hp <= 0 && !clear)
            {
                clear = true;

                Pooly.Despawn(transform);
            }
        }
    }
    void OnTriggerEnter(Collider coll)
    {
    }
    public void setHp(int n)
    {
        startHp = n;
        hp = startHp;
    }
}
