/*
 * Keeps one player's territory as an ordered outline of 2D points (zonePoints) and turns it into
 * meshes. Start lays out a circle of points and hands them to GenerateZoneMesh, which picks the
 * larger-area of two candidate outlines and starts a triangulation job. Update polls that job and
 * the animation job; when they finish, PopulateMesh or PopulateMeshAnimated fill the meshes.
 * DrawZone joins a traced path onto the outline, and CutZone removes the parts crossed by another
 * path. The exit index and exit position recorded through SetPlayerExitPosition steer both
 * DrawZone and CutZone. Die fades and removes the object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using System.Linq.Expressions;
using System;

/// <summary>
/// Territory component: main mesh on this object, plus shadow, mask and "created" meshes on linked
/// objects.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class Zone : MonoBehaviour
{
    private Vector2[] polygon;
    public GameObject Dot;
    private Vector2 center;
    /// <summary>
    /// Current outline in drawing order. GenerateZoneMesh and CutZone replace it; the exit-index
    /// code, DrawZone and IsPointInside read it.
    /// </summary>
    private List<Vector2> zonePoints;
    private GameObject dotCenterZone;
    private GameObject dotCenterPoints;
    private GameObject dotCenterPlayerZone;
    private List<GameObject> _dots = new List<GameObject>();
    private MeshFilter _mesh;
    private List<GameObject> dots = new List<GameObject>();
    private bool _switched;
    private int _currentCase;
    private int _switchedCase;
    /// <summary>
    /// A zero vector stands for "no exit recorded". GetZoneToKeep and CutZone branch on that.
    /// </summary>
    private Vector3 _playerExitPosition;
    /// <summary>
    /// Index of the outline vertex nearest the last point of the path given to DrawZone.
    /// </summary>
    private int _indexEnter;
	/// <summary>
	/// -1 means no exit recorded; SetIndexExit sets it to the nearest outline vertex.
	/// </summary>
	private int _indexExit = -1;
    /// <summary>
    /// Exists only when EnableNewCutAlgo was set at Start. IsPointInside2DCollider and the
    /// linecasts in GetIntersections depend on it.
    /// </summary>
    private PolygonCollider2D _zone2DCollider;
	/* Mesh */
	private GameObject _zone2DGo;
	/// <summary>
	/// Radius of the starting circle. It also sets the point count, so the spacing between points
	/// stays the same whatever the radius.
	/// </summary>
	public float Radius = 10f;
	public MeshFilter ShadowMesh;
	public MeshFilter MaskMesh; 
	public MeshFilter CreatedMesh;
	public MeshRenderer ShadowStartRenderer;
	private Vector3 _normal = Vector3.zero;
    public Player Owner;
    public int OwnerID;
	public Vector2 Offset;
	public Color dotColor;
	public int IndexColor;
	public Color Color;
	public Color ShadowColor;
	public Color ScoreColor;
	public Renderer Renderer;
	MaterialPropertyBlock propBlock;
    /// <summary>
    /// Filled by OnPlayerEnter and emptied by Die after forcing each player out.
    /// </summary>
    private List<Player> _playersInZone = new List<Player>();
    public bool IsDestroyed;
	/// <summary>
	/// Shared by Die and CreatedAnim; each kills the running sequence before starting a new one.
	/// </summary>
	Sequence createdTween;
	/// <summary>
	/// Separate jobs for the territory mesh and the animation mesh, so one can run while the other
	/// is pending.
	/// </summary>
	private Triangulator _meshTriangulator = new Triangulator();
	private Triangulator _animMeshTriangulator = new Triangulator();
    public bool IsPlayer;
    /// <summary>
    /// Set by PopulateMesh to true when it had to flip the triangle winding.
    /// </summary>
    private bool _reversed;
    private bool _pause;
    /// <summary>
    /// Kept from the moment a job starts until Update sees it finish, because the job returns only
    /// indices.
    /// </summary>
    private Vector3[] _meshVertices;
    private Vector3[] _animMeshVertices;

    void Start()
	{
		name = "Zone_" + OwnerID;
		ZoneManager.instance.RegisterZone(this, IsPlayer);
		_mesh = GetComponent<MeshFilter>();

		 // The trigger collider is matched to the outline in GenerateZoneMesh; the kinematic body
		 // with no gravity keeps it from being moved by physics.
		 if (GameManager.instance.EnableNewCutAlgo)
		 {
			 _zone2DCollider = gameObject.AddComponent<PolygonCollider2D>();
			 _zone2DCollider.isTrigger = true;
			 Rigidbody2D zone2DBody = gameObject.AddComponent<Rigidbody2D>();
			 zone2DBody.isKinematic = true;
			 zone2DBody.gravityScale = 0;
		 }
	
		// Queue 3002 for every renderer here; the shadow gets 2000 below, so it is drawn earlier.
		Renderer[] renderers = GetComponents<Renderer>();
		foreach (var item in renderers)
		{
			item.material.renderQueue = 3002;
		}

        // TRIANGULATE ZONE MESH
        {
        // Each step turns 2π·(0.08/Radius) radians, so the arc between points is R·2π·0.08/R ≈
        // 0.50 units for any radius. With Radius 10 the interval is 0.008, giving about 126
        // points.
        float radiusInterval = 0.08f / Radius;
        float angle = 0;
        Vector2[] points = new Vector2[(int)(1f / radiusInterval + 1f)];
        for (int i = 0; i < points.Length; i++)
		{
            // The angle grows before the first point is placed, and 1/interval+1 steps bring it
            // roughly a full turn, so the last point lands near the first.
            angle += 2 * Mathf.PI * radiusInterval;
            float x = Radius * Mathf.Cos(angle) + Offset.x;
            float y = Radius * Mathf.Sin(angle) + Offset.y;
            points[i] = new Vector2(x, y);
		}

        // Triangulation is asynchronous; the mesh appears only when Update sees the job finish.
        GenerateZoneMesh(points);
        propBlock = new MaterialPropertyBlock();

		GetComponent<Renderer>().GetPropertyBlock(propBlock);

		propBlock.SetColor("_Color", Color);
		GetComponent<Renderer>().SetPropertyBlock(propBlock);

		// A fresh block carries ShadowColor to CreatedMesh. It is applied further down, after the
		// shadow setup.
		propBlock = new MaterialPropertyBlock();

		CreatedMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock);

		propBlock.SetColor("_Color", ShadowColor);

		ShadowMesh.GetComponent<Renderer>().material.renderQueue = 2000;
        // Local z of 1 places the shadow behind the zone; Die later moves it to 0.
        ShadowMesh.transform.localPosition = Vector3.forward;
        MaterialPropertyBlock propBlock2 = new MaterialPropertyBlock();
		ShadowMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock2);
		propBlock2.SetColor("_Color", ShadowColor);
        ShadowMesh.GetComponent<Renderer>().SetPropertyBlock(propBlock2);

		CreatedMesh.GetComponent<Renderer>().SetPropertyBlock(propBlock);

		ShadowStartRenderer.SetPropertyBlock(propBlock2);

        // The start shadow sits at the circle's centre (Offset) at a fixed depth.
        // SetPlayerStartShadow toggles it.
        ShadowStartRenderer.transform.position = new Vector3(Offset.x, Offset.y, 0.49f);
		// Both stay hidden until CreatedAnim shows them.
		CreatedMesh.gameObject.SetActive(false);

        MaskMesh.gameObject.SetActive(false);
        }
    }
    void Update()
    {
		// Each frame polls both jobs. The matching populate runs in the frame a job reports it has
		// finished.
		if(_meshTriangulator.isTriangulating)
		{
			var hasFinished = _meshTriangulator.UpdateJobStatus();

		if(hasFinished)
			{
				PopulateMesh(_meshTriangulator.indexes);
			}
		}

		if(_animMeshTriangulator.isTriangulating)
		{
			var hasFinished = _animMeshTriangulator.UpdateJobStatus();
			if(hasFinished)
			{
				PopulateMeshAnimated(_animMeshTriangulator.indexes);
			}
		}
    }

	public void SetPlayerStartShadow(bool active)
	{
		ShadowStartRenderer.gameObject.SetActive(active);
	}

    /// <summary>
    /// Deregisters first and sets IsDestroyed, so DrawZone and CutZone ignore later calls.
    /// </summary>
    public void Die()
    {
		ZoneManager.instance.DeregisterZone(this);
		IsDestroyed = true;
		
		if(createdTween != null) createdTween.Kill();
		
		createdTween = DOTween.Sequence(); 

		Color shadowColorToObjColor = ShadowColor;
		Color currentColor = Color;
		
		// Over 0.22 s, fades the zone colour to ShadowColor, writing _Color and _ColorConstant on
		// every tween step.
		createdTween.Join(
			DOTween.To(()=> currentColor, x=> currentColor = x, shadowColorToObjColor, 0.22f).OnUpdate(delegate {
				propBlock = new MaterialPropertyBlock();
				Renderer.GetPropertyBlock(propBlock);
				propBlock.SetColor("_Color", currentColor);
				propBlock.SetColor("_ColorConstant", currentColor);
				Renderer.SetPropertyBlock(propBlock);
			})
		);
		
		// After 0.25 s the zone has moved to z 1 and the private Destroy removes the object.
		transform.DOMoveZ(1f, 0.25f).OnComplete(Destroy);
		ShadowMesh.transform.DOLocalMoveZ(0f, 0.25f);

        // Iterating a copy keeps the loop valid if the list changes while ForceZoneExit runs.
        Player[] players =_playersInZone.ToArray();
        foreach (var item in players)
        {
            if(item != null)
            {
            item.ForceZoneExit(this);

            }
        }

        _playersInZone.Clear();
    }

  

	/// <summary>
	/// Named Destroy so it can be passed to OnComplete. It reaches the static destroy through
	/// GameObject.
	/// </summary>
	private void Destroy()
	{
		GameObject.Destroy(gameObject);
	}

    /// <summary>
    /// Synchronous triangulation onto any MeshFilter, with vertices placed at z 0; unlike
    /// GenerateZoneMesh it stores no outline.
    /// </summary>
    public void GenerateMesh(Vector2[] vertices2D, MeshFilter mesh)
    {
        Triangulator tr = new Triangulator(vertices2D);

        int[] indices = tr.Triangulate();
        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, 0);
        }
        mesh.mesh.Clear();
        mesh.mesh.vertices = vertices;
        mesh.mesh.triangles = indices;

        mesh.mesh.RecalculateNormals();
        mesh.mesh.RecalculateBounds();
    }

	/// <summary>
	/// Gives the zone mesh and the shadow the same vertices and indices, then fixes winding,
	/// centre, UVs and the owner's percentage.
	/// </summary>
	private void PopulateMesh(int[] indices)
	{
		_mesh.mesh.Clear();
		_mesh.mesh.vertices = _meshVertices;
		_mesh.mesh.triangles = indices;

		ShadowMesh.mesh.Clear();
		ShadowMesh.mesh.vertices = _meshVertices;
		ShadowMesh.mesh.triangles = indices;
		_mesh.mesh.RecalculateNormals();
		_normal = _mesh.mesh.normals[0];
		// A first-vertex normal that does not round to z = -1 (for example z = 1) causes every
		// triangle to be flipped. Reversing the flat index list reverses each triple's order,
		// which ends with normals along -z.
		if (Mathf.Round(_normal.z) > -1)
		{
			_mesh.mesh.triangles = _mesh.mesh.triangles.Reverse().ToArray();
			_mesh.mesh.RecalculateNormals();

			// The shadow is flipped too, so both meshes keep matching winding.
			ShadowMesh.mesh.triangles = ShadowMesh.mesh.triangles.Reverse().ToArray();
			_normal = _mesh.mesh.normals[0];
            _reversed = true;
		}
		else
		{
            _reversed = false;
		}

		Vector2 sum = Vector2.zero;
		foreach (var item in _meshVertices)
		{
			sum += (Vector2)item;
		}
		// A plain average of the vertices, not the area centroid.
		center = sum/_meshVertices.Length;

		_mesh.mesh.RecalculateBounds();
		ShadowMesh.mesh.RecalculateBounds();
        Vector3[] vertices = _mesh.mesh.vertices;
        Vector2[] uvs = new Vector2[_meshVertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // World units divided by 75, so the texture repeats every 75 units: a vertex at (150,
            // -37.5) gets UV (2, -0.5). The "/ 1" changes nothing.
            uvs[i] = new Vector2((vertices[i].x / 75f / 1),
                    (vertices[i].y / 75 / 1));
        }
        
        _mesh.mesh.uv = uvs;

        // Called after each finished main-mesh job, so the owner's share is updated once the new
        // mesh is in place.
        Owner.SetPercent();
    }

    /// <summary>
    /// The mask and created meshes share the animation outline; CreatedAnim then plays on them.
    /// </summary>
    private void PopulateMeshAnimated(int[] indexes)
    {
		MaskMesh.mesh.Clear();
		MaskMesh.mesh.vertices = _animMeshVertices;
		MaskMesh.mesh.triangles = indexes;
		MaskMesh.mesh.RecalculateNormals();
		MaskMesh.mesh.RecalculateBounds();

		CreatedMesh.mesh.Clear();
		CreatedMesh.mesh.vertices = _animMeshVertices;
		CreatedMesh.mesh.triangles = indexes;
		CreatedMesh.mesh.RecalculateNormals();
		CreatedMesh.mesh.RecalculateBounds();

		CreatedAnim();
    }

	/// <summary>
	/// Passes an empty second candidate to the two-outline overload.
	/// </summary>
	public void GenerateZoneMesh(Vector2[] vertices)
    {
        GenerateZoneMesh(vertices, new List<Vector2>().ToArray());
    }

	public int GenerateZoneMesh(Vector2[] vertices2DShort, Vector2[] vertices2DLong)
    {
		// A job still running is forced to finish and applied first. _meshVertices is replaced
		// below, and this keeps the old indices paired with the vertices they were computed for.
		if(_meshTriangulator.isTriangulating)
		{
			_meshTriangulator.UpdateJobStatus(true);
			PopulateMesh(_meshTriangulator.indexes);
		}

        List<Vector2> points2DShort = new List<Vector2>();
        List<Vector2> points2DLong = new List<Vector2>();
        Vector3[] vertices = new Vector3[vertices2DShort.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = new Vector3(vertices2DShort[i].x, vertices2DShort[i].y, 0);
            points2DShort.Add(vertices2DShort[i]);
        }

        Vector3[] vertices2 = new Vector3[vertices2DLong.Length];
        for (int i = 0; i < vertices2DLong.Length; i++)
        {
            vertices2[i] = new Vector3(vertices2DLong[i].x, vertices2DLong[i].y, 0);
            points2DLong.Add(vertices2DLong[i]);
        }


        List<Vector2> listvertices2DShort = new List<Vector2>();
		listvertices2DShort.AddRange(vertices2DShort);

		List<Vector2> listvertices2DLong = new List<Vector2>();
		listvertices2DLong.AddRange(vertices2DLong);

		// The two candidates are compared by surface; a tie keeps the first one.
		float surface1 = MathUtils.GetPolygonSurface(listvertices2DShort);
		float surface2 = MathUtils.GetPolygonSurface(listvertices2DLong);
        // 1 or 2 tells the caller which candidate became the zone; DrawZone uses it to pick the
        // matching animation outline.
        int returnValue = 0;

        if (surface1 >= surface2)
        {
            returnValue = 1;

            // Both branches return before any state changes when the first outline is empty.
            if (points2DShort.Count <= 0) return 1;
            zonePoints = points2DShort;
			_meshVertices = vertices;
			_meshTriangulator.TriangulateWithJob(vertices2DShort);
        }
        else
        {
            returnValue = 2;
            if (points2DShort.Count <= 0) return 2;
			zonePoints =  points2DLong;

			_meshTriangulator.TriangulateWithJob(vertices2DLong);
            _meshVertices = vertices2;
        }

		// Keeps the trigger collider on the same outline as zonePoints.
		if(GameManager.instance.EnableNewCutAlgo)
			_zone2DCollider.points = zonePoints.ToArray();

        return returnValue;
    }

    /// <summary>
    /// Returns the stored list itself, so callers share it rather than a copy.
    /// </summary>
    public List<Vector2> GetPoints()
    {
        return zonePoints;
    }

    /// <summary>
    /// Puts the exit back into its "none recorded" state, as GetExitPosition and GetZoneToKeep read
    /// it.
    /// </summary>
    public void ReinitPlayerExitPosition()
    {
		_indexExit = -1;

		_playerExitPosition = Vector2.zero;
    }

    /// <summary>
    /// Snaps the exit onto the nearest outline vertex, storing that vertex rather than the given
    /// position.
    /// </summary>
    public void SetPlayerExitPosition(Vector3 position)
    {
		SetIndexExit(position);
		if(zonePoints.Count >0)
			_playerExitPosition = zonePoints[_indexExit];
    }

    /// <summary>
    /// Returns zero whenever no valid index is stored; IsUserOverwhelmByCutter reads zero as
    /// "none".
    /// </summary>
    public Vector2 GetExitPosition() 
    {
		if(zonePoints.Count > 0 && _indexExit > -1 && _indexExit < zonePoints.Count)
			return zonePoints[_indexExit];
		else return Vector2.zero;
	}

	/// <summary>
	/// Linear nearest-vertex search. A strict comparison keeps the first of equal distances, and an
	/// empty outline leaves _indexExit unchanged.
	/// </summary>
	private void SetIndexExit(Vector3 position ) 
    {
		float dist = 10000000;
        for (int j = 0; j < zonePoints.Count; j++)
        {
            float distanceBetweenTwoPoint = Vector2.Distance(zonePoints[j], position);
            if (distanceBetweenTwoPoint < dist)
            {
                _indexExit = j;
                dist = distanceBetweenTwoPoint;
            }
        }
    }

	/// <summary>
	/// Replaces the outline between the exit vertex and the entry vertex with the traced path. It
	/// builds two complementary candidates and lets GenerateZoneMesh keep the larger, then animates
	/// the other part and kills rivals caught inside it.
	/// </summary>
	public void DrawZone(List<Vector2> _points)
    { 
    	if (IsDestroyed)
        {
			return;
		}

        // With no path there is nothing to merge.
        if (_points.Count <= 0) return;
	
		Vector2 point = _points[_points.Count - 1];
        
		//Calcul de l'index de départ de la zone actuelle et de destination de la nouvelle zone.
        
		float dist = 10000000;
        for (int j = 0; j < zonePoints.Count; j++)
        {
            float distanceBetweenTwoPoint = Vector2.Distance(zonePoints[j], point);
            if (distanceBetweenTwoPoint < dist)
            {
                _indexEnter = j;
                dist = distanceBetweenTwoPoint;
            }
        }

        // Obtenir l'index les points d'entrée et de destination dans la zones actuelles
        List<Vector2> currentPoints1 = new List<Vector2>();
        currentPoints1.AddRange(zonePoints);
        List<Vector2> currentPoints2 = new List<Vector2>();
        currentPoints2.AddRange(zonePoints);

        List<Vector2> points = new List<Vector2>();
        points.AddRange(_points);
        // Reversed copy of the path. It is used where the kept arc ends at _indexEnter, so the
        // path's end nearest that vertex joins it.
        points.Reverse();


        // Si la distance entre l'entrée et la destination est supérieur à la longueur max d'un segment de zone actuelle, on peut scinder en deux la zone actuelle:
        // une avec le segment à conserver (si supérieur au segment actuel) et le segment tracé par le joueur.
        List<Vector2> newZone = new List<Vector2>();
        List<Vector2> newZone2 = new List<Vector2>();
        List<Vector2> newZone3 = new List<Vector2>();
        // indexMax holds the index span between exit and entry, not an index; for exit 3 and entry
        // 10 it is 7.
        int indexMin = 0;
        int indexMax = 0;
		if(_indexExit < _indexEnter)
		{
			indexMin = _indexExit;
			indexMax = _indexEnter - _indexExit;
		}
		else
		{
			indexMin = _indexEnter;
			indexMax = _indexExit - _indexEnter;
		}


		newZone.AddRange(_points.ToArray());
        // Span over half the outline: candidate 1 keeps the inner arc between the two indices and
        // appends the path. newZone2 receives the wrap-around arc that is dropped.
        if (indexMax > zonePoints.Count / 2f)
        {
			if(_indexExit < _indexEnter)
			{
				newZone = points;
				newZone2.AddRange(zonePoints.GetRange(_indexEnter, zonePoints.Count - _indexEnter));
	            newZone2.AddRange(zonePoints.GetRange(0, _indexExit));    

				currentPoints1.RemoveRange(_indexEnter, zonePoints.Count - _indexEnter);
				currentPoints1.RemoveRange(0, _indexExit );    
			}
			else
			{
				// Equal indices are split by one here. This changes the field, and the second
				// block below sees the changed value.
				if(_indexEnter == _indexExit)
				{
					_indexEnter++;
				}
				newZone2.AddRange(zonePoints.GetRange(_indexExit, zonePoints.Count - _indexExit)); 
				newZone2.AddRange(zonePoints.GetRange(0, _indexEnter));

				currentPoints1.RemoveRange(_indexExit, zonePoints.Count - _indexExit);
				currentPoints1.RemoveRange(0, _indexEnter );   
			}

			currentPoints1.AddRange(newZone);	
        }
        else
        {
            // Span up to half: candidate 1 removes the inner arc, both ends included, and inserts
            // the path in its place.
            if (_indexEnter == _indexExit)
            {
                _indexExit++;
            }
            // When exit follows entry, the kept part before the gap ends at _indexEnter, so the
            // reversed path is used.
            if (_indexExit > _indexEnter) 
            {
                newZone = points;
            }
            newZone2.AddRange(zonePoints.GetRange(indexMin, indexMax + 1));

            currentPoints1.RemoveRange(indexMin, indexMax + 1);
            currentPoints1.InsertRange(indexMin, newZone);
        }
		
		
		
		// SECONDES ZONE
		
		newZone.Clear();
		newZone.AddRange(_points.ToArray());

		// The second candidate makes the opposite choice, so for any span other than exactly half
		// the two candidates lie on either side of the path. Example: after the entry==exit step
		// of the first block, candidate 1 swaps one vertex for the path loop, and candidate 2 is
		// that vertex plus the loop.
		if (indexMax < zonePoints.Count / 2f)
        {
			if(_indexExit < _indexEnter)
			{		
				newZone3.AddRange(zonePoints.GetRange(_indexEnter, zonePoints.Count - _indexEnter));
				newZone3.AddRange(zonePoints.GetRange(0, _indexExit));
				newZone = points;
				currentPoints2.RemoveRange(_indexEnter, zonePoints.Count - _indexEnter);
				currentPoints2.RemoveRange(0, _indexExit );    
			}
			else
			{
				if (_indexEnter == _indexExit)
				{
					_indexEnter++;
				}
				newZone3.AddRange(zonePoints.GetRange(_indexExit, zonePoints.Count - _indexExit));
				newZone3.AddRange(zonePoints.GetRange(0, _indexEnter));

				currentPoints2.RemoveRange(_indexExit, zonePoints.Count - _indexExit);
				currentPoints2.RemoveRange(0,_indexEnter );   
			}
			currentPoints2.AddRange(newZone);
        }
        else
        {
            if (_indexEnter == _indexExit)
            {
                _indexExit++;
            }
            if (_indexExit > _indexEnter)
            {
                newZone = points;
            }

            newZone3.AddRange(zonePoints.GetRange(indexMin, indexMax + 1));
            currentPoints2.RemoveRange(indexMin, indexMax + 1);
            currentPoints2.InsertRange(indexMin, newZone);
        }


        // Walking backwards, removes the earlier point of any pair more than 5 or less than 0.3
        // units apart. After a removal, the next check compares the point before it with the same
        // survivor. The closing edge from last to first is not checked.
        for (int j = currentPoints1.Count - 1; j >= 0; j--)
        {
            if (j > 0) 
            {
                float distanceBetweenTwoPoint = Vector2.Distance(currentPoints1[j-1], currentPoints1[j]);
                if (distanceBetweenTwoPoint > 5f || distanceBetweenTwoPoint < 0.3f)
                {
                    currentPoints1.RemoveAt(j-1);
                }
            }
        }
		for (int j = currentPoints2.Count - 1; j >= 0; j--)
        {
            if (j > 0) 
            {
                float distanceBetweenTwoPoint = Vector2.Distance(currentPoints2[j-1], currentPoints2[j]);
                if (distanceBetweenTwoPoint > 5f || distanceBetweenTwoPoint < 0.3f)
                    currentPoints2.RemoveAt(j-1);
            }
        }

        Vector2[] vertices = new Vector2[currentPoints1.Count];
        for (int i = 0; i < currentPoints1.Count; i++)
        {
            vertices[i] = currentPoints1[i];
        }

        Vector2[] vertices2 = new Vector2[currentPoints2.Count];
        for (int i = 0; i < currentPoints2.Count; i++)
        {
            vertices2[i] = currentPoints2[i];
        }

        // INIT
        int generateZoneReturnValue = GenerateZoneMesh(vertices, vertices2);// calcul de la surface actuelle
        // Resets the cut state and clears the exit position, so a later CutZone takes the branch
        // that tests the owner's position.
        _switched = false;
        _currentCase = 0;
        _switchedCase = 0;
        _playerExitPosition = Vector3.zero;

        List<Vector2> newZoneToCheckSurface;

		// The arc dropped by the kept candidate, joined to the path, outlines the other
		// candidate's region; that region is what gets animated.
		if(generateZoneReturnValue == 1) newZoneToCheckSurface = newZone2;
		else newZoneToCheckSurface = newZone3;

		if(newZoneToCheckSurface.Count > 0)
		{
			float dist1 = Vector2.Distance(newZoneToCheckSurface[0], _points[0]);
			float dist2 = Vector2.Distance(newZoneToCheckSurface[0], _points[_points.Count - 1]);

			// If the arc starts near the path's start, it is reversed so its end meets the path's
			// first point when the path is appended.
			if(dist1 < dist2)
			{
				newZoneToCheckSurface.Reverse();
			}
			
			newZoneToCheckSurface.AddRange(_points);
		}
		Vector2[] animArray = new Vector2[newZoneToCheckSurface.Count];
		for (int i = 0; i < newZoneToCheckSurface.Count; i++)
		{
			animArray[i] = newZoneToCheckSurface[i];
		}

		if(animArray.Length > 0)
		{
			// A pending animation job is forced to finish and applied before _animMeshVertices is
			// replaced, for the same pairing reason as in GenerateZoneMesh.
			if(_animMeshTriangulator.isTriangulating)
			{
				_animMeshTriangulator.UpdateJobStatus(true);
				PopulateMeshAnimated(_animMeshTriangulator.indexes);
			}
			_animMeshTriangulator.TriangulateWithJob(animArray);
			_animMeshVertices = new Vector3[animArray.Length];
			for (int i = 0; i < animArray.Length; i++)
			{
				_animMeshVertices[i] = new Vector3(animArray[i].x, animArray[i].y, 0);
			}

		}

		// Players other than the owner whose test point lies inside the animation outline are
		// killed.
		if(GameManager.instance.EnableNewCutAlgo)
		{
			List<Player> players = ZoneManager.instance.GetPlayers();
			foreach (var item in players)
			{
				if(item!=null && item.OwnerID != OwnerID && IsUserOverwhelmByCutter(item, animArray.ToList()))
				{
					item.Die(true);
				}
			}
		}   
    }
     
    
	

	/// <summary>
	/// Shows the created and mask meshes. CreatedMesh rises from local z 1 to -0.05 over 0.35 s.
	/// </summary>
	private void CreatedAnim()
	{
        CreatedMesh.gameObject.SetActive(true);

		MaskMesh.gameObject.SetActive(true);

		if(createdTween != null) createdTween.Kill();

		createdTween = DOTween.Sequence();

        CreatedMesh.transform.localPosition = new Vector3(0,0,1); 
        createdTween.Join(CreatedMesh.transform.DOLocalMoveZ(-0.05f, 0.35f)); 
        Color currentColor = ShadowColor;

        // The CUBE skin fades from ShadowColor to the zone colour over 0.5 s and hides the meshes
        // when the sequence completes.
        if(Owner && Owner.SkinId=="CUBE")
		createdTween.Join((
            DOTween.To(() => currentColor, x => currentColor = x, Color, 0.5f).OnUpdate(delegate {
                propBlock = new MaterialPropertyBlock();
                CreatedMesh.GetComponent<Renderer>().GetPropertyBlock(propBlock);
                propBlock.SetColor("_Color", currentColor);
                propBlock.SetColor("_ColorConstant", currentColor);
                CreatedMesh.GetComponent<Renderer>().SetPropertyBlock(propBlock);
            })).OnComplete(EndCreatedAnim));
        else
        {
            Vector3[] vertices = CreatedMesh.mesh.vertices;
            Vector2[] uvs = new Vector2[vertices.Length];

            for (int i = 0; i < vertices.Length; i++)
            {
                // Same 75-unit UV scale as the main mesh, so the texture lines up across both.
                uvs[i] = new Vector2(vertices[i].x/75f, vertices[i].y/75f);
            }

            CreatedMesh.mesh.uv = uvs;

            CreatedMesh.mesh.RecalculateNormals();
		    CreatedMesh.mesh.RecalculateBounds();
            CreatedMesh.mesh.RecalculateTangents();

            MaskMesh.gameObject.SetActive(false);
            // Invoke uses the method name as text, so it must match EndCreatedAnim exactly.
            Invoke("EndCreatedAnim", 0.5f);
        }
	}

	private void EndCreatedAnim()
	{
        CreatedMesh.gameObject.SetActive(false);

		MaskMesh.gameObject.SetActive(false);
	}

    /// <summary>
    /// Linear search using Unity's Vector2 ==, which treats nearly equal vectors as equal, unlike
    /// List.Contains.
    /// </summary>
    bool ManualPointsContain(List<Vector2> concurrentZonePoints, Vector2 pointToSearch )
    {

        bool found = false;
        for (int i = 0, count = concurrentZonePoints.Count; i < count; i++)
        {
            if (concurrentZonePoints[i] == pointToSearch)
            {
                found = true;
                break;
            }
        }

        return found;
    }

    /// <summary>
    /// Cuts this zone with another player's path. Each run of path segments crossing this zone
    /// splits the outline into two pieces, and the piece holding the owner or the recorded exit is
    /// kept.
    /// </summary>
    public void CutZone(Zone concurrentZone, List<Vector2> cuttingPoints)
    {
        if (IsDestroyed)
        {
            return;
        }
		List<Vector2> concurrentZonePoints = concurrentZone.GetPoints();

        foreach (var item in dots)
        {
            UnityEngine.GameObject.Destroy(item);
        }

        // Runs are split wherever a path segment misses this zone.
        List<List<Vector2>> intersections = GetIntersections(cuttingPoints);

        List<Vector2> generatedZonePoints = zonePoints;

        int index = -1;
        foreach (List<Vector2> intersection in intersections)
        {
            index++;

            // Runs with two or fewer hits are skipped, as are runs whose ends are more than 5
            // units from any outline vertex.
            if (intersection.Count <= 2) continue;
            float distanceFirstIntersection = Vector2.Distance(generatedZonePoints[GetNearestIndex(generatedZonePoints, intersection[0])], intersection[0]);
            float distanceLastIntersection = Vector2.Distance(generatedZonePoints[GetNearestIndex(generatedZonePoints, intersection[intersection.Count - 1])], intersection[intersection.Count - 1]);

            if (distanceFirstIntersection > 5 || distanceLastIntersection > 5)
                continue;

            // Runs after the first must pass CuttingSegmentIsInCurrentZone against the outline as
            // cut so far.
            if (index > 0)
            {
                if (!CuttingSegmentIsInCurrentZone(intersection, generatedZonePoints, concurrentZonePoints)) continue;
            }
            

			List<List<Vector2>> segments = GetSegmentCutted(generatedZonePoints, intersection[0], intersection[intersection.Count - 1]);
            List<Vector2> zoneToKeep = GetZoneToKeep(segments, intersection);

            // Drops the later point of a pair more than 5 or less than 0.1 units apart. The pair
            // starting at index 0 is not checked.
            for (int j = 0; j < zoneToKeep.Count - 1; j++)
            {
                if (j > 0)
                {
                    float distanceBetweenTwoPoint = Vector2.Distance(zoneToKeep[j+1], zoneToKeep[j]);
                    if (distanceBetweenTwoPoint > 5f || distanceBetweenTwoPoint < 0.1f)
                    {
                        zoneToKeep.RemoveAt(j+1);
                    }
                }
            }

            // Each run cuts the outline left by the run before it.
            generatedZonePoints = zoneToKeep;
         }

        // An empty result leaves the zone as it was.
        if(generatedZonePoints.Count <= 0) return;
        zonePoints = generatedZonePoints;

        Vector2[] vertices = zonePoints.ToArray();
		
        GenerateZoneMesh(vertices);
        // If an exit was recorded, it is snapped again onto the new outline.
        if (_playerExitPosition != Vector3.zero)
            SetIndexExit(_playerExitPosition);
        Player p = ZoneManager.instance.GetPlayerByID(OwnerID);
		if(p != null)
		{
			p.SetPercent();
		}
    }

    /// <summary>
    /// Temporarily moves this object to layer 31 and masks linecasts to that layer only, so each
    /// segment reports where it meets this zone's 2D collider. The layer is set back to 0
    /// afterwards.
    /// </summary>
    List<List<Vector2>> GetIntersections(List<Vector2> cuttingPoints)
    {
        gameObject.layer = 31;
        int layerMask = 1 << 31;

        List<List<Vector2>> intersections = new List<List<Vector2>>();
        List<Vector2> currentIntersection = new List<Vector2>();

        for (int i = 1; i < cuttingPoints.Count; i++)
        {
            // Linecasts hit only 2D colliders, which Start adds only when EnableNewCutAlgo is set.
            RaycastHit2D hit = Physics2D.Linecast(cuttingPoints[i - 1], cuttingPoints[i], layerMask);
            if (hit.collider != null)
            {
                currentIntersection.Add(hit.point);
            }
            else if (currentIntersection.Count > 0)
            {
                intersections.Add(currentIntersection.ToList());
                currentIntersection.Clear();
            }
        }

        if (currentIntersection.Count > 0)
            intersections.Add(currentIntersection.ToList());

        gameObject.layer = 0;
        return intersections;
    }

    /// <summary>
    /// True only for a run with more than one point, where not every point is already an exact
    /// outline vertex (List.Contains compares exactly) and IsPointInsideSkipEdges accepts the run.
    /// </summary>
    bool CuttingSegmentIsInCurrentZone(List<Vector2> segmentCutter, List<Vector2> currentPoints, List<Vector2> concurrentZonePoints)
    {
        bool allIsCurrentPoints = true;
        foreach (var segment in segmentCutter)
        {
            if (!currentPoints.Contains(segment))
            {
                allIsCurrentPoints = false;
                break;
            }
        }

        if (segmentCutter.Count <= 1) return false;
        bool isInsideCurrentZoneSegment = MeshUtils.IsPointInsideSkipEdges(segmentCutter, currentPoints, true);

        return !allIsCurrentPoints && isInsideCurrentZoneSegment;
    }
	
	private bool IsUserOverwhelmByCutter(Player p, List<Vector2> concurrentZone)
	{
        // A zero exit position, or no zone yet, means none is recorded. In that case the rival's
        // current position is tested; otherwise the point where it left its own zone is tested.
        if ( p.PlayerZone == null || p.PlayerZone.GetExitPosition() == Vector2.zero)
        {
            if( p == null  )
            {
                return false;
            }

            return MeshUtils.IsPointInside(p.transform.position, concurrentZone);
        }

        // The exit position recorded in the rival's own zone is tested against the given outline.
        return MeshUtils.IsPointInside(p.PlayerZone.GetExitPosition(), concurrentZone);
	}

    /// <summary>
    /// Orders an open arc into a walk from the vertex nearest intersectionA and appends the cut
    /// path.
    /// </summary>
    List<Vector2> MergeSegmentsForNewZone(List<Vector2> cutterSegment, List<Vector2> segmentToKeep, Vector2 intersectionA)
    {
        
        int nearestIndex = GetNearestIndex(segmentToKeep, intersectionA);

        int indexPointNearest = nearestIndex;
        int indexNext = nearestIndex + 1;
        int indexPrevious = nearestIndex - 1;

        if (indexNext >= segmentToKeep.Count) indexNext = 0;
        if (indexPrevious < 0) indexPrevious = segmentToKeep.Count - 1;

        // Walks toward the nearer neighbour to avoid the long jump across the arc's gap. For
        // [A,B,C,D] with a long D–A edge and A nearest, it walks A,B,C,D.
        int direction = 1;

        if (Vector2.Distance(segmentToKeep[indexPointNearest], segmentToKeep[indexNext])
            > Vector2.Distance(segmentToKeep[indexPointNearest], segmentToKeep[indexPrevious]))
        {
            direction = -1;
        }

        List<Vector2> tmpResult = new List<Vector2>();

        int index = indexPointNearest;
        do
        {
            tmpResult.Add(segmentToKeep[index]);
            index += direction;
            if (index >= segmentToKeep.Count) index = 0;
            // The walk wraps around and stops once every arc point has been added exactly once.
            if (index < 0) index = segmentToKeep.Count - 1;

        } while (tmpResult.Count < segmentToKeep.Count);

        if (Vector2.Distance(cutterSegment[0], tmpResult[0]) < Vector2.Distance(cutterSegment[0], tmpResult[tmpResult.Count - 1]))
        {
            // Reverses the caller's list in place. The second call in GetZoneToKeep therefore
            // receives the order left by the first.
            cutterSegment.Reverse();
        }

        tmpResult.AddRange(cutterSegment );
   
        return tmpResult;
    }

    /// <summary>
    /// Builds both arc-plus-path candidates and returns one. It returns an empty list when no exit
    /// is recorded and no owner player is found.
    /// </summary>
    List<Vector2> GetZoneToKeep(List<List<Vector2>> segments, List<Vector2> cuttingPoints)
    {
        Vector2 intersectionA = cuttingPoints[0];

        List<Vector2> tmpResult = MergeSegmentsForNewZone(cuttingPoints, segments[0], intersectionA);
        List<Vector2> tmpResult2 = MergeSegmentsForNewZone(cuttingPoints, segments[1], intersectionA);
        
		// With no exit recorded, the candidate containing the owner wins. Otherwise, the candidate
		// with the vertex closest to the owner wins, and ties go to the first.
		if(_playerExitPosition == Vector3.zero)
		{
			Player p = ZoneManager.instance.GetPlayerByID(OwnerID);
			if(p != null)
			{
				if (MeshUtils.IsPointInsideSkipEdges(p.transform.position, tmpResult, false))
				{
					return tmpResult;
				}

				if (MeshUtils.IsPointInsideSkipEdges(p.transform.position, tmpResult2, false))
				{
					return tmpResult2;
				}
				
				float dist = float.PositiveInfinity;
				
				int result = 0;
				foreach (var item in tmpResult)
				{
					float distpointCenter = Vector2.Distance(p.transform.position, item);
					
					if(distpointCenter < dist)
					{
						dist = distpointCenter;
						result = 1;
					}
				}
				
				foreach (var item in tmpResult2)
				{
					float distpointCenter = Vector2.Distance(p.transform.position, item);
					
					if(distpointCenter < dist)
					{
						dist = distpointCenter;
						result = 2;
					}
				}
				
				if(result == 1)
				{
					return tmpResult;
				}
				else
				{
					return tmpResult2;
				}
			}
		}
		else
		{
			// With an exit recorded, the candidate with the vertex nearest it wins; ties go to the
			// second.
			float distToPlayerPosition = float.PositiveInfinity;
			foreach (var item in tmpResult)
			{
				float distpointCenter = Vector2.Distance(item, _playerExitPosition);
				
				if(distpointCenter < distToPlayerPosition)
				{
					distToPlayerPosition = distpointCenter;
				}
			}

			float distToPlayerPosition2 = float.PositiveInfinity;
			foreach (var item in tmpResult2)
			{
				float distpointCenter = Vector2.Distance(item, _playerExitPosition);
                

				if(distpointCenter < distToPlayerPosition2)
				{
					distToPlayerPosition2 = distpointCenter;
				}
			}

			if(distToPlayerPosition < distToPlayerPosition2)
			{
				return tmpResult;
			}
			else
			{
				return tmpResult2;
			}
		}


        return new List<Vector2>();
    }

    /// <summary>
    /// Splits the outline at the vertices nearest the two points. With 10 points and indices 2 and
    /// 6, segment1 is 2..6 and segment2 is 0,1,7,8,9, in list order with a gap between 1 and 7.
    /// </summary>
    List<List<Vector2>> GetSegmentCutted(List<Vector2> points, Vector2 pointA, Vector2 pointB)
    {
        int indexA = GetNearestIndex(points, pointA);
        int indexB = GetNearestIndex(points, pointB);

        int lowerIndex = Mathf.Min(indexA, indexB);
        int higherIndex = Mathf.Max(indexA, indexB);

        List<Vector2> segment1 = new List<Vector2>();
        List<Vector2> segment2 = new List<Vector2>();

        for (int i = 0; i < points.Count; i++)
        {
            if (i >= lowerIndex && i <= higherIndex)
            {
                segment1.Add(points[i]);
            }
            else if (i >= higherIndex || i <= lowerIndex)
            {
                segment2.Add(points[i]);
            }
        }

        List<List<Vector2>> result = new List<List<Vector2>>();
        result.Add(segment1);
        result.Add(segment2);
        return result;
    }

    /// <summary>
    /// Returns 0 for an empty list; of equal distances, the first index is kept.
    /// </summary>
    int GetNearestIndex(List<Vector2> points, Vector2 position)
    {
        float distance = float.PositiveInfinity;
        int indexNearest = 0;
        for (int i = 0; i < points.Count; i++)
        {
            float dist = Vector2.Distance(points[i], position);
            if (dist < distance)
            {
                indexNearest = i;
                distance = dist;
            }
        }

        return indexNearest;
    }

	public void CreateDotsFromList(Color color, string nameIndex, List<Vector2> list)
	{
	}

	public GameObject CreateDots(Color color, string nameIndex, Vector2 position, int index)
	{
		return null;
	}

	/// <summary>
	/// The z of the point is dropped; the test needs the collider that Start creates only under
	/// EnableNewCutAlgo.
	/// </summary>
	public bool IsPointInside2DCollider( Vector3 aLocalPoint)
	{
   		Vector2 aPoint = aLocalPoint;
		
		return _zone2DCollider.OverlapPoint(aPoint);
	}

    /// <summary>
    /// The flag chooses between the trigger collider and a polygon test on zonePoints.
    /// </summary>
    public bool IsPointInside(Vector3 aLocalPoint) 
    {
		if(GameManager.instance.EnableNewCutAlgo)
			return IsPointInside2DCollider(aLocalPoint);

        return MeshUtils.IsPointInside(aLocalPoint, zonePoints);
    }

    public float GetMeshArea() 
    {
        return MeshUtils.GetMeshArea(GetComponent<MeshFilter>().mesh);
    }

    public void OnPlayerEnter(Player p) 
    {
        // Added without a duplicate check; OnPlayerExit's Remove takes out one occurrence.
        _playersInZone.Add(p);
    }

    public void OnPlayerExit(Player p) 
    {
        if (_playersInZone.Contains(p))
            _playersInZone.Remove(p);
    }

	/// <summary>
	/// Kills the tween so its callbacks stop. It then destroys the per-object mesh and material
	/// instances that reading .mesh and .material creates, since they are not freed with the
	/// object.
	/// </summary>
	private void OnDestroy()
	{
		if(createdTween != null) createdTween.Kill();

    	Destroy(ShadowMesh.mesh);
        DestroyImmediate(CreatedMesh.mesh, true);
        Destroy(MaskMesh.mesh);
      	Destroy(_mesh.mesh);
		Destroy(GetComponent<MeshRenderer>().material);
     	Destroy(CreatedMesh.GetComponent<MeshRenderer>().material);
		Destroy(MaskMesh.GetComponent<MeshRenderer>().material);
		Destroy(ShadowMesh.GetComponent<MeshRenderer>().material);
	}
}
