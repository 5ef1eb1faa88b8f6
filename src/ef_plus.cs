/*
 * Floating label that shows +n and rises one unit per second.
 */
using UnityEngine;

public class ef_plus : MonoBehaviour
{
    public TextMesh label;
    public void setN(int n)
    {
        label.text = "+" + n.ToString();
    }
    void Update()
    {
        transform.position += new Vector3(0, 1, 0) * Time.deltaTime;
    }
}
