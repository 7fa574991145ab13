using UnityEngine;

public class FaceGenerator : MonoBehaviour
{
    void Start()
    {
        // The integer overload of Random.Range excludes the maximum, so each offset is either -1
        // or 0.
        GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2((float)Random.Range(-1,1), (float)Random.Range(-1, 1)));
    }
    
}
