/*
 * Scrolls this mesh's main texture vertically, moving its offset by scrollRate units per second.
 */
using UnityEngine;

public class BlobScrollUVs : MonoBehaviour
{
    float currentScroll;
    Material mat;
    public float scrollRate = 5;

    void Awake()
    {
        // Renderer.material gives this object its own material copy, so the offset affects only
        // this mesh.
        mat = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime keeps the speed independent of frame rate, e.g. 5 × 0.02 s adds 0.1
        // per frame.
        currentScroll += scrollRate * Time.deltaTime;

        mat.SetTextureOffset("_MainTex", new Vector2(0, currentScroll));
    }
}
