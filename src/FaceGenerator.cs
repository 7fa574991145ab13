using UnityEngine;

public class FaceGenerator : MonoBehaviour
{
    void Start()
    {
        // The float overload of Random.Range gives any offset between -1 and 1.
        GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(Random.Range(-1f,1f), Random.Range(-1f, 1f)));
    }
    
}
