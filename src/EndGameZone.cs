/*
 * At Start, colors this renderer and the shadow mesh's renderer through MaterialPropertyBlocks,
 * which leaves the shared material untouched, then lowers the shadow by one thirtieth of the
 * BoxCollider's height.
 */
using UnityEngine;

public class EndGameZone : MonoBehaviour
{
    public Color Color;
    public Color ShadowColor;
    MaterialPropertyBlock propBlock;

    public MeshFilter ShadowMesh;

    // Start is called before the first frame update
    void Start()
    {
        propBlock = new MaterialPropertyBlock();

        // Reading the current block first keeps any other overrides already set on this renderer.
        GetComponent<Renderer>().GetPropertyBlock(propBlock);
        propBlock.SetColor("_Color", Color);
        GetComponent<Renderer>().SetPropertyBlock(propBlock);


        MaterialPropertyBlock shadowBlock = new MaterialPropertyBlock();

        ShadowMesh.GetComponent<Renderer>().GetPropertyBlock(shadowBlock);
        shadowBlock.SetColor("_Color", ShadowColor);
        ShadowMesh.GetComponent<Renderer>().SetPropertyBlock(shadowBlock);

        // Example: a collider 3 units tall moves the shadow down 3 / 3 * 0.1 = 0.1 units in local
        // space.
        ShadowMesh.transform.localPosition -= Vector3.up * GetComponent<BoxCollider>().size.y / 3f * 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
