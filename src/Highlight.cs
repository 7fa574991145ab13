/*
 * Places a slightly enlarged copy of an Interactive object's mesh over it: SetTarget copies the
 * target's mesh and pose and parents this object to it, and RemoveTarget detaches it and clears
 * the mesh.
 */
using UnityEngine;

public class Highlight : MonoBehaviour
{

    Interactive target;

    public bool active;
    // Start is called before the first frame update
    void Start()
    {
        
    }

	public void SetTarget(Interactive target)
    {
        active = true;
        this.target = target;
        transform.GetComponent<MeshFilter>().mesh = this.target.GetComponent<MeshFilter>().mesh;
        transform.position = this.target.transform.position;
        transform.rotation = this.target.transform.rotation;
        // The world scale is copied before parenting, and SetParent keeps the world pose by
        // default, so the copy stays 1% larger than the target.
        transform.localScale = this.target.transform.lossyScale * 1.01f;
        transform.SetParent(this.target.transform);
    }

    public void RemoveTarget()
	{
        active = false;
        target = null;
        transform.SetParent(null);
        transform.GetComponent<MeshFilter>().mesh = null;
    }
}
