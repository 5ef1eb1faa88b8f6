/*
 * Holds the selected skin mesh in a static field, set to the first mesh in Awake. setSkin swaps
 * the mesh and then calls GameManager.instance.resetGame.
 */
using UnityEngine;

public class skin_manager : MonoBehaviour
{
    public static skin_manager instance;
    public static Mesh currentSkin;
    public Mesh[] ar_skinMesh;

    private void Awake()
    {
        instance = GetComponent<skin_manager>();
        
        currentSkin = ar_skinMesh[0];
    }
    
    public void setSkin(int n)
    {
        currentSkin = ar_skinMesh[n];
        GameManager.instance.resetGame();
    }

}
