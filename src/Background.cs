/*
 * At Start, gives the mesh four vertex colors that alternate between the two parsed colors, so the
 * mesh needs exactly four vertices.
 */
using UnityEngine;

public class Background : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Color c;
         ColorUtility.TryParseHtmlString("#ABF8E3", out c);
        Color c_hover;
         ColorUtility.TryParseHtmlString("#FFFBDB", out c_hover);
        Color[] colors = new Color[] {  c_hover, c, c_hover, c };
        GetComponent<MeshFilter>().mesh.colors = colors;
    }
}
