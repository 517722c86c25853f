/*
 * Builds the playable area as a triangulated polygon mesh, either from the current level's points
 * or, with no level, as a circle of Radius, and colours it through property blocks. Each build
 * also clones the object into a shadow child. When DeathCollider is set, the build uses it to
 * compute an offset outline, makes that into a two-path PolygonCollider2D, and resizes and rescans
 * the A* grid graph. The stored area and outline points then serve GetPercent and
 * GetAvailablePosition.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class Playground : MonoBehaviour
{
    public static Playground Instance;

    private MapDatas _currentLevel;

    List<Vector2> zonePoints;
    private List<GameObject> _walls = new List<GameObject>();

    private MeshFilter _mesh;
    MaterialPropertyBlock propBlock;

    public Color Color;
    public Color ShadowColor;

    private GameObject _shadow;

    public float Radius = 100;

    public Transform DeathCollider;

    float aera;

    float minX;
    float minY;
    float maxX;
    float maxY;

    private PolygonCollider2D _polygonCollider;

    void Awake()
    {
        // Only the first instance registers, so a later copy, such as the shadow clone whose Awake
        // runs on Instantiate, cannot replace it.
        if (Instance == null)
        {
            Instance = this;
        }


        _polygonCollider = GetComponent<PolygonCollider2D>();
    }


    void Start()
    {
        _mesh = GetComponent<MeshFilter>();

        Renderer[] renderers = GetComponents<Renderer>();

        foreach (var renderer in renderers)
        {
            renderer.material.renderQueue = 2000;
        }


        _currentLevel = MapsManager.Instance.GetCurrentLevel();

        GenerateLevel();
    }


    void Update()
    {

    }


    public void GenerateNewLevel()
    {
        _currentLevel = MapsManager.Instance.GetCurrentLevel();


        // Destroy only takes effect at the end of the frame, so the old shadow is detached first.
        // Otherwise GenerateShadow would clone it into the new shadow.
        _shadow.transform.SetParent(null);
        Destroy(_shadow);

        foreach (var part in _walls)
        {
            part.transform.SetParent(null);
            Destroy(part);
        }
        _walls.Clear();


        Destroy(_mesh.mesh);

        GenerateLevel();
    }



    void GenerateLevel()
    {
        Vector2[] vertices2D = null;

        if (_currentLevel == null)
        {
            // With Radius 100, step is 0.0015 and (int)(1/0.0015 + 1) gives 667 corners. Angle
            // grows before each use, so the first corner sits at 0.0015 of a turn and the last
            // just past a full one.
            float step = 0.15f / Radius;
            float angle = 0;
            int polyCornersNumber = (int)(1 / step + 1);

            vertices2D = new Vector2[polyCornersNumber];

            for (int i = 0; i < polyCornersNumber; i++)
            {
                angle += 2 * Mathf.PI * step;

                float posX = Radius * Mathf.Cos(angle);
                float posY = Radius * Mathf.Sin(angle);

                vertices2D[i] = new Vector2(posX, posY);
            }
        }
        else
        {
            vertices2D = new Vector2[_currentLevel.m_Points.Count];

            for (int i = 0; i < _currentLevel.m_Points.Count; i++)
            {
                // Level points lie on the ground plane, so their z becomes the mesh's y.
                vertices2D[i] = new Vector2(_currentLevel.m_Points[i].x, _currentLevel.m_Points[i].z);
            }

        }

        GenerateZoneMesh(vertices2D);
        SetColor();
    }

    public void GenerateLevelIcon(Vector2[] points)
    {
        _mesh = GetComponent<MeshFilter>();
        GenerateZoneMesh(points);
    }


    public void SetColor()
    {
        propBlock = new MaterialPropertyBlock();
        GetComponent<Renderer>().GetPropertyBlock(propBlock);
        propBlock.SetColor("_Color", Color);
        propBlock.SetColor("_ColorConstant", Color);
        GetComponent<Renderer>().SetPropertyBlock(propBlock);
    }


    void GenerateWalls(Vector2[] vertices2D)
    {

        float step = 0.15f / (Radius + 0.5f);
        float angle = 0;
        int polyCornersNumber = (int)(1 / step + 1);

        minX = 100000;
        minY = 100000;
        maxX = -100000;
        maxY = -100000;

        Vector2[] collPoints = new Vector2[vertices2D.Length];

        for (int i = 0; i < vertices2D.Length; i++)
        {
            // DeathCollider serves as a scratch transform. It is placed at the vertex, turned so
            // its x axis follows m_Directions[i] (x and z), then moved one unit along its own up,
            // which is 90° counter-clockwise from that direction. It stays at the last point.
            if (_currentLevel != null)
            {
                DeathCollider.transform.position = new Vector3(vertices2D[i].x, vertices2D[i].y);

                Vector3 dir = _currentLevel.m_Directions[i];

                float rot = Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg;

                DeathCollider.transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);

                DeathCollider.transform.position += DeathCollider.transform.up * 1f;
            }
            else
            {

                // Without a level, the outline is a circle of Radius + 1, one unit beyond the
                // mesh's circle.
                angle += 2 * Mathf.PI * step;

                float posX = (Radius + 1) * Mathf.Cos(angle);
                float posY = (Radius + 1) * Mathf.Sin(angle);


                DeathCollider.transform.position = new Vector3(posX, posY);

            }

            collPoints[i] = new Vector2(DeathCollider.transform.position.x, DeathCollider.transform.position.y);


            // Bounds come from the mesh vertices, not the offset points. The ±100000 starting
            // values give way to the first vertex.
            minX = Mathf.Min(minX, vertices2D[i].x);
            minY = Mathf.Min(minY, vertices2D[i].y);
            maxX = Mathf.Max(maxX, vertices2D[i].x);
            maxY = Mathf.Max(maxY, vertices2D[i].y);
        }




        List<Vector2> innerBounds = new List<Vector2>();

        innerBounds.Add(new Vector2(minX - 20, minY - 20));
        innerBounds.Add(new Vector2(minX - 20, maxY + 20));
        innerBounds.Add(new Vector2(maxX + 20, maxY + 20));
        innerBounds.Add(new Vector2(maxX + 20, minY - 20));


        // Path 0 is a rectangle 20 units beyond the bounds, and path 1 is the offset outline
        // inside it. PolygonCollider2D treats the inner path as a hole, so the collider fills the
        // band around the area.
        _polygonCollider.pathCount = 2;
        _polygonCollider.SetPath(0, innerBounds.ToArray());
        _polygonCollider.SetPath(1, collPoints);


        // Each axis gets twice the largest distance from the origin, truncated before doubling.
        // For example, minX -30.7 and maxX 25 give (int)30.7 × 2 = 60 nodes wide, with node size
        // 2, centred at the origin.
        AstarPath.active.data.gridGraph.SetDimensions((int)Mathf.Max(Mathf.Abs(minX), Mathf.Abs(maxX)) * 2, (int)Mathf.Max(Mathf.Abs(minY), Mathf.Abs(maxY)) * 2, 2);
        AstarPath.active.data.gridGraph.center = Vector3.zero;
        AstarPath.active.Scan();
    }

    public void GenerateZoneMesh(Vector2[] vertices2D)
    {
        zonePoints = new List<Vector2>();

        Triangulator tr = new Triangulator(vertices2D);
        int[] indices = tr.Triangulate();

        Vector3[] vertices = new Vector3[vertices2D.Length];

        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);

            zonePoints.Add(vertices2D[i]);
        }


        Mesh msh = new Mesh();
        msh.vertices = vertices;
        msh.triangles = indices;
        msh.RecalculateNormals();
        msh.RecalculateBounds();


        _mesh.mesh = msh;

        GenerateShadow();

        // Any MeshCollider is removed; collision comes from the PolygonCollider2D built in
        // GenerateWalls.
        if (GetComponent<MeshCollider>() != null)
        {
            Destroy(gameObject.GetComponent<MeshCollider>());
        }

        if (DeathCollider != null)
            GenerateWalls(vertices2D);

        aera = MeshUtils.GetMeshArea(GetComponent<MeshFilter>().mesh);
    }


    void GenerateShadow()
    {
        _shadow = Instantiate(gameObject, transform);
        _shadow.name = "shadow";

        _shadow.tag = "Untagged";

        if (_shadow.GetComponent<Playground>())
        {
            // Disabling the component first keeps the clone's Start and Update from running before
            // the deferred Destroy removes it.
            _shadow.GetComponent<Playground>().enabled = false;
            Destroy(_shadow.GetComponent<Playground>());
        }

        if (_shadow.GetComponent<LineRenderer>())
        {
            Destroy(_shadow.GetComponent<LineRenderer>());
        }

        if (_shadow.GetComponent<EdgeCollider2D>())
        {
            Destroy(_shadow.GetComponent<EdgeCollider2D>());
        }


        if (_shadow.GetComponent<PolygonCollider2D>())
        {
            Destroy(_shadow.GetComponent<PolygonCollider2D>());
        }

        // Queue 2001, one above the 2000 set in Start, and a 0.8 offset on local z separate the
        // shadow from the main surface.
        _shadow.GetComponent<Renderer>().material.renderQueue = 2001;


        _shadow.transform.localPosition = Vector3.forward * 0.8f;

        SetShadowColor();
    }

    public void SetShadowColor()
    {
        if (!_shadow)
            return;

        MaterialPropertyBlock _properties = new MaterialPropertyBlock();
        _shadow.GetComponent<Renderer>().GetPropertyBlock(_properties);
        _properties.SetColor("_Color", ShadowColor);
        _properties.SetColor("_ColorConstant", ShadowColor);
        _shadow.GetComponent<Renderer>().SetPropertyBlock(_properties);
    }

    public float GetPercent(float areaToCompare)
    {
		// Adds 0.005 to the covered fraction before scaling and caps the result at 100. Covering
		// 49.5 of an area of 100 gives 50, or 50.5 with the ×101 used in maps games.
		if (GameManager.instance.IsMapsGame)
			return Mathf.Min(100f, ((areaToCompare / aera) + 0.005f) * (100 + 1));
		else
			return Mathf.Min(100f, ((areaToCompare / aera) + 0.005f) * 100);
    }

    public Vector2 GetAvailablePosition()
    {
        int i = 0;
        bool found = false;


        float x = 0;
        float y = 0;


        // Samples at most 100 random points in the bounding box and falls back to the origin when
        // none lands inside the outline. The bounds stay 0 until GenerateWalls runs.
        while (!found && i < 100)
        {
            x = Random.Range(minX, maxX);
            y = Random.Range(minY, maxY);

            if (MeshUtils.IsPointInside(new Vector2(x, y), zonePoints))
            {
                found = true;
            }

            i++;
        }

        if (found)
            return new Vector2(x, y);
        else
            return Vector2.zero;
    }

    public float GetScaleFactor()
    {
        // The circle layout has no level, so its scale factor is 0.
        if (_currentLevel == null)
        {
            return 0;
        }
        return _currentLevel.m_ScaleFactor;
    }

}
