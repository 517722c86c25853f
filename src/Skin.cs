/*
 * Holds a list of renderers; its Start and Update are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skin : MonoBehaviour
{
    public List<Renderer> Renderers = new List<Renderer>();

    void Start()
    {

    }

    void Update()
    {

    }
}
